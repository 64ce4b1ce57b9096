/*
 * Runs Paul's side quest to find Balto, which completes as soon as the chapter flag
 * spokeWithFakeBalto is set outside this class. UpdateQuest then ticks the only condition and
 * marks the quest done. RewardPlayer only queues the completion notice before the base payout,
 * with no item or dialogue changes.
 */
namespace CynoNix
{
    public class BaltoQuits : Quest
    {
        public BaltoQuits(bool story) :
            base(story)
        {
            questDialogue.Add("You need to find Balto and convince him to come back. But don't talk to him, you'll probably make this worse. Alan and I will arrange the talking, all you need to do is find him.");
            questDialogue.Add("Can we count on you for this?");
            questDialogue.Add("Why are you still lurking around here? He's not in this hallway, Junior Baby Intern. If we was, we'd have seen him.");

            completedDialogue.Add("Cool");

            rewardObjects.Add(new Experience(23000));
            rewardObjects.Add(new Karma(5));

            npcName = "Paul";


            specialConditions.Add("Find Balto and convince him to return", false);

            questName = "Balto Quits";
            taskForQuestsPage = "Find Balto and convince him to return to the Textbook Emporium.";
            descriptionForJournal = "For the first time in its long, storied history, an employee quit Paul & Alan's Textbook Emporium. Unable to deal with the separation, Paul and Alan begged you to find Balto and give him their generous offer to win him back.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Nothing here clears the flag, so once it is set every later call keeps the quest
            // complete.
            if (Game1.g.ChapterFour.ChapterBooleans["spokeWithFakeBalto"])
            {
                specialConditions["Find Balto and convince him to return"] = true;
                completedQuest = true;
            }
        }
        public override void RewardPlayer()
        {
            // The notice is enqueued before base.RewardPlayer, the same order the other quests in
            // this chapter use.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }

    }
}
