/*
 * Runs Paul's demand for his $100 back. The quest counts as complete only while the player holds
 * at least $100, and RewardPlayer deducts the money, rewrites Paul's dialogue and sets
 * finishedMoneyQuest.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    class OneHundredDollarsAgain : Quest
    {
        public OneHundredDollarsAgain(bool story) :
            base(story)
        {


            questDialogue.Add("You didn't negotiate anything with the Trenchcoats, did you? You just gave them our check in return for some quick cash.");
            questDialogue.Add("That's pretty low, even for you. Do you know how foolish we could have looked if we tried managing anything?");
            questDialogue.Add("You're lucky we've been stealing money from you as a precautionary measure, otherwise we'd be pretty upset. Obviously we can't trust you with money, anymore.");
            questDialogue.Add("But you'd better get us our $100 back before we call the police.");
            questDialogue.Add("Don't come back here until you get our money back.");

            completedDialogue.Add("That's what I thought. Don't steal from us again.");

            rewardObjects.Add(new Experience(30000));
            rewardObjects.Add(new Karma(5));

            specialConditions.Add("Give Paul and Alan $100", false);

            // moneyNeeded records the same 100 that UpdateQuest and RewardPlayer hardcode, so
            // changing the amount means changing all three places.
            moneyNeeded = 100;

            npcName = "Paul";

            questName = "100 Dollars Again";
            taskForQuestsPage = "Give Paul & Alan $100";
            descriptionForJournal = "Paul and Alan eventually realized that they were not, in fact, the proud new owners of Trenchcoat Enterprises. Sorely disappointed with you, they demanded you replace the $100 you gave away.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // Completion is recomputed on every call and can fall back to false. With $120 it is
            // true, but spending down to $99 before turning the quest in clears it again.
            if (Game1.g.Player.Money >= 100)
            {
                completedQuest = true;
            }
            else completedQuest = false;
        }
        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            // Subtracts the fixed 100 after the base payout; for example, $130 leaves the player
            // with $30.
            Game1.g.Player.Money -= 100;

            Game1.g.SideQuestManager.nPCs["Paul"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Paul"].Dialogue.Add("You've lost major Trust Points on this one, Junior Baby Intern. We might have to revoke your stock options if this gets any worse.");
            Game1.g.ChapterFour.ChapterBooleans["finishedMoneyQuest"] = true;
        }

    }
}
