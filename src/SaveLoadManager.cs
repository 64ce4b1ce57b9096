/*
 * Keeps the save slots. Each slot is an XML file (XmlSerializer over SaveGame) in the isolated
 * storage store that Global.FileManager gives, at the path Global.PathManager maps "Saves/save<N>.xml"
 * to. The constructor reads every slot into its SaveFile preview (empty, corrupted or filled), Save
 * writes the whole game into selectedSaveFile (the chapter hands it to the bathroom menu as its Action), and
 * LoadGame puts a slot back: save data, maps, controls, quests, chapters, player, side records,
 * then the saved chapter, map and position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class SaveLoadManager
    {
        /// <summary>
        /// Everything one slot holds. The preview fields come first; the rest is only read back by
        /// LoadGame, except the NPC wrapper lists, which the chapters read when they add an NPC.
        /// </summary>
        public class SaveGame
        {
            public string totalGameTimeString;
            /// <summary>
            /// LoadGame restores the clock from these ticks, not from the string.
            /// </summary>
            public long totalGameTimeTicks;
            public DateTime lastSaveTime;
            public DateTime initialSaveCreateTime;
            /// <summary>
            /// The Game1.ChapterState value as an int; LoadGame uses it as an index into
            /// AllChapters, so 0 is the prologue and 5 chapter five.
            /// </summary>
            public int chapterState;
            /// <summary>
            /// Save never writes this field; it keeps whatever game.saveData already held.
            /// </summary>
            public bool hardMode;
            public int playerLevel;
            public string playerRank;
            public float playerMoney;
            /// <summary>
            /// Stored as a float but cast to int when loaded, so any fraction is dropped.
            /// </summary>
            public float textbooks;
            public string currentStoryQuestName;

            public string mapName;
            public string lastMap;
            public string lastPortalMapName;
            /// <summary>
            /// -1 when no portal was used yet or its map is not in mapManager.maps; EnterSavedMap
            /// then leaves lastPortalUsed as it is.
            /// </summary>
            public int lastPortalIndex;
            /// <summary>
            /// Place of the chapter's starting portal among the current map's portal keys, or -1
            /// when it is not one of them; -1 loads as the map's first portal.
            /// </summary>
            public int startingPortalIndex;
            public float playerPositionX, playerPositionY;
            public bool playerFacingRight;

            public int playerHealth, playerExperience, playerExperienceUntilLevel, playerSkillExperience, playerKarma;
            public int playerBaseMaxHealth, playerBaseStrength, playerBaseDefense;
            public int totalTextbooksCollected, timesJumpedOnBed;
            /// <summary>
            /// Each names list pairs by index with the amounts list below, since both come from one
            /// dictionary's Keys and Values.
            /// </summary>
            public List<string> storyItemNames, lootNames;
            public List<int> storyItemAmounts, lootAmounts;
            /// <summary>
            /// Weapons, hats, hoodies and accessories in one list, each as a name and an amount;
            /// the type comes back from the item looked up by name.
            /// </summary>
            public List<EquipmentWrapper> ownedEquipment;
            /// <summary>
            /// Item names, null for an empty slot.
            /// </summary>
            public string equippedWeapon, secondWeapon, equippedHat, equippedHoodie, equippedAccessory, secondAccessory;
            public List<string> learnedSkillNames, learnedSpecialNames;
            /// <summary>
            /// Pair by index with the name lists above; a SkillWrapper holds rank and progress but
            /// no name.
            /// </summary>
            public List<SkillWrapper> learnedSkills, learnedSpecials;
            /// <summary>
            /// Skill names by slot, null where the slot holds a blank skill.
            /// </summary>
            public List<string> equippedSkillNames, secondEquippedSkillNames;
            public string utilitySkillName;
            public List<BioWrapper> characterBios, monsterBios;

            public List<QuestWrapper> quests;
            public List<string> currentQuests, currentSideQuests;
            /// <summary>
            /// Prologue, then chapters one to five.
            /// </summary>
            public List<ChapterWrapper> chapters;

            public List<NPCWrapper> chapterOneNPCWrappers, chapterTwoNPCWrappers, chapterThreeNPCWrappers;
            public List<NPCWrapper> chapterFourNPCWrappers, chapterFiveNPCWrappers, sideQuestNPCWrappers;

            public AllMapDataWrapper mapData;
            public List<KeyBindingWrapper> keyBindings;
            public List<ArenaChallengeWrapper> arenaChallenges;
            public List<ArenaChestWrapper> arenaChests;
            public List<BetaBossWrapper> betaBossDefeats;
            /// <summary>
            /// Parallel lists: value i belongs to name i.
            /// </summary>
            public List<string> betaBossBooleanNames;
            public List<bool> betaBossBooleanValues;
            public List<LockerComboWrapper> lockerCombos;
            public List<StolenItem> stolenItems;
            public int photosTurnedIn;
            public List<string> specialsOnSale;
            public bool newSkillInShop;

            public SaveGame() { }
        }

        /// <summary>
        /// Progress of one quest, found again by questName on load; condition names and values pair
        /// by index, and kill counts are by position.
        /// </summary>
        public class QuestWrapper
        {
            public string questName;
            public bool completedQuest;
            public bool givenRewards;
            public bool inQuestHelper;
            public List<string> specialConditionNames;
            public List<bool> specialConditionValues;
            public List<int> enemiesKilledForQuest;

            public QuestWrapper() { }
        }

        /// <summary>
        /// Completed quests are kept by name only and mapped back through AllQuests on load, where
        /// unknown names are dropped.
        /// </summary>
        public class ChapterWrapper
        {
            public List<string> booleanNames;
            public List<bool> booleanValues;
            public List<string> completedSideQuests;
            public List<string> completedStoryQuests;

            public ChapterWrapper() { }
        }

        /// <summary>
        /// Slots are numbered 0 to 9, stored as save0.xml to save9.xml.
        /// </summary>
        const int numberOfSaveSlots = 10;
        const string saveFolder = "Saves";
        /// <summary>
        /// Built once for SaveGame and shared by every read and write.
        /// </summary>
        static XmlSerializer serializer = new XmlSerializer(typeof(SaveGame));

        Game1 game;
        /// <summary>
        /// Entry i is slot i, filled in order by the constructor.
        /// </summary>
        public List<SaveFile> saveFiles;
        /// <summary>
        /// The slot the game was loaded from or last saved to; null in a new game until it is saved.
        /// </summary>
        public SaveFile selectedSaveFile;

        public SaveLoadManager(Game1 g)
        {
            game = g;
            saveFiles = new List<SaveFile>();
            for (int i = 0; i < numberOfSaveSlots; i++)
            {
                SaveFile file = new SaveFile();
                // Slot 3, for example, asks for "Saves/save3.xml" and keeps the mapped path as the
                // name the store opens.
                file.fileName = Global.PathManager.ToLocalStoragePath(saveFolder + "/save" + i + ".xml");
                ReadSlot(file);
                saveFiles.Add(file);
            }
        }

        /// <summary>
        /// Reads the slot's file and refreshes its preview. Returns null for an empty slot and for
        /// one that cannot be read, which is then marked corrupted.
        /// </summary>
        SaveGame ReadSlot(SaveFile file)
        {
            // Cleared first, so a slot whose file has gone shows no preview from an earlier read.
            file.ClearSaveFileStats();
            SaveGame data;
            try
            {
                using (IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
                {
                    // No file means an unused slot: null is returned without marking it corrupted.
                    if (!store.FileExists(file.fileName))
                        return null;
                    using (Stream stream = store.OpenFile(file.fileName, FileMode.Open, FileAccess.Read))
                        data = (SaveGame)serializer.Deserialize(stream);
                }
            }
            catch (InvalidOperationException)
            {
                // XmlSerializer.Deserialize reports malformed XML as an InvalidOperationException,
                // which lands here; other exceptions are not caught in this method and reach the
                // caller. Such a slot is then neither empty nor loadable.
                file.empty = false;
                file.corrupted = true;
                return null;
            }
            // Only reached with a deserialized SaveGame, which then fills the preview.
            file.empty = false;
            file.PrepareSavePreview(data);
            return data;
        }

        /// <summary>
        /// A missing file is not an error, and the preview is cleared either way; selectedSaveFile
        /// is not touched, even when it is this slot.
        /// </summary>
        public void InitiateDeleteSave(SaveFile file)
        {
            using (IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
            {
                if (store.FileExists(file.fileName))
                    store.DeleteFile(file.fileName);
            }
            file.ClearSaveFileStats();
        }

        #region Save
        /// <summary>
        /// Writes the game into selectedSaveFile. game.saveData is filled in place, so the time the
        /// game was started and the NPC records of chapters not played this session carry over.
        /// </summary>
        public void Save()
        {
            // The fields below are assigned on game.saveData itself, so hardMode,
            // initialSaveCreateTime and any NPC list that WrapNPCs hands back unchanged are
            // written as they already stand.
            SaveGame data = game.saveData;
            Player player = game.Player;

            // The map manager is asked to refresh its wrapper before game.schoolZoneWrapper is
            // stored; the object is stored by reference and serialized as it stands at the write
            // below.
            Game1.mapManager.UpdateMapDataInWrapper();
            data.mapData = game.schoolZoneWrapper;

            TimeSpan time = Game1.gameTimeDataWithoutPause.TotalGameTime;
            data.totalGameTimeTicks = time.Ticks;
            // Hours are not wrapped at 24: 26 hours, 5 minutes and 9 seconds become "26:05:09".
            data.totalGameTimeString = (int)time.TotalHours + ":" + time.ToString(@"mm\:ss");
            data.lastSaveTime = DateTime.Now;
            data.chapterState = (int)game.chapterState;
            data.playerLevel = player.Level;
            data.playerRank = player.SocialRank;
            data.playerMoney = player.Money;
            data.textbooks = player.Textbooks;
            // The first current quest marked as a story quest, or null when there is none.
            Quest storyQuest = game.CurrentQuests.FirstOrDefault(q => q.StoryQuest);
            data.currentStoryQuestName = storyQuest != null ? storyQuest.QuestName : null;

            SavePosition(data);
            SavePlayer(data, player);
            SaveQuests(data);

            data.chapterOneNPCWrappers = WrapNPCs(game.ChapterOne.NPCs, data.chapterOneNPCWrappers);
            data.chapterTwoNPCWrappers = WrapNPCs(game.ChapterTwo.NPCs, data.chapterTwoNPCWrappers);
            data.chapterThreeNPCWrappers = WrapNPCs(game.ChapterThree.NPCs, data.chapterThreeNPCWrappers);
            data.chapterFourNPCWrappers = WrapNPCs(game.ChapterFour.NPCs, data.chapterFourNPCWrappers);
            data.chapterFiveNPCWrappers = WrapNPCs(game.ChapterFive.NPCs, data.chapterFiveNPCWrappers);
            data.sideQuestNPCWrappers = WrapNPCs(game.SideQuestManager.nPCs, data.sideQuestNPCWrappers);

            // Button and key enums are stored as ints; LoadGame hands the list to
            // Controls.SetControls.
            data.keyBindings = Controls.AllKeyBindings.Select(b => new KeyBindingWrapper(b.id, (int)b.gamePadButton, (int)b.key)).ToList();

            DDChallengeManager arena = game.dwarvesDruidsChallengeManager;
            // Adventure quests and battle training share one list; LoadGame tells them apart by
            // checking allQuests first, so a name in both dictionaries loads into allQuests only.
            // The unlocked flag is true when the unlocked list has a challenge of the same name.
            data.arenaChallenges = new List<ArenaChallengeWrapper>();
            foreach (DwarvesDruidsChallenge c in arena.allQuests.Values)
                data.arenaChallenges.Add(new ArenaChallengeWrapper(c.name, c.completed, arena.unlockedQuests.Any(x => x.name == c.name)));
            foreach (DwarvesDruidsChallenge c in arena.allBattleTraining.Values)
                data.arenaChallenges.Add(new ArenaChallengeWrapper(c.name, c.completed, arena.unlockedBattleTraining.Any(x => x.name == c.name)));
            data.arenaChests = arena.treasureChestsOpened.Select(c => new ArenaChestWrapper(c.Key, c.Value)).ToList();

            data.betaBossDefeats = game.betaBossManager.betaBossDefeats.Select(b => new BetaBossWrapper(b.Key, b.Value)).ToList();
            // Names and values come from the same dictionary, so index i of one matches index i of
            // the other.
            data.betaBossBooleanNames = game.betaBossManager.betaBossBooleans.Keys.ToList();
            data.betaBossBooleanValues = game.betaBossManager.betaBossBooleans.Values.ToList();

            data.lockerCombos = game.Notebook.ComboPage.LockerCombos.Select(c => new LockerComboWrapper(c.Key, c.Value)).ToList();
            // ToList makes a new list, so later changes to game.stolenItems do not alter data
            // before it is written.
            data.stolenItems = game.stolenItems.ToList();
            data.photosTurnedIn = game.photoManager.photosTurnedIn;
            // Specials are kept by name; on load each name is looked up in SkillManager.AllSkills,
            // so it must be a key there.
            data.specialsOnSale = game.YourLocker.specialsOnSale.Select(s => s.Name).ToList();
            data.newSkillInShop = game.YourLocker.newSkillInShop;

            using (IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
            {
                // The Saves folder is created before the file is opened, and FileMode.Create
                // replaces any earlier file in this slot; selectedSaveFile must be set by the
                // caller before Save runs.
                store.CreateDirectory(Global.PathManager.ToLocalStoragePath(saveFolder));
                using (Stream stream = store.OpenFile(selectedSaveFile.fileName, FileMode.Create, FileAccess.Write))
                    serializer.Serialize(stream, data);
            }

            // The preview is rebuilt from the object just written, without reading the file back.
            selectedSaveFile.ClearSaveFileStats();
            selectedSaveFile.empty = false;
            selectedSaveFile.PrepareSavePreview(data);
        }

        /// <summary>
        /// The map and spot the player stands on, and the doors the map change logic remembers:
        /// the one last used (the bathroom leads back through it) and the one the player entered by.
        /// Doors are kept as their place in their map's portal table.
        /// </summary>
        void SavePosition(SaveGame data)
        {
            MapClass map = game.CurrentChapter.CurrentMap;
            data.mapName = map.MapName;
            data.lastMap = Chapter.lastMap;
            // Doors are stored by position in the Keys order; EnterSavedMap turns the number back
            // with ElementAt on the same map, so the table must list its doors in the same order
            // when rebuilt. If StartingPortal is the third key this stores 2, and -1 if it is not
            // a key.
            data.startingPortalIndex = map.Portals.Keys.ToList().IndexOf(game.CurrentChapter.StartingPortal);
            // The door's own MapName picks which map's table is searched, which may differ from
            // the map the player stands on.
            data.lastPortalMapName = MapClass.lastPortalUsed != null ? MapClass.lastPortalUsed.MapName : null;
            data.lastPortalIndex = data.lastPortalMapName != null && Game1.mapManager.maps.ContainsKey(data.lastPortalMapName)
                ? Game1.mapManager.maps[data.lastPortalMapName].Portals.Keys.ToList().IndexOf(MapClass.lastPortalUsed) : -1;
            data.playerPositionX = game.Player.PositionX;
            data.playerPositionY = game.Player.PositionY;
            data.playerFacingRight = game.Player.FacingRight;
        }

        void SavePlayer(SaveGame data, Player player)
        {
            data.playerHealth = player.Health;
            data.playerExperience = player.Experience;
            data.playerExperienceUntilLevel = player.ExperienceUntilLevel;
            data.playerSkillExperience = player.SkillExperience;
            data.playerKarma = player.Karma;
            data.playerBaseMaxHealth = player.BaseMaxHealth;
            data.playerBaseStrength = player.BaseStrength;
            data.playerBaseDefense = player.BaseDefense;
            data.totalTextbooksCollected = player.totalTextbooksCollected;
            data.timesJumpedOnBed = player.timesJumpedOnBed;

            data.storyItemNames = player.StoryItems.Keys.ToList();
            data.storyItemAmounts = player.StoryItems.Values.ToList();
            data.lootNames = player.EnemyDrops.Keys.ToList();
            data.lootAmounts = player.EnemyDrops.Values.ToList();

            data.ownedEquipment = new List<EquipmentWrapper>();
            // Four lists in a fixed order; only name and amount go into each wrapper.
            foreach (List<KeyValuePair<string, Player.EquipmentStack>> owned in new[] { player.OwnedWeapons, player.OwnedHats, player.OwnedHoodies, player.OwnedAccessories })
            {
                foreach (KeyValuePair<string, Player.EquipmentStack> stack in owned)
                    data.ownedEquipment.Add(new EquipmentWrapper(stack.Key, stack.Value.amount));
            }
            // Null for an empty slot, which EquipmentNamed turns back into null on load.
            data.equippedWeapon = player.EquippedWeapon != null ? player.EquippedWeapon.Name : null;
            data.secondWeapon = player.SecondWeapon != null ? player.SecondWeapon.Name : null;
            data.equippedHat = player.EquippedHat != null ? player.EquippedHat.Name : null;
            data.equippedHoodie = player.EquippedHoodie != null ? player.EquippedHoodie.Name : null;
            data.equippedAccessory = player.EquippedAccessory != null ? player.EquippedAccessory.Name : null;
            data.secondAccessory = player.SecondAccessory != null ? player.SecondAccessory.Name : null;

            // Names and wrappers come from the same list in the same order, so LoadPlayer can pair
            // learnedSkillNames[i] with learnedSkills[i].
            data.learnedSkillNames = player.LearnedSkills.Select(s => s.Name).ToList();
            data.learnedSkills = player.LearnedSkills.Select(WrapSkill).ToList();
            data.learnedSpecialNames = player.learnedSpecials.Select(s => s.Name).ToList();
            data.learnedSpecials = player.learnedSpecials.Select(WrapSkill).ToList();
            // One name per slot so positions survive; LoadPlayer writes slot i back from entry i.
            data.equippedSkillNames = player.EquippedSkills.Select(SkillName).ToList();
            data.secondEquippedSkillNames = player.secondEquippedSkills.Select(SkillName).ToList();
            data.utilitySkillName = SkillName(player.utilitySkill);

            data.characterBios = player.AllCharacterBios.Select(b => new BioWrapper(b.Key, b.Value)).ToList();
            data.monsterBios = player.AllMonsterBios.Select(b => new BioWrapper(b.Key, b.Value)).ToList();
        }

        static SkillWrapper WrapSkill(Skill s)
        {
            // The name is not stored here; it goes into the parallel name list.
            return new SkillWrapper(s.SkillRank, s.experience, s.experienceUntilLevel, s.damage, s.FullCooldown, s.Equipped);
        }

        /// <summary>
        /// Null stands for an empty (blank) skill slot.
        /// </summary>
        static string SkillName(Skill s)
        {
            // EquipSkill turns this null back into a new BlankSkill.
            return s == null || s is BlankSkill ? null : s.Name;
        }

        void SaveQuests(SaveGame data)
        {
            // Every quest in AllQuests is written, started or not.
            data.quests = new List<QuestWrapper>();
            foreach (Quest q in game.AllQuests.Values)
            {
                data.quests.Add(new QuestWrapper()
                {
                    questName = q.QuestName,
                    completedQuest = q.CompletedQuest,
                    givenRewards = q.GivenRewards,
                    inQuestHelper = q.inQuestHelper,
                    specialConditionNames = q.SpecialConditions.Keys.ToList(),
                    specialConditionValues = q.SpecialConditions.Values.ToList(),
                    enemiesKilledForQuest = q.EnemiesKilledForQuest.ToList()
                });
            }
            data.currentQuests = game.CurrentQuests.Select(q => q.QuestName).ToList();
            data.currentSideQuests = game.CurrentSideQuests.Select(q => q.QuestName).ToList();

            // One wrapper per chapter in AllChapters order, six in all; LoadQuests reads
            // data.chapters by the same index.
            data.chapters = new List<ChapterWrapper>();
            foreach (Chapter c in AllChapters())
            {
                data.chapters.Add(new ChapterWrapper()
                {
                    booleanNames = c.ChapterBooleans.Keys.ToList(),
                    booleanValues = c.ChapterBooleans.Values.ToList(),
                    completedSideQuests = c.CompletedSideQuests.Keys.ToList(),
                    completedStoryQuests = c.CompletedStoryQuests.Keys.ToList()
                });
            }
        }

        /// <summary>
        /// One record per NPC, named by its key. Chapters add their NPCs only while they run, so a
        /// chapter with none keeps the records it was loaded with. A quest the NPC holds is saved
        /// by name only when AllQuests can give it back.
        /// </summary>
        List<NPCWrapper> WrapNPCs(Dictionary<string, NPC> npcs, List<NPCWrapper> previous)
        {
            if (npcs.Count == 0)
                return previous;

            List<NPCWrapper> wrappers = new List<NPCWrapper>();
            foreach (KeyValuePair<string, NPC> entry in npcs)
            {
                NPC npc = entry.Value;
                // When this is false the quest dialogue, name and acceptance are stored as null,
                // null and false.
                bool questSaved = npc.Quest != null && game.AllQuests.ContainsKey(npc.Quest.QuestName);
                NPCWrapper w = new NPCWrapper()
                {
                    npcName = entry.Key,
                    dialogue = npc.Dialogue,
                    questDialogue = questSaved ? npc.QuestDialogue : null,
                    dialogueState = npc.DialogueState,
                    facingRight = npc.FacingRight,
                    questName = questSaved ? npc.Quest.QuestName : null,
                    acceptedQuest = questSaved && npc.AcceptedQuest,
                    mapName = npc.MapName,
                    canTalk = npc.canTalk,
                    positionX = npc.RecX,
                    positionY = npc.RecY,
                    trenchCoat = npc is TrenchcoatKid
                };
                // Only TrenchcoatKid records fill these two fields; every other NPC keeps their
                // defaults.
                if (npc is TrenchcoatKid)
                {
                    w.trenchcoatSoldOut = (npc as TrenchcoatKid).SoldOut;
                    w.canShop = (npc as TrenchcoatKid).canShop;
                }
                wrappers.Add(w);
            }
            return wrappers;
        }
        #endregion

        #region Load
        /// <summary>
        /// Puts the slot back into the freshly built game (start-up or after a reset). A slot that
        /// cannot be read is marked corrupted and the menu stays.
        /// </summary>
        public void LoadGame(SaveFile file)
        {
            // ReadSlot also refreshes this slot's preview; on null nothing of the game is changed.
            SaveGame data = ReadSlot(file);
            if (data == null)
                return;

            // Replaced before anything else, so the NPC lists the chapters read are in place
            // before AddNPCs runs below, and the next Save writes into the loaded object.
            game.saveData = data;
            Game1.mapManager.LoadMapData(data.mapData);
            Controls.SetControls(data.keyBindings);
            Game1.gameTimeDataWithoutPause.TotalGameTime = TimeSpan.FromTicks(data.totalGameTimeTicks);

            LoadQuests(data);
            LoadPlayer(data, game.Player);

            DDChallengeManager arena = game.dwarvesDruidsChallengeManager;
            foreach (ArenaChallengeWrapper w in data.arenaChallenges)
            {
                // Names in neither dictionary are skipped. Completion is set directly; unlocking
                // only goes through UnlockAdventure or UnlockTraining for a saved true, and
                // nothing here locks a challenge again.
                if (arena.allQuests.ContainsKey(w.challengeName))
                {
                    arena.allQuests[w.challengeName].completed = w.completed;
                    if (w.unlocked)
                        arena.UnlockAdventure(w.challengeName);
                }
                else if (arena.allBattleTraining.ContainsKey(w.challengeName))
                {
                    arena.allBattleTraining[w.challengeName].completed = w.completed;
                    if (w.unlocked)
                        arena.UnlockTraining(w.challengeName);
                }
            }
            // Indexer assignment adds or overwrites, so chests missing from the save keep the
            // fresh game's value.
            foreach (ArenaChestWrapper w in data.arenaChests)
                arena.treasureChestsOpened[w.chestID] = w.empty;

            foreach (BetaBossWrapper w in data.betaBossDefeats)
                game.betaBossManager.betaBossDefeats[w.name] = w.defeats;
            // betaBossBooleanValues is read by the names' index, so it must be at least as long.
            for (int i = 0; i < data.betaBossBooleanNames.Count; i++)
                game.betaBossManager.betaBossBooleans[data.betaBossBooleanNames[i]] = data.betaBossBooleanValues[i];

            foreach (LockerComboWrapper w in data.lockerCombos)
                game.Notebook.ComboPage.LockerCombos[w.name] = w.combo;
            // Cleared first, so the saved list replaces the fresh one rather than adding to it.
            game.stolenItems.Clear();
            game.stolenItems.AddRange(data.stolenItems);
            game.photoManager.photosTurnedIn = data.photosTurnedIn;
            game.YourLocker.specialsOnSale = data.specialsOnSale.Select(n => SkillManager.AllSkills[n]).ToList();
            game.YourLocker.newSkillInShop = data.newSkillInShop;

            game.chapterState = (Game1.ChapterState)data.chapterState;
            // chapterState indexes AllChapters: 3, for example, picks ChapterThree. AddNPCs runs
            // once the chapter is current and before the map is entered.
            game.CurrentChapter = AllChapters()[data.chapterState];
            game.CurrentChapter.AddNPCs();
            EnterSavedMap(data);
        }

        void LoadQuests(SaveGame data)
        {
            foreach (QuestWrapper w in data.quests)
            {
                // Quests no longer in AllQuests are skipped.
                if (!game.AllQuests.ContainsKey(w.questName))
                    continue;
                Quest q = game.AllQuests[w.questName];
                q.CompletedQuest = w.completedQuest;
                q.GivenRewards = w.givenRewards;
                q.inQuestHelper = w.inQuestHelper;
                for (int i = 0; i < w.specialConditionNames.Count; i++)
                    q.SpecialConditions[w.specialConditionNames[i]] = w.specialConditionValues[i];
                // Copies only as many counts as both lists have: with 3 saved and 2 tracked, the
                // third is dropped; with 2 saved and 4 tracked, the last two keep the fresh
                // values.
                for (int i = 0; i < w.enemiesKilledForQuest.Count && i < q.EnemiesKilledForQuest.Count; i++)
                    q.EnemiesKilledForQuest[i] = w.enemiesKilledForQuest[i];
            }
            // Rebuilt from names in saved order; names missing from AllQuests are dropped.
            game.CurrentQuests.Clear();
            game.CurrentQuests.AddRange(data.currentQuests.Where(game.AllQuests.ContainsKey).Select(n => game.AllQuests[n]));
            game.CurrentSideQuests.Clear();
            game.CurrentSideQuests.AddRange(data.currentSideQuests.Where(game.AllQuests.ContainsKey).Select(n => game.AllQuests[n]));

            List<Chapter> chapters = AllChapters();
            for (int c = 0; c < chapters.Count; c++)
            {
                // data.chapters is read by the same position as AllChapters, so it must hold an
                // entry for each of the six.
                ChapterWrapper w = data.chapters[c];
                for (int i = 0; i < w.booleanNames.Count; i++)
                    chapters[c].ChapterBooleans[w.booleanNames[i]] = w.booleanValues[i];
                // Completed quests map back to the live Quest objects from AllQuests.
                foreach (string name in w.completedSideQuests.Where(game.AllQuests.ContainsKey))
                    chapters[c].CompletedSideQuests[name] = game.AllQuests[name];
                foreach (string name in w.completedStoryQuests.Where(game.AllQuests.ContainsKey))
                    chapters[c].CompletedStoryQuests[name] = game.AllQuests[name];
            }
        }

        void LoadPlayer(SaveGame data, Player player)
        {
            player.LevelUpToLevel(data.playerLevel);
            // The base stats are set after LevelUpToLevel, so whatever that call does to them, the
            // saved values are what stay.
            player.BaseMaxHealth = data.playerBaseMaxHealth;
            player.BaseStrength = data.playerBaseStrength;
            player.BaseDefense = data.playerBaseDefense;
            player.ExperienceUntilLevel = data.playerExperienceUntilLevel;
            player.Experience = data.playerExperience;
            player.SkillExperience = data.playerSkillExperience;
            // Raising karma from nothing passes every social rank again and grants its passive;
            // the rank-up pop-ups it queues are dropped.
            player.Karma = data.playerKarma;
            Chapter.effectsManager.EmptyNotificationQueue();
            player.Money = data.playerMoney;
            // The float is cast to int, dropping any fraction: 12.7 becomes 12.
            player.Textbooks = (int)data.textbooks;
            player.totalTextbooksCollected = data.totalTextbooksCollected;
            player.timesJumpedOnBed = data.timesJumpedOnBed;

            for (int i = 0; i < data.storyItemNames.Count; i++)
                player.AddStoryItemWithoutPopup(data.storyItemNames[i], data.storyItemAmounts[i]);
            for (int i = 0; i < data.lootNames.Count; i++)
                player.AddLoot(data.lootNames[i], data.lootAmounts[i]);

            // Each name must be a key of game.AllEquipment; the saved amount is passed along.
            foreach (EquipmentWrapper w in data.ownedEquipment)
                player.AddEquipment(game.AllEquipment[w.name], true, true, w.numOwned);
            // The as casts give null when the named item is of another type, leaving that slot
            // empty.
            player.EquippedWeapon = EquipmentNamed(data.equippedWeapon) as Weapon;
            player.SecondWeapon = EquipmentNamed(data.secondWeapon) as Weapon;
            player.EquippedHat = EquipmentNamed(data.equippedHat) as Hat;
            player.EquippedHoodie = EquipmentNamed(data.equippedHoodie) as Outfit;
            player.EquippedAccessory = EquipmentNamed(data.equippedAccessory) as Accessory;
            player.SecondAccessory = EquipmentNamed(data.secondAccessory) as Accessory;
            // Health is set after UpdateStats, so it is the saved value that remains once stats
            // are recomputed.
            player.UpdateStats();
            player.Health = data.playerHealth;

            // Entry i of the name list pairs with entry i of the wrapper list; the Skill object
            // comes from SkillManager.AllSkills, so a skill both learned and equipped is one
            // shared instance.
            for (int i = 0; i < data.learnedSkillNames.Count; i++)
                player.LearnedSkills.Add(RestoreSkill(data.learnedSkillNames[i], data.learnedSkills[i]));
            for (int i = 0; i < data.learnedSpecialNames.Count; i++)
                player.learnedSpecials.Add(RestoreSkill(data.learnedSpecialNames[i], data.learnedSpecials[i]));
            // Slots are written by index, so EquippedSkills and secondEquippedSkills must already
            // have as many slots as the saved lists.
            for (int i = 0; i < data.equippedSkillNames.Count; i++)
                player.EquippedSkills[i] = EquipSkill(data.equippedSkillNames[i]);
            for (int i = 0; i < data.secondEquippedSkillNames.Count; i++)
                player.secondEquippedSkills[i] = EquipSkill(data.secondEquippedSkillNames[i]);
            player.utilitySkill = EquipSkill(data.utilitySkillName);

            foreach (BioWrapper w in data.characterBios)
                player.AllCharacterBios[w.name] = w.unlocked;
            foreach (BioWrapper w in data.monsterBios)
                player.AllMonsterBios[w.name] = w.unlocked;
        }

        Equipment EquipmentNamed(string name)
        {
            // Null maps to null; any other name must be a key of AllEquipment.
            return name != null ? game.AllEquipment[name] : null;
        }

        /// <summary>
        /// The skill's rank values come back through ApplyLevelUp, then its saved progress.
        /// </summary>
        static Skill RestoreSkill(string name, SkillWrapper w)
        {
            // The instance is taken from AllSkills and changed in place, not copied, so the change
            // shows wherever that skill is referenced.
            Skill s = SkillManager.AllSkills[name];
            s.SkillRank = w.level;
            s.ApplyLevelUp(true);
            // Progress, damage and cooldown are set after ApplyLevelUp, so these saved values are
            // the ones that remain.
            s.experience = w.experience;
            s.experienceUntilLevel = w.experienceUntilLevel;
            s.damage = w.damage;
            s.FullCooldown = w.fullCooldown;
            s.Equipped = w.equipped;
            return s;
        }

        Skill EquipSkill(string name)
        {
            // A new BlankSkill is made for each null, so empty slots do not share one object.
            if (name == null)
                return new BlankSkill();
            Skill s = SkillManager.AllSkills[name];
            // LoadContent is told whether the player is a Player1, and the skill is marked
            // equipped since it sits in a slot.
            s.LoadContent(game.Player is Player1);
            s.Equipped = true;
            return s;
        }

        /// <summary>
        /// Enters the saved map the way a map change does and puts the player back on the saved
        /// spot, with the doors the chapter and the maps remember.
        /// </summary>
        void EnterSavedMap(SaveGame data)
        {
            Chapter chapter = game.CurrentChapter;
            Player player = game.Player;
            MapClass map = Game1.mapManager.maps[data.mapName];

            // lastPortalUsed is only changed when both a map name and a valid index were saved;
            // otherwise it keeps its current value.
            Chapter.lastMap = data.lastMap;
            if (data.lastPortalMapName != null && data.lastPortalIndex >= 0)
                MapClass.lastPortalUsed = Game1.mapManager.maps[data.lastPortalMapName].Portals.Keys.ElementAt(data.lastPortalIndex);

            chapter.CurrentMap = map;
            // A -1 index falls back to the map's first portal, or null when the map has none.
            chapter.StartingPortal = data.startingPortalIndex >= 0 ? map.Portals.Keys.ElementAt(data.startingPortalIndex) : map.Portals.Keys.FirstOrDefault();
            player.YScroll = map.yScroll;
            map.LoadContent();
            map.CheckSongChangeOnEnter();

            player.PositionX = data.playerPositionX;
            player.PositionY = data.playerPositionY;
            player.FacingRight = data.playerFacingRight;
            // Velocity is cleared so the player does not carry motion from before the load.
            player.Velocity = Vector2.Zero;
            player.UpdatePosition();
            player.ResetStatus();
            player.Enemies = map.EnemiesInMap;
            // The camera aims at the player's middle: at (400, 300) with a 60 by 120 rectangle
            // that is (430, 360). Setting center to the same point leaves no gap between the two.
            game.Camera.centerTarget = new Vector2(player.PositionX + player.Rec.Width / 2, player.PositionY + player.Rec.Height / 2);
            game.Camera.center = game.Camera.centerTarget;

            map.enteringMap = true;
            chapter.state = Chapter.GameState.Game;
        }
        #endregion

        /// <summary>
        /// In the order of Game1.ChapterState, so a saved chapter state indexes it.
        /// </summary>
        List<Chapter> AllChapters()
        {
            // A new list on each call, with six entries that match the chapter wrappers SaveQuests
            // writes.
            return new List<Chapter>() { game.Prologue, game.ChapterOne, game.ChapterTwo, game.ChapterThree, game.ChapterFour, game.ChapterFive };
        }
    }
}
