/*
 * Runs a task-list quest asking for ten hard drives and $200. UpdateQuest builds a pass-or-fail
 * list with one entry per item plus a final entry for money. It marks completion only when every
 * entry passes. RewardPlayer then takes the drives and the money from the player and replaces
 * Paul's dialogue with lines about the finished task.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class Bookflix : Quest
    {
        public Bookflix(bool story) : base(story)
        {
            this.questDialogue.Add("我 们 最 近 为 顾 客 推 出 了 新 的 服 务 ， 目 前 为 止 接 受 度 最 高 的 是 革 命 性 订 阅 式 服 务 ， {italics}Bookflix{normal}。 ");
            this.questDialogue.Add("We need to expand to on-demand book rentals though, and that includes streaming the textbooks right to our customers, wherever they are. In order to do that, we need to go digital.");
            this.questDialogue.Add("So what you gotta do is get us a bunch of hard drives to store the textbooks on. Don't worry, Balto's handling all of the copying and backing-up. You only need to focus on the hardware.");
            this.questDialogue.Add("Oh, and we'll need some money too. Go get 'em, tiger.");
            this.questDialogue.Add("The people want Bookflix, Danny. Chop chop.");
            this.completedDialogue.Add("Excellent work. We're gonna be rich!");
            this.rewardObjects.Add(new LockerCombo(0, 0, "Chad", Game1.g, true));
            this.rewardObjects.Add(new Experience(15000));
            this.rewardObjects.Add(new Karma(5));
            this.npcName = "Paul";
            // itemNames and itemsToGather are paired by index.
            this.itemNames.Add("Hard Drive");
            this.itemsToGather.Add(10);
            this.moneyNeeded = 200f;
            this.questName = "Bookflix";
            this.taskForQuestsPage = "Collect 10 hard drives and $200 for Paul and Alan.";
            this.descriptionForJournal = "保 罗 和 艾 伦 想 出 了 这 个 天 才 的 想 法 让 顾 客 根 据 他 们 的 喜 好 和 需 求 选 择 自 己 喜 欢 的 课 本 ： {italics}Bookflix{normal}.为 了 让 这 个 利 润 越 滚 越 大 ， 他 们 需 要 让 你 给 他 们 找 一 些 硬 盘 驱 动 器 和 现 金 。 ";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            List<bool> hasItems = new List<bool>();
            for (int i = 0; i < this.itemNames.Count; i++)
            {
                // Either store must hold the full count on its own; counts across the two stores
                // are not combined.
                if ((Game1.g.Player.EnemyDrops.ContainsKey(this.itemNames[i]) && Game1.g.Player.EnemyDrops[this.itemNames[i]] >= this.itemsToGather[i]) || (Game1.g.Player.StoryItems.ContainsKey(this.itemNames[i]) && Game1.g.Player.StoryItems[this.itemNames[i]] >= this.itemsToGather[i]))
                {
                    hasItems.Add(true);
                }
                else
                {
                    hasItems.Add(false);
                }
            }
            // Money is added as the last entry, so completion needs the money as well as the
            // items. Example: 10 drives but $150 gives [true, false], and completedQuest is false.
            if (Game1.g.Player.Money >= this.moneyNeeded)
            {
                hasItems.Add(true);
            }
            else
            {
                hasItems.Add(false);
            }

            // Stops at the first false entry, and sets true only on the last index when every
            // entry passes.
            for (int i = 0; i < hasItems.Count; i++)
            {
                if (hasItems[i] == false)
                {
                    this.completedQuest = false;
                    break;
                }
                if (i == hasItems.Count - 1)
                {
                    this.completedQuest = true;
                }
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            // The 10 here repeats the count in itemsToGather, and the drives are taken from the
            // enemy-drop store through RemoveDrops.
            Game1.g.Player.RemoveDrops("Hard Drive", 10);
            // Subtracts exactly moneyNeeded, which is 200.
            Game1.g.Player.Money -= this.moneyNeeded;
            Game1.g.SideQuestManager.nPCs["Paul"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Paul"].Dialogue.Add("These hard drives have a bunch of old crappy movies on them. Did you raid the teacher's lounge or something?");
            Game1.g.SideQuestManager.nPCs["Paul"].Dialogue.Add("Regardless, do you see how smooth things go when you actually tell us when you're done with a task?");
        }
    }
}
