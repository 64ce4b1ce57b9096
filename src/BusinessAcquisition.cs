/*
 * Runs Paul's buyout side quest as two steps that mirror chapter flags set outside this class. The
 * first UpdateQuest call hands over the Business Check and sets acceptedAcquireQuest so the check
 * is given once. spokeToTrenchcoatAboutAcquire ticks the first condition, and
 * soldCheckToTrenchcoat ticks the second and completes the quest. RewardPlayer pays out, takes one
 * Ten Bucks story item, swaps Paul's dialogue and sets finishedAcquireQuest.
 */
namespace CynoNix
{
    class BusinessAcquisition : Quest
    {
        public BusinessAcquisition(bool story) :
            base(story)
        {
            questDialogue.Add("I think you really showed those Trenchcoats who's boss with that arson job. I certainly wouldn't feel safe selling on this turf after that.");
            questDialogue.Add("We're going to give you a check now, okay? You're gonna take this to that scumbag Upstairs and make him an offer. He'd be a moron to refuse $100, there's no way their stupid company is worth more than $20.");
            questDialogue.Add("Don't mess this up, Dexter. This is a very delicate situation - fumble this one, and who knows how many Trenchcoat booths we'll have to burn down.");
            questDialogue.Add("Go make that Trenchcoat Kid an offer, Dexter.");

            completedDialogue.Add("Wow, is that ten bucks? You haggled him down to $90, eh? Solid negotiating, Super Baby Intern. You can't keep the change, of course. That's business capital.");

            rewardObjects.Add(new LockerCombo(0, 0, "Rob", Game1.g, true));
            rewardObjects.Add(new Experience(16500));
            rewardObjects.Add(new Karma(7));

            npcName = "Paul";

            // The two checks are independent: if soldCheckToTrenchcoat is set while
            // spokeToTrenchcoatAboutAcquire is not, the quest completes with this first condition
            // still false.
            specialConditions.Add("Speak with the Trenchcoat upstairs", false);
            specialConditions.Add("Buy him out", false);

            questName = "Business Acquisition";
            taskForQuestsPage = "Acquire Trenchcoat Kid's business.";
            descriptionForJournal = "";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();



            if (!Game1.g.ChapterFour.ChapterBooleans["acceptedAcquireQuest"])
            {
                Game1.g.Player.AddStoryItem("Business Check", "a check for $100", 1);
                Game1.g.ChapterFour.ChapterBooleans["acceptedAcquireQuest"] = true;
            }


            if (Game1.g.ChapterFour.ChapterBooleans["spokeToTrenchcoatAboutAcquire"])
            {
                specialConditions["Speak with the Trenchcoat upstairs"] = true;
            }

            if (Game1.g.ChapterFour.ChapterBooleans["soldCheckToTrenchcoat"])
            {
                completedQuest = true;
                specialConditions["Buy him out"] = true;
            }
        }
        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();

            // Removes one Ten Bucks story item, matching the completion line in which the intern
            // hands over ten bucks.
            Game1.g.Player.RemoveStoryItem("Ten Bucks", 1);
            
            Game1.g.SideQuestManager.nPCs["Paul"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Paul"].Dialogue.Add("Nice acquisition, kid. You might just go somewhere in this company.");
            Game1.g.ChapterFour.ChapterBooleans["finishedAcquireQuest"] = true;
        }

    }
}
