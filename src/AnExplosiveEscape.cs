/*
 * A fetch quest: the player must hold 1, 1 and 3 of three named items, counted in either enemy
 * drops or story items, and is rewarded with 30000 experience. UpdateQuest recomputes
 * completedQuest from scratch on each call, so it returns to false if a count drops. RewardPlayer
 * takes the items back through RemoveStoryItem and queues a completion notification.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    public class AnExplosiveEscape : Quest
    {
        public AnExplosiveEscape(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("There you are! Finally!");
            questDialogue.Add("I've been going bonkers in here! You have no idea what it's like to be locked away in a single room all. the. time!");
            questDialogue.Add("Music hasn't helped at all! I'm sick of it! I'm sick of all this, Daryl! I know Daddy has my well-being in mind, but I can't stand being here anymore!");
            questDialogue.Add("I'm getting out of here one way or another, and you're gonna help me. I don't care how many sweaty, nerdy...  you's are outside. I'm so done with this place.");
            questDialogue.Add("Head over to the Science Room, okay Daryl? I need you to bring me back just a couple hydrogen bomb materials.");
            questDialogue.Add("I'm going to blow my way out of this stupid little room, and take the entire school and all of its stupid nerds with it. That way, Daddy will have to realize that it's too dangerous for me here and let me leave.");
            questDialogue.Add("Have you found my, uh, tutoring supplies yet? ...The bomb parts, idiot! Ugh!");

            // itemNames and itemsToGather are parallel lists: entry i of one pairs with entry i of
            // the other, so both must keep the same order and length.
            itemNames.Add("Potassium Overdrive Refractor");
            itemNames.Add("Super Fluid Conductor");
            itemNames.Add("Metric Ton of Hydrogen");

            itemsToGather.Add(1);
            itemsToGather.Add(1);
            itemsToGather.Add(3);

            rewardObjects.Add(new Experience(30000));

            taskForQuestsPage = "Find, uh...bomb parts for The Princess...";
            questName = "An Explosive Escape";
            npcName = "The Princess";

            descriptionForJournal = "The Princess explained to you how music just wasn't cutting it anymore, and decided it was time she built a hydrogen bomb and blow up her problems. Teenagers!";
        }

        //add additional stuff that you want the quest to do here. This is only called if the quest is added to the player's mission log.
        public override void UpdateQuest()
        {
            base.UpdateQuest(); //called first, keep this for the completedquest bool to work as intended.
            // Built fresh on every call, with one entry per item in itemNames order.
            List<bool> itemsGathered = new List<bool>();
            
            for (int i = 0; i < itemNames.Count; i++)
            {
                // An item passes if either inventory alone reaches its goal; the two counts are
                // never added together. Example: 2 Metric Ton of Hydrogen in drops and 1 in story
                // items fails the goal of 3.
                if ((Game1.g.Player.EnemyDrops.ContainsKey(itemNames[i]) && Game1.g.Player.EnemyDrops[itemNames[i]] >= itemsToGather[i]) ||
                    (Game1.g.Player.StoryItems.ContainsKey(itemNames[i]) && Game1.g.Player.StoryItems[itemNames[i]] >= itemsToGather[i])) //if the monster dropped what we need/is story item
                {
                    itemsGathered.Add(true);
                }
                else
                {
                    //we don't have it.
                    itemsGathered.Add(false);
                }
            }

            //here we check to see if we completed the quest. we can only be done if we went through all of the items and determined we have all of numberItemsToGather[i]
            for (int i = 0; i < itemsGathered.Count; i++)
            {
                if (itemsGathered[i] == false) //we don't have enough of the materials we need /or doesn't have the item
                {
                    completedQuest = false;
                    break;
                }
                else //we have all of them
                {
                    // completedQuest becomes true only when the loop reaches the last index with
                    // no false result breaking it first. If itemNames were empty, the loop would
                    // not run and completedQuest would keep its previous value.
                    if (i == itemsGathered.Count - 1) //only done once we are on the last item to check.
                    {
                        completedQuest = true;
                    }
                }
            }
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            //we must remove the items for completing this quest
            Game1.g.Player.RemoveStoryItem(itemNames[0], 1);
            // These amounts repeat itemsToGather by hand (1, 1, 3), so changing a goal also means
            // changing the matching call here.
            Game1.g.Player.RemoveStoryItem(itemNames[1], 1);
            Game1.g.Player.RemoveStoryItem(itemNames[2], 3);

            // Queued after the items are taken, so the notice follows the reward and the removals.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
        }
    }
}
