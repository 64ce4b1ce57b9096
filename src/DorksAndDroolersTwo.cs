/*
 * Defines a task-list quest that finishes when the player completes either of two named challenges
 * run by the game's challenge manager. The constructor sets up the dialogue, three rewards and one
 * condition. UpdateQuest checks the manager on every update, and RewardPlayer queues a completion
 * notification and then gives out the rewards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CynoNix
{
    class DorksAndDroolersTwo : Quest
    {
        public DorksAndDroolersTwo(bool story) : base(story)
        {
            questDialogue.Add("\"Dorks and Droolers 2\"");
            questDialogue.Add("Balto was telling us that he saw a couple of your nerd pals in the gym lobby this morning before Robatto took his phone, screaming about attaining glory and fame to anyone within earshot.");
            questDialogue.Add("本 来 这 没 什 么 值 得 注 意 的 ， 但 是 巴 尔 托 {italics}还 {normal}说 他 们 还 带 着 一 箱 东 西 ， 里 面 还 有 几 本 教 科 书 。 ");
            questDialogue.Add("I thought you were supposed to figure out what they were up to and steal the idea? At the very least swipe their textbooks! You have one more chance to get this right, Junior Baby Intern, or we'll be forced to take disciplinary action against you for not doing your job. It would break our hearts, but it's tough love. Just like your parents never gave you.");
            questDialogue.Add("P.S: This counts as your lunch break.");
            completedDialogue.Add("Task complete.");

            // A locker combination reward is given along with experience and karma.
            rewardObjects.Add(new LockerCombo(0,0, "Chelsea", Game1.g, true));
            rewardObjects.Add(new Experience(1300));
            rewardObjects.Add(new Karma(3));



            // The key holds a line break for display, and UpdateQuest must use exactly the same
            // string to find this entry.
            specialConditions.Add("Figure out what those D&D kids are up to \nagain", false);
            npcName = "Employee Task List";
            questName = "Dorks and Droolers Two";
            taskForQuestsPage = "Figure out what those D&D kids are up to... again";
            descriptionForJournal = "You arrived to the Gym Lobby just in time for the grand opening of the Dwarves & Druids Quest Hall, where mere mortals like yourself can compete in fantastic challenges, face mighty foes, and discover shining treasures all within the comforts of your local school's gymnasium. New challenges will be available later, so check back often!";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // Either the battle training or the quest completes the task. Both names must be
            // present in the manager's collections.
            if (Game1.g.dwarvesDruidsChallengeManager.allBattleTraining["Druid's First Battle Training"].completed ||
                Game1.g.dwarvesDruidsChallengeManager.allQuests["The Evil Druid"].completed)
            {
                specialConditions["Figure out what those D&D kids are up to \nagain"] = true;
                completedQuest = true;
            }
        }

        public override void RewardPlayer()
        {
            // The notification is queued before the base reward, as in the other task-list quests.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
