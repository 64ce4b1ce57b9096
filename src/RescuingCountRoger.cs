/*
 * Defines the Count Roger bat-hunting quest. The constructor fills in its dialogue, rewards, kill
 * targets and journal text. UpdateQuest marks completion once every target is met, and
 * RewardPlayer pays out and leaves Roger with a single line.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace CynoNix
{
    public class RescuingCountRoger : Quest //This class handles the Quest that begins by talking to Count Roger in chapter 4. This quest requires you to kill 20 of each Frankenbat, Pharaoh Bat and Vent Bat
    {
        public RescuingCountRoger(Boolean story) : base(story)
        {

            questDialogue.Add("Holy shit there's like a million f***ing bats around here!"); //during quest
            questDialogue.Add("I-I don't know what happened! It was just History and then everything got all-- all glitchy or whatever and just... bats! Everywhere!!");
            questDialogue.Add("你 得 救 我 ， 孩 子 ！ 我 他 **的 快 吓 死 了 ！ 快 点 ！ 快 ！ 它 们 会 杀 了 我 的 ！ 它 们 嫉 妒 心 强 且 可 悲 ， {italics}还 带 着 数 字 ！ {normal}");
            questDialogue.Add("我 完 蛋 了 ！ 老 天 啊 为 什 么 我 要 许 下 那 个 承 诺 ？ ！ {italics}它 们 肯 定 会 为 此 而 后 悔 的 ！ {normal}");


            completedDialogue.Add("{italics}（ 你 凝 视 着 罗 杰 伯 爵 的 尸 体 ， 找 到 了 一 些 好 东 西 。 ） ");

            rewardObjects.Add(new TwinBatonsOfCountRoger()); //rewards
            rewardObjects.Add(new CowlOfCountRoger());
            rewardObjects.Add(new Karma(10));
            rewardObjects.Add(new Experience(65500));

            // enemiesToKill, enemyNames and enemiesKilledForQuest are parallel lists and must stay
            // aligned. Index 0 is Frankenbat, 1 is Pharaoh Bat and 2 is Vent Bat, each needing 20
            // kills counted from 0.
            enemiesToKill.Add(20); //tasks and dialogue
            enemiesToKill.Add(20);
            enemiesToKill.Add(20);

            enemyNames.Add("Frankenbat");
            enemyNames.Add("Pharaoh Bat");
            enemyNames.Add("Vent Bat");

            enemiesKilledForQuest.Add(0);
            enemiesKilledForQuest.Add(0);
            enemiesKilledForQuest.Add(0);

            


            questName = "Rescuing Count Roger"; //display info
            npcName = "Count Roger";
            taskForQuestsPage = "Exterminate dozens of bats to protect Count Roger!";
            descriptionForJournal = "You stumbled upon your undead master cowering in fear and confusion inside a tiny cave surrounded by bats. Despite your best efforts, the bloodthirsty bats finally got to the Count, and you returned to find him thoroughly un-undead - thus closing the book upon the ghastly saga of... COUNT ROGER! AH-HAHAHAHAHA!";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // All three counts must reach their targets; 19 Vent Bats with the other two done
            // still leaves the quest open. Meeting them also sets countRogerDead for chapter four.
            if (enemiesKilledForQuest[0] >= enemiesToKill[0] && enemiesKilledForQuest[1] >= enemiesToKill[1] && enemiesKilledForQuest[2] >= enemiesToKill[2])  //if they've killed the correct amount of each bat
            {
                CompletedQuest = true;
                Game1.g.ChapterFour.ChapterBooleans["countRogerDead"] = true;
            }
        }
        public override void RewardPlayer() //when returning to Roger
        {
            // The completion notice is queued before the base reward runs.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            Game1.g.ChapterFour.ChapterBooleans["finishedRogerQuest"] = true;
            // Roger's dialogue is replaced with a single line, so later talks show only that.
            Game1.g.SideQuestManager.nPCs["Count Roger"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Count Roger"].Dialogue.Add("{italics}（ 你 凝 视 着 罗 杰 伯 爵 的 尸 体 。 ） ");
        }
    }
}
