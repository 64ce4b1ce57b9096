/*
 * Defines the follow-up quest to defeat the rebuilt Asp once. Completion comes from the beta boss
 * manager's defeat tally for "Asp", not from kills counted by the quest itself. The textbook,
 * experience and karma rewards are paid through the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class EliminateAsp : Quest
    {
        public EliminateAsp(bool story)
            : base(story)
        {
            questDialogue.Add("我 知 道 你 只 是 {italics}渴 望 {normal}利 用 你 的 技 能 站 在 邪 恶 的 金 字 塔 毒 蛇 头 上 ！ 我 肯 定 他 又 大 又 虚 伪 还 卑 鄙 ， 他 比 不 上 {italics}我 的 {normal}人 。 <3");
            questDialogue.Add("You know how it works, cutie. Just put the Summoning Talisman in the Reconstruction Engine to fight this stupid dumb snake. Make sure you yell at him a bit first to get him nice and scared, teehee.");
            questDialogue.Add("Use those super sexy skills I taught you to take down the Pyramid Asp, cutie. Then I can teach you some more skills, maybe. *wink*");

            completedDialogue.Add("Oh myyyyy~ ! You've done it again! Is there no Beta Boss in this realm that can handle my strong, handsome man? I can barely take it! *swoon*");
            completedDialogue.Add("Maybe tomorrow we'll have a new adventure that suits your impressive strength. I'll make sure you're the first to try it out. *wink*");

            rewardObjects.Add(new Textbook(false));
            rewardObjects.Add(new Experience(20000));
            rewardObjects.Add(new Karma(7));

            // enemiesKilledForQuest, enemiesToKill and enemyNames are parallel lists, and index 0
            // tracks the single Asp kill.
            enemiesKilledForQuest.Add(0);
            enemiesToKill.Add(1);

            enemyNames.Add("Asp");

            npcName = "Skill Sorceress";
            questName = "Eliminate Pyramid Asp";
            taskForQuestsPage = "Reconstruct and destroy the Pyramid Asp.";

            descriptionForJournal = "Once again you followed myterious instructions that were given to the Skill Sorceress, letting you reconstruct and redestroy the Pyramid Asp. You gained some new equipment in the process, but what is the deal with this Beta Boss Reconstruction Engine?";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Any defeat already in the manager's tally meets the target of 1. The kill entry is
            // then set to 1 so it matches the target. Nothing here sets the quest back to
            // incomplete.
            if (Game1.g.betaBossManager.betaBossDefeats["Asp"] >= enemiesToKill[0])
            {
                enemiesKilledForQuest[0] = 1;
                CompletedQuest = true;
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));

            base.RewardPlayer();

        }
    }
}
