/*
 * A quest from Paul with one unmet condition and no completion logic of its own. Its only addition
 * to the base class is that RewardPlayer queues a QuestCompleteNotification after the base reward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class NewIncentives : Quest
    {
        public NewIncentives(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("Donald! It's Paul. Glad to see you still have Balto's phone. That's the sort of spunk we need around here.");
            questDialogue.Add("Listen, we've got some new incentives for you. You're gonna need to stop whatever you're doing and report to our lockers immediately.");
            questDialogue.Add("Here's the deal.");

            // The text matches taskForQuestsPage, but the two are separate values, and changing
            // one does not change the other.
            specialConditions.Add("Report to Paul & Alan", false);
            taskForQuestsPage = "Report to Paul & Alan";
            questName = "New Incentives";
            npcName = "Paul";

            descriptionForJournal = "Paul and Alan needed you to carry a few more bulky pages of your self help book around with you so that they could cram more of their products into your locker. People began to find you 100% more charming!";
        }

        //add additional stuff that you want the quest to do here. This is only called if the quest is added to the player's mission log.
        public override void UpdateQuest()
        {
            base.UpdateQuest(); //called first, keep this for the completedquest bool to work as intended.

            //do additional quest logic here if needed.
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            // Queued after base.RewardPlayer, so the notice follows whatever the base reward does.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            //do additional reward logic here if needed.
        }
    }
}
