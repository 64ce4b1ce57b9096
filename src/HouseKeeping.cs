/*
 * A quest from Igor that completes when the chapter flag livingQuartersCleared is set, and rewards
 * a CastleKey through rewardObjects. The first UpdateQuest call also gives a Study Key story item,
 * once, guarded by givenApartmentKey. RewardPlayer queues a completion notification and unlocks
 * Igor's character bio if it is still locked.
 */
namespace CynoNix
{
    public class HouseKeeping : Quest
    {
        public HouseKeeping(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("Ah! A guest? You are one of the \"Master's\" guests, yes? Heheheh, Igor understands. Igor welcomes all his \"Master's\" guests with open arms heheheh.");
            questDialogue.Add("Please! Make yourself at home, \"guest.\" Here, how about a key to help Mr. Guest get around? Actually, no... no key yet.");
            questDialogue.Add("你 瞧 ， 主 人 的 {map}会 客 室 {normal}里 满 是 讨 厌 的 入 侵 者 。 主 人 痛 恨 入 侵 者 。 如 果 你 将 他 们 赶 走 ， 伊 戈 尔 就 给 你 一 把 钥 匙 。 ");
            questDialogue.Add("Here... this will unlock the door. It's over there, to the left. Go now. Make yourself at home.");
            questDialogue.Add("Hmm... still intruders. No key.");

            completedDialogue.Add("Here you are, \"guest\". One key.");

            rewardObjects.Add(new CastleKey(0,0));

            specialConditions.Add("Clear the Study of enemies", false);
            taskForQuestsPage = "Clear the Study of its uninvited guests for Igor.";
            questName = "House Keeping";
            npcName = "Igor";

            descriptionForJournal = "A hunchbacked lab lackey urged you to make yourself comfortable in Master's castle, albeit with an air of irony. He offered to give you a key in return for eliminating a bunch of murderous creatures to hasten the comfort process.";
        }

        //add additional stuff that you want the quest to do here. This is only called if the quest is added to the player's mission log.
        public override void UpdateQuest()
        {
            base.UpdateQuest(); //called first, keep this for the completedquest bool to work as intended.

            // The flag name differs from the condition text about the Study; this line is the only
            // link between them.
            if (Game1.g.ChapterThree.ChapterBooleans["livingQuartersCleared"])
            {
                specialConditions["Clear the Study of enemies"] = true;
                completedQuest = true;
            }

            // Runs on the first update after the quest enters the mission log, even before the
            // Study is cleared. The flag then stops the key from being added again on later
            // updates.
            if (Game1.g.ChapterThree.ChapterBooleans["givenApartmentKey"] == false)
            {
                Game1.g.ChapterThree.ChapterBooleans["givenApartmentKey"] = true;
                Game1.g.Player.AddStoryItem("Study Key", "the Study Key", 1);
            }
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));

            //do additional reward logic here if needed.
            if (Game1.g.Player.AllCharacterBios["Igor"] == false)
            {
                // Unlocks the bio only while AllCharacterBios still records it as locked, so a
                // repeated reward does not unlock it twice.
                Game1.g.Player.UnlockCharacterBio("Igor");
            }
        }
    }
}
