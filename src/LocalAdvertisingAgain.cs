/*
 * Defines a quest that is complete once every booth in the North Hall map is finished. UpdateQuest
 * recounts finished booths each time it runs, sets the wood still to gather to one per unfinished
 * booth and rebuilds the progress line shown to the player. RewardPlayer queues a completion
 * notice before the base reward is given.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class LocalAdvertisingAgain : Quest
    {
        public int boothsBuilt = 0;
        public LocalAdvertisingAgain(bool story) : base(story)
        {
            questDialogue.Add("\"Local Advertising Again\"");
            questDialogue.Add("Have you seen those ridiculous booths that Trenchcoat Kid has set up? How did we miss those? This is your fault, junior baby intern. You should be making field reports during whatever the hell it is you do when you're not working.");
            questDialogue.Add("那 么 挽 回 这 局 势 就 是 你 的 责 任 了 。 我 们 这 有 个 人 能 弄 到 业 务 所 需 的 任 何 材 料 ， 所 以 需 要 你 去 找 他 买 些 木 材 。 这 样 你 就 能 开 设 {italics}保 罗 &艾 伦 教 科 书 商 场 {normal}分 店 与 风 衣 小 孩 竞 争 了 。 ");
            questDialogue.Add("Don't worry, we stole their blueprints and it's easy to build one of those things. Even you can do it.");
            questDialogue.Add("Anyway, our guy is a little strange and has trouble getting by the WFHS security, so we told him to wait for you in the Far Side. Don't keep him waiting.");
            questDialogue.Add("P.S: We didn't pay this one, either.");

            completedDialogue.Add("Task complete.");

            rewardObjects.Add(new Experience(2000));
            rewardObjects.Add(new Karma(3));

            npcName = "Employee Task List";
            itemNames.Add("Wood");
            // Starts at 8 wood; UpdateQuest overwrites it with the number of unfinished booths.
            itemsToGather.Add(8);

            // The empty first entry is kept: UpdateQuest rebuilds the list on every run with the
            // same empty entry ahead of the progress line.
            specialConditions.Add("", false);
            specialConditions.Add("Textbook Emporium booths built: 0/8", false);

            questName = "Local Advertising Again";
            taskForQuestsPage = "Build \"Textbook Emporium\" booths all over the school to compete with Trenchcoat Kid.";
            descriptionForJournal = "Everyone knows that posters are old school, Daryl, and although selling textbooks out of a cramped locker is something that our forefathers taught us, it's time we modernized. By building those Textbook Emporium booths throughout the school you've guaranteed the success of this venture by making our shops more accessible to the common student, wherever they may be at any time of day. Well done, Daryl.";
            canQuitQuest = false;
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Marks the quest as accepted in chapter two the first time it updates.
            if (!Game1.g.ChapterTwo.ChapterBooleans["boothQuestAccepted"])
            {
                Game1.g.ChapterTwo.ChapterBooleans["boothQuestAccepted"] = true;
            }

            // Recounted from scratch on every update, so the value always matches the booths'
            // Finished states; assumes the North Hall map is a NorthHall whose booths are all
            // TextbookBooth objects.
            boothsBuilt = 0;
            for (int i = 0; i < (Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count; i++)
            {
                if (((Game1.mapManager.maps["North Hall"] as NorthHall).booths[i] as TextbookBooth).Finished)
                {
                    boothsBuilt++;
                }
            }

            // For example, 8 booths with 3 finished leave 5 wood to gather.
            itemsToGather[0] = (Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count - boothsBuilt;

            specialConditions.Clear();
            specialConditions.Add("", false);

            // With no booths at all, 0 built equals the total of 0, so the quest completes at
            // once.
            if (boothsBuilt == (Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count)
            {
                completedQuest = true;
                specialConditions.Add("Textbook Emporium Booths built: " + ((Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count) + "/" + ((Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count), true);
            }
            else
            {
                specialConditions.Add("Textbook Emporium Booths built: " + boothsBuilt + "/" + ((Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count), false);
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
