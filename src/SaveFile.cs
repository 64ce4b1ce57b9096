/*
 * Holds the text a save slot displays. PrepareSavePreview fills it from a loaded
 * SaveLoadManager.SaveGame, and ClearSaveFileStats resets it. Most values are stored already
 * formatted as strings, while textbooks stays a float and rawDateTime keeps the unformatted save
 * time. CraftingMaterial, defined beside it, pairs an amount with an untyped material object.
 */
using System;

namespace CynoNix
{
    public class SaveFile
    {
        public bool empty=true;

        public bool corrupted;
        public bool hardMode;

        //Public Variables
        public string fileName;
        public string chapter;
        public string quest;
        public string timestamp;
        public string level;
        public string timePlayed;
        public string money;
        public float textbooks;

        public DateTime rawDateTime;

        /// <summary>
        /// Returns the slot to its blank state and marks it empty; fileName and rawDateTime keep
        /// their previous values.
        /// </summary>
        public void ClearSaveFileStats()
        { 
            this.empty = true;
            this.corrupted = false;
            this.chapter = string.Empty;
            this.quest = string.Empty;
            this.timestamp = string.Empty;
            this.level = string.Empty;
            this.timePlayed = string.Empty;
            this.textbooks = 0f;
            this.money = string.Empty;
            this.hardMode = false;
        }

        public void PrepareSavePreview(SaveLoadManager.SaveGame SaveData)
        {
            this.timePlayed = SaveData.totalGameTimeString != null ?
                SaveData.totalGameTimeString : "";

            // Converts the stored save time to the local time zone and then formats it with the
            // current culture, so this string can differ from rawDateTime.
            this.timestamp = TimeZoneInfo.ConvertTime(
                SaveData.lastSaveTime, TimeZoneInfo.Local).ToString();

            this.rawDateTime = SaveData.lastSaveTime;

            // Several states share a label: for example, 1 and 2 both show Part One, and 3 to 5
            // show Part Two. A state outside 0 to 5 leaves chapter unchanged.
            switch (SaveData.chapterState)
            {
                case 0:
                    this.chapter = "Prologue";
                    break;
                case 1:
                    this.chapter = "Part One";
                    break;
                case 2:
                    this.chapter = "Part One";
                    break;
                case 3:
                    this.chapter = "Part Two";
                    break;
                case 4:
                    this.chapter = "Part Two";
                    break;
                case 5:
                    this.chapter = "Part Two";
                    break;
            }

            this.hardMode = SaveData.hardMode;

            this.level = "Level " + SaveData.playerLevel + ", " +
                SaveData.playerRank;

            // N2 groups thousands and keeps two decimals, so 1234.5 shows as 1,234.50 under an
            // en-US culture.
            this.money = SaveData.playerMoney.ToString("N2");
            this.textbooks = SaveData.textbooks;
            this.quest = SaveData.currentStoryQuestName != null ? 
                SaveData.currentStoryQuestName :
                "";
        }
    }

    public class CraftingMaterial
    {
        public int amount;
        public object mat;

        public CraftingMaterial(int amt, object mat)
        {
            this.amount = amt;
            this.mat = mat;
        }
    }
}
