/*
 * Defines a task-list quest that checks one chapter flag on every update. Once the flag is set, it
 * marks both conditions done and the quest complete, and RewardPlayer queues a notification before
 * the base reward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CynoNix
{
    class OneHundredDollars : Quest
    {

        public OneHundredDollars(bool story) : base(story)
        {
            questDialogue.Add("\"100 Dollars\"");
            questDialogue.Add("Give us $100.");
            questDialogue.Add("P.S: Give us $100.");
            completedDialogue.Add("Task complete.");
            rewardObjects.Add(new Experience(1000));
            rewardObjects.Add(new Karma(5));


            specialConditions.Add("Approach Employee Task List", false);
            specialConditions.Add("Give us $100", false);
            npcName = "Employee Task List";
            questName = "100 Dollars";
            taskForQuestsPage = "Give us $100";
            descriptionForJournal = "You gave Paul and Alan $100.";



        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // The flag is set outside this quest, and both conditions are set to true together, so
            // neither is ever completed on its own here.
            if (Game1.g.ChapterTwo.ChapterBooleans["gave100Dollars"])
            {
                completedQuest = true;

                specialConditions["Approach Employee Task List"] = true;
                specialConditions["Give us $100"] = true;
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
