/*
 * A Portal Repair Specialist's side quest: close the dimensional tear that opened in Biology 102.
 * The tear's portal only opens while this quest is under way; the quest is done once the rift in
 * the tear is repaired (bio104RiftCompleted).
 */
namespace CynoNix
{
    public class BioTear : Quest
    {
        public BioTear(bool story)
            : base(story)
        {
            questDialogue.Add("Another one, assistant! A tear just ripped open in Biology 102, and the longer it stays open the worse the glitches get.");
            questDialogue.Add("Get in there, flip whatever needs flippin' and get out before it closes on you. You won't have long.");
            questDialogue.Add("The tear's in Biology 102. Hurry, before it swallows the whole lab!");

            completedDialogue.Add("Ha! Closed it! You're a natural, assistant.");

            rewardObjects.Add(new Textbook(true));
            rewardObjects.Add(new Experience(35000));
            rewardObjects.Add(new Karma(7));

            specialConditions.Add("Close the tear in Biology 102", false);

            npcName = "Portal Repair Specialist";
            questName = "Bio Tear";
            taskForQuestsPage = "Close the dimensional tear in Biology 102.";
            descriptionForJournal = "A dimensional tear opened in Biology 102. You jumped in and repaired the rift before time ran out.";
        }

        public override void UpdateQuest()
        {
            if (Game1.g.ChapterThree.ChapterBooleans["bio104RiftCompleted"])
                specialConditions["Close the tear in Biology 102"] = true;
            base.UpdateQuest();
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
