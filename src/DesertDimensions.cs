/*
 * A Portal Repair Specialist's side quest: close the rift out in the Central Sands, reached
 * through the Road to Egypt. The rift's entrance only opens while this quest is under way; the
 * quest is done once the rift is repaired (centralSandsRiftCompleted).
 */
namespace CynoNix
{
    public class DesertDimensions : Quest
    {
        public DesertDimensions(bool story)
            : base(story)
        {
            questDialogue.Add("Assistant! The readings are going haywire out in the desert. There's a rift on the Road to Egypt, right out past the cacti.");
            questDialogue.Add("Hop in and patch it up. Bring water. Or don't, it's probably not a real desert.");
            questDialogue.Add("The rift's out on the Road to Egypt. Go close it!");

            completedDialogue.Add("Readings are back to normal! Well, normal for a desert inside a classroom.");

            rewardObjects.Add(new Textbook(true));
            rewardObjects.Add(new Experience(26000));
            rewardObjects.Add(new Karma(6));

            specialConditions.Add("Close the rift in the Central Sands", false);

            npcName = "Portal Repair Specialist";
            questName = "Desert Dimensions";
            taskForQuestsPage = "Close the dimensional rift in the Central Sands.";
            descriptionForJournal = "A dimensional rift opened off the Road to Egypt. You ventured into the Central Sands and closed it.";
        }

        public override void UpdateQuest()
        {
            if (Game1.g.ChapterTwo.ChapterBooleans["centralSandsRiftCompleted"])
                specialConditions["Close the rift in the Central Sands"] = true;
            base.UpdateQuest();
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
