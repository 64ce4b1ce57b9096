/*
 * Tracks one gather target and pays out once it is met. The constructor fills the parallel lists
 * itemNames and itemsToGather, along with the dialogue and reward objects. UpdateQuest runs
 * repeatedly: it rebuilds a met flag for each item from the player's inventories and sets
 * completedQuest. RewardPlayer then queues the completion notice, runs the base reward, replaces
 * two NPCs' idle lines, removes the 30 gathered items and records a chapter flag.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
    public class TonysPension : Quest {
        public TonysPension(bool story) : base(story) {
            questDialogue.Add("You got some nerve bringing that happy-go-lucky attitude around here, Drake. Haven't you heard the bad news?");
            questDialogue.Add("你 的 前 辈 托 尼 要 因 为 吃 头 发 的 事 情 要 离 开 {italics}很 久 {normal}了 。 ");
            questDialogue.Add("Only the good go to Stony Brook Juvenile Detention Center young...");
            questDialogue.Add("And to make things worse, we promised Tony a pension! We didn't think the company would have to worry about that for at least a few decades, so of course we're pretty blindsided by all this.");
            questDialogue.Add("You gotta get us some steel plates, Drake. It's the only payment Tony will accept. We're gonna need a lot of them, too. The only way to beat this problem is to stockpile and try to get ahead of it.");
            questDialogue.Add("Well quit standing around, get going! Tony's got a family to provide for!");
            questDialogue.Add("We need those steel plates, Dale! Tony's gonna starve to death!");
            completedDialogue.Add("Finally! Good work. Tony would've had this company neck deep in litigation if he didn't start getting his payments.");

            rewardObjects.Add(new LockerCombo(0,0,"Tony", Game1.g, true));
            rewardObjects.Add(new Experience(35450));
            rewardObjects.Add(new Karma(6));
            
            npcName = "Paul";
            // UpdateQuest reads itemNames and itemsToGather by the same index, so entries must be
            // added in pairs; here index 0 pairs the item with 30, the same count that
            // RewardPlayer removes.
            itemNames.Add("Steel Plate");
            itemsToGather.Add(30);
            questName = "Tony's Pension";
            taskForQuestsPage = "Collect 30 steel plates for your predecessor's pension.";
            descriptionForJournal = "Your predecessor, Tony, took a bullet for the company and is being sent away for a very long time. Unfortunately, this means The Emporium has to start dishing out pension, something it was not prepared to do. You, the go-getter you are, generously stepped up to the plate to fix this problem.";
        }

        public override void UpdateQuest() {
            base.UpdateQuest();

            List<bool> temp = new List<bool>();
            // && binds tighter than ||, so a target is met when either dictionary alone holds
            // enough. Counts are not added across the two, so 20 enemy drops plus 15 story items
            // leave a target of 30 unmet.
            for (int i = 0; i < itemNames.Count; i++) {
                //some quests may complete through storyItems and others through enemyitems
                if ((Game1.g.Player.EnemyDrops.ContainsKey(itemNames[i])) && (Game1.g.Player.EnemyDrops[itemNames[i]] >= itemsToGather[i]) || (Game1.g.Player.StoryItems.ContainsKey(itemNames[i])) && (Game1.g.Player.StoryItems[itemNames[i]] >= itemsToGather[i])) {
                    temp.Add(true);
                }
                else {
                    temp.Add(false);
                }
            }
            //check if ALL OF THE ITEMS are contained in the player's list of items to gather
            for (int i = 0; i < temp.Count; i++) {
                // completedQuest turns false at the first unmet flag and turns true only on
                // reaching the last index with every flag set; with no targets the loop never runs
                // and completedQuest keeps its old value.
                if (!temp[i]) {
                    completedQuest = false;
                    break;
                }
                else if (i == temp.Count - 1) {
                    completedQuest = true;
                }
            }
        }

        public override void RewardPlayer() {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            // Each NPC's line list is cleared before the new line is added, so that line becomes
            // its only dialogue.
            Game1.g.SideQuestManager.nPCs["Alan"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Alan"].Dialogue.Add("Wherever Tony is right now, I'm sure he's being a damn good Product Manager.");
            Game1.g.SideQuestManager.nPCs["Paul"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Paul"].Dialogue.Add("Tony was a real titan of industry. It's a shame you didn't have a chance to shadow him before The Man took him down.");
            Game1.g.Player.RemoveDrops("Steel Plate", 30);
            Game1.g.ChapterThree.ChapterBooleans["finishedTonyQuest"] = true;
        }
    }
}
