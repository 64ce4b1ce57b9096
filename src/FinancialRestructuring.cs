/*
 * Runs a task-list quest that is done once every Textbook Emporium booth in the North Hall map
 * reports Finished. On its first update it sets a chapter flag and asks the North Hall map to make
 * its booths destroyable. On every update it then counts the finished booths and rebuilds the
 * progress line from that count. The quest cannot be quit. RewardPlayer sets the flag for the last
 * task-list quest and checks the Employee of the Month achievement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CynoNix
{
    public class FinancialRestructuring : Quest
    {
        /// <summary>
        /// Public count of booths whose Finished is true, recounted from zero on every update.
        /// Despite the name, it is the number shown as removed.
        /// </summary>
        public int boothsBuilt;
        public FinancialRestructuring(bool story) : base(story)
        {
            this.questDialogue.Add("\"Financial Restructuring\"");
            this.questDialogue.Add("How the hell does Trenchcoat Kid pay for those booths? We've almost run ourselves bankrupt trying to keep up with the operational costs of those things.");
            this.questDialogue.Add("We need you to go tear them down.");
            this.questDialogue.Add("Quickly now; any money spent while you're wasting time is coming out of your pay.");
            this.questDialogue.Add("P.S: Just because we don't pay you doesn't mean we won't take the money out somehow.");
            this.completedDialogue.Add("Task complete.");
            this.rewardObjects.Add(new Experience(10000));
            this.rewardObjects.Add(new Karma(5));
            this.npcName = "Employee Task List";
            // Initial text only. The first update clears it and writes the count taken from the
            // actual booth list.
            this.specialConditions.Add("Textbook Emporium booths removed: 0/8", false);
            this.questName = "Financial Restructuring";
            this.taskForQuestsPage = "Tear down the \"Textbook Emporium\" booths all over the school to save money.";
            this.descriptionForJournal = "Paul and Alan have learned, like countless business owners have, that people just aren't shopping at brick and mortar (or plank and duct tape) stores the way they used to, so to save the company you had to take down all the beloved Textbook Emporium stores that have served small, loyal communities for multiple hours.";
            this.canQuitQuest = false;
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // The flag makes SetBoothsToBeDestroyed run only once, on the first update after
            // acceptance.
            if (!Game1.g.ChapterThree.ChapterBooleans["canTearBoothsDown"])
            {
                Game1.g.ChapterThree.ChapterBooleans["canTearBoothsDown"] = true;
                (Game1.mapManager.maps["North Hall"] as NorthHall).SetBoothsToBeDestroyed();
            }

            this.boothsBuilt = 0;
            // Each booth is cast to TextbookBooth to read Finished, so the list must hold only
            // that type.
            for (int i = 0; i < (Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count; i++)
            {
                if (((Game1.mapManager.maps["North Hall"] as NorthHall).booths[i] as TextbookBooth).Finished)
                {
                    this.boothsBuilt++;
                }
            }

            // The conditions are rebuilt each time because the key text contains the count.
            // Example: with 8 booths and 3 finished, the line reads "3/8" and stays unticked.
            this.specialConditions.Clear();
            // An empty booth list also meets this test, since 0 equals 0.
            if (this.boothsBuilt == (Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count)
            {
                this.completedQuest = true;
                this.specialConditions.Add("Textbook Emporium booths removed: " + (Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count + "/" + (Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count, true);
            }
            else
            {
                this.specialConditions.Add("Textbook Emporium booths removed: " + this.boothsBuilt + "/" + (Game1.mapManager.maps["North Hall"] as NorthHall).booths.Count, false);
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            Game1.g.ChapterThree.ChapterBooleans["completedLastTaskListQuest"] = true;
            Game1.g.CheckAchievementUnlock(AchievementManager.Achievement.Employee_Of_The_Month);
        }
    }
}
