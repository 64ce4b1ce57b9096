/*
 * Runs the arson side quest that Alan hands out, in which the player burns down a Trenchcoat
 * booth. The first UpdateQuest call gives the Matches & Gasoline and sets acceptedBurnBoothQuest
 * so the item is handed over only once. Later calls wait for the burnedBooth chapter flag, which
 * this class never sets; that flag marks the quest complete. RewardPlayer then queues the
 * completion notice, runs the base payout, sets finishedBurnBoothQuest and replaces Alan's
 * dialogue.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    class ReturningTheFavor : Quest
    {
        public ReturningTheFavor(bool story) :
            base(story)
        {


            questDialogue.Add("I can see that the mere suggestion of working someplace else enrages you. As it should!");
            questDialogue.Add("Now take that rage Upstairs and use it to set that Trenchcoat Booth on fire. Here, take these matches and gas, too. It's time we show'm that the Textbook Emporium won't tolerate being bullied!");
            questDialogue.Add("Go on, get burning.");

            completedDialogue.Add("Is the deed done? I'd like to see them sell textbooks out of a pile of dirty ash.");

            rewardObjects.Add(new Experience(15000));
            rewardObjects.Add(new Karma(8));

            npcName = "Alan";

            // The key must match the string UpdateQuest indexes, because that indexer is what
            // flips this entry to true.
            specialConditions.Add("Burn down the Trenchcoat booth Upstairs", false);

            questName = "Returning the Favor";
            taskForQuestsPage = "Burn down the Trenchcoat booth Upstairs using the Matches & Gasoline.";
            descriptionForJournal = "The Textbook Emporium was feeling intimidated by its neighbors, The Trenchcoat Wholesale Club. Paul and Alan asked you to burn down one of their stores to show them who's boss.";
        }
        public override void UpdateQuest()
        {
            base.UpdateQuest();

           

            // The flag is written right after the item is added, so repeated calls never give a
            // second set of matches.
            if (!Game1.g.ChapterFour.ChapterBooleans["acceptedBurnBoothQuest"])
            {
                Game1.g.Player.AddStoryItem("Matches & Gasoline", "some Matches & Gasoline", 1);
                Game1.g.ChapterFour.ChapterBooleans["acceptedBurnBoothQuest"] = true;
            }

            if (Game1.g.ChapterFour.ChapterBooleans["burnedBooth"])
            {
                completedQuest = true;
                specialConditions["Burn down the Trenchcoat booth Upstairs"] = true;
            }
        }
        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            Game1.g.ChapterFour.ChapterBooleans["finishedBurnBoothQuest"] = true;
            // Clearing first leaves this single line as Alan's only dialogue after the quest.
            Game1.g.SideQuestManager.nPCs["Alan"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Alan"].Dialogue.Add("I'd like to see them sell textbooks out of a pile of dirty ash.");
        }
    }
}
