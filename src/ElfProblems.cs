/*
 * Runs a gathering quest. The constructor fills the inherited dialogue, reward, item-name and
 * item-count lists, and UpdateQuest and RewardPlayer read those lists by matching index.
 * UpdateQuest compares the player's drop and story-item counts against each target and sets
 * completedQuest. RewardPlayer queues a completion notification, runs the base reward and then
 * takes the gathered items back.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class ElfProblems: Quest
    {
        #region Constructor
        public ElfProblems(bool story): base(story)
        {
            
            questDialogue.Add("Did you see all of those ghosts? Wowzers! This place is a Grade-A spookhouse, man!");
            questDialogue.Add("I wouldn't even be here, but after Santa went missing on Christmas all of us elves decided to mount an investigation and rescue team. We aren't so good at sneaking around though and we were caught pretty fast.");
            questDialogue.Add("The owner of this place really hates elves, turns out.");
            questDialogue.Add("Although... I'm not sure why my spirit still lingers here. There must be something I have to do still.");
            questDialogue.Add("... Oh! I know! It must be because I was so far behind on my present production the year before Santa went missing. I'm an aspiring game designer on the side and I was working on my new game, \"Pugs & Ladders\"! It's like that other children's board game, but with pugs!");
            questDialogue.Add("Anyway, maybe if I were to complete my gift backlog I could move on from this Earthy realm! Ha!");
            questDialogue.Add("Let's see... where was I? 25 presents behind, I think? ...");

            completedDialogue.Add("Yipee presents");

            rewardObjects.Add(new Experience(3500));
            rewardObjects.Add(new Karma(4));
            
            npcName = "Omar the Elf";
            // itemNames and itemsToGather are parallel lists: index 0 pairs "Haunted Present" with
            // a target of 25, and both UpdateQuest and RewardPlayer depend on that pairing.
            itemNames.Add("Haunted Present");
            itemsToGather.Add(25);
            questName = "Elf Problems";
            taskForQuestsPage = "Gather 25 presents for Omar the Elf.";
            descriptionForJournal =
                "Omar the Elf was a happy-go-lucky servant of Santa Claus and aspiring game designer until his implied murder at the " +
                "hands of Ebenezer Scrooge. Now he's a happy-go-lucky ghost who simply doesn't understand why his spirit hasn't " +
                "moved on. If helping him catch up on his toy production doesn't help him pass, what will?";
            
        }
        #endregion

        #region UpdateQuest


        public override void UpdateQuest()
        {
            base.UpdateQuest();
            List<bool> temp = new List<bool>();
            // An item counts as gathered when either EnemyDrops or StoryItems alone holds at least
            // the target. The two counts are not added together, so 20 drops plus 10 story items
            // against a target of 25 still gives false.
            for (int i = 0; i < itemNames.Count; i++)
                if ((Game1.g.Player.EnemyDrops.ContainsKey(itemNames[i]) && Game1.g.Player.EnemyDrops[itemNames[i]] >= itemsToGather[i]) || 
                    (Game1.g.Player.StoryItems.ContainsKey(itemNames[i]) && Game1.g.Player.StoryItems[itemNames[i]] >= itemsToGather[i]))
                    temp.Add(true);
                else
                    temp.Add(false);

            // Any false entry sets completedQuest to false and stops the loop. The flag becomes
            // true only on reaching the last entry after every earlier one was true, and if there
            // are no items it is left unchanged.
            for (int i = 0; i < temp.Count; i++)
                if (temp[i] == false)
                {
                    completedQuest = false;
                    break;
                }
                else if (i == temp.Count - 1)
                    completedQuest = true;
        }

        #endregion

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            // Only the first item is taken back, removing itemsToGather[0] (25) Haunted Presents
            // after base.RewardPlayer has run.
            Game1.g.Player.RemoveDrops(itemNames[0], itemsToGather[0]);

        }



    }


}
