/*
 * A fetch quest for five Lumber. UpdateQuest recomputes completedQuest on each call from either
 * the enemy drop count or the story item count. RewardPlayer appends a paragraph to the chapter
 * synopsis and sets the finishedLumberQuest flag. Unlike AnExplosiveEscape, no items are removed
 * when the reward is given.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class StormingTheCastle : Quest
    {
        public StormingTheCastle(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("That damn doctor hasn't made a monster in months! How are we supposed to form an angry mob without anything to be angry over?");
            questDialogue.Add("Gotta tell ya, we're pretty pissed about it!");
            questDialogue.Add("Could you gather some lumber for us to build a battering ram?");
            questDialogue.Add("Rabble rabble rabble");

            completedDialogue.Add("Here we go, champs!");

            // Parallel with itemsToGather: index 0 pairs Lumber with a goal of 5.
            itemNames.Add("Lumber");
            itemsToGather.Add(5);

            taskForQuestsPage = "Gather wood for a battering ram";
            questName = "Storming the Castle";
            npcName = "Disgruntled Citizens";
            descriptionForJournal = "A lil wooden door was the only thing separating you and a band of disgruntled citizens from storming a large, spooky castle full of secrets and wrenches. To fix this problem, you had to collect some battering ram parts.";
        }

        //add additional stuff that you want the quest to do here. This is only called if the quest is added to the player's mission log.
        public override void UpdateQuest()
        {
            base.UpdateQuest(); //called first, keep this for the completedquest bool to work as intended.

            List<bool> itemsGathered = new List<bool>();

            for (int i = 0; i < itemNames.Count; i++)
            {
                // One source alone must reach 5. Three Lumber in drops plus 2 in story items does
                // not complete the quest, while 5 in either one does.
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

            //here we check to see if we completed the quest. we can only be done if we went through all of the items and determined we have all 5/numberItemsToGather[i]
            for (int i = 0; i < itemsGathered.Count; i++)
            {
                if (itemsGathered[i] == false) //we don't have enough of the materials we need /or doesn't have the item
                {
                    completedQuest = false;
                    break;
                }
                else //we have all of them
                {
                    // With a single item, index 0 is also the last, so completedQuest turns true
                    // as soon as Lumber passes. A later update where the count falls short sets it
                    // back to false.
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

            // Uses +=, so the synopsis grows each time RewardPlayer runs. The two leading line
            // breaks separate this paragraph from the earlier text.
            Game1.g.ChapterThree.Synopsis += "\n\nIt was outside the imposing fortress that you encountered an angry mob (known to scholars as Republicans) who was upset over the scientist inside not providing any monsters recently for them to form an angry mob over. As someone who understands first-hand that struggles like these tend to affect small towns, you adopted their cause and helped them break down the door to the castle.";

            // Records in ChapterBooleans that the reward has been given, for other chapter code to
            // read.
            Game1.g.ChapterThree.ChapterBooleans["finishedLumberQuest"] = true;

            //do additional reward logic here if needed.
        }
    }
}
