/*
 * Gabe Speercy's side quest. Gabe has forgotten his locker combination; once the player has found
 * it (the "Gabe" entry on the locker combos page), talking to Gabe opens his locker in the South
 * Hall. The quest is done when the locker has been opened (gabeLockerOpened).
 */
namespace CynoNix
{
    public class LockerLoser : Quest
    {
        public LockerLoser(bool story)
            : base(story)
        {
            questDialogue.Add("Dude. Dude. I forgot my locker combo. Again. All my stuff is in there, man.");
            questDialogue.Add("I wrote it down somewhere but the paper got sucked up into the vents. Can you find it? I'll make it worth your while.");
            questDialogue.Add("Any luck finding my combo? I think it blew somewhere up in the vents.");

            completedDialogue.Add("My stuff! You're a lifesaver, man. Here, take this.");

            rewardObjects.Add(new Money(100f));
            rewardObjects.Add(new Experience(29000));
            rewardObjects.Add(new Karma(5));

            specialConditions.Add("Find Gabe's locker combination", false);
            specialConditions.Add("Open Gabe's locker", false);

            npcName = "Gabe Speercy";
            questName = "Locker Loser";
            taskForQuestsPage = "Find Gabe's locker combination and help him open his locker.";
            descriptionForJournal = "Gabe forgot his locker combination after it blew away into the vents. You tracked it down so he could finally get his stuff back.";
        }

        public override void UpdateQuest()
        {
            if (Game1.g.Notebook.ComboPage.LockerCombos.ContainsKey("Gabe"))
                specialConditions["Find Gabe's locker combination"] = true;
            if (Game1.g.ChapterFour.ChapterBooleans["gabeLockerOpened"])
                specialConditions["Open Gabe's locker"] = true;
            base.UpdateQuest();
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
