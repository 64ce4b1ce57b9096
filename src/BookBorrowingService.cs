/*
 * Runs Alan's gathering side quest, which needs 5 Ass Feathers and 25 Goblin Rubles. itemNames and
 * itemsToGather are parallel lists paired by index, and UpdateQuest rechecks every pair on each
 * call. RewardPlayer takes the same amounts back, replaces Alan's dialogue and sets
 * finishedLibraryQuest.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class BookBorrowingService : Quest
    {
        public BookBorrowingService(bool story) :
            base(story)
        {
            questDialogue.Add("问 题 是 ， 有 个 蠢 货 还 书 的 时 间 {italics}非 常 {normal}晚 。 ");
            questDialogue.Add("We're a young business and we're going to need to set an example. Luckily, we know how to deal with schmucks... all we need is a pile of Ass Feathers and Goblin Rubles, Dan. Got it?");
            questDialogue.Add("Get us those feathers and rubles, Dale. We need to get our book back.");
            completedDialogue.Add("These will work perfectly. Good work, Junior Baby Intern. Time to make an example of what happens when you don't return what you borrow.");

            rewardObjects.Add(new LockerCombo(0, 0, "Becca", Game1.g, true));
            rewardObjects.Add(new Experience(45000));
            rewardObjects.Add(new Karma(5));

            npcName = "Alan";

            // Each name is added directly before its amount, so index i in both lists refers to
            // the same item.
            itemNames.Add("Ass Feathers");
            itemsToGather.Add(5);
            itemNames.Add("Goblin Rubles");
            itemsToGather.Add(25);

            questName = "Book Borrowing Service";
            taskForQuestsPage = "Collect materials needed for Paul and Alan to rein in their overdue customers.";
            descriptionForJournal = "Paul and Alan came up with the brilliant, unheard of idea to let customers borrow books for free. Unfortunately they were not prepared to deal with truant borrowers, so they needed your help getting their property back.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            List<bool> itemsCompleted = new List<bool>();

            for (int i = 0; i < itemNames.Count; i++)
            {
                // An item counts if either the enemy drops or the story items alone reach the
                // target. The two stores are not added together, so 3 feathers as drops plus 2 as
                // story items still fails.
                if ((Game1.g.Player.EnemyDrops.ContainsKey(itemNames[i]) && Game1.g.Player.EnemyDrops[itemNames[i]] >= itemsToGather[i])
                    || (Game1.g.Player.StoryItems.ContainsKey(itemNames[i]) && Game1.g.Player.StoryItems[itemNames[i]] >= itemsToGather[i]))
                    itemsCompleted.Add(true);

                else
                    itemsCompleted.Add(false);
            }

            // completedQuest becomes true only when the last entry is reached with no false before
            // it. For [true, false] the loop reaches index 1 and sets false. With an empty list
            // the loop never runs and the previous value stays.
            for (int i = 0; i < itemsCompleted.Count; i++)
            {
                if (!itemsCompleted[i])
                {
                    completedQuest = false;
                    break;
                }
                else if (i == itemsCompleted.Count - 1) completedQuest = true;
            }
        }
        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();

            Game1.g.SideQuestManager.nPCs["Alan"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Alan"].Dialogue.Add("It wouldn't kill you to come to us with some good ideas, for a change.");
            // These amounts repeat the targets set in the constructor and must be kept in step
            // with them.
            Game1.g.Player.RemoveDrops("Ass Feathers", 5);
            Game1.g.Player.RemoveDrops("Goblin Rubles", 25);
            Game1.g.ChapterFour.ChapterBooleans["finishedLibraryQuest"] = true;
        }

    }
}
