/*
 * Defines the quest that unlocks the Asp boss fight. The constructor lists three item types and
 * their counts, plus a textbook, an Asp summoning token, experience and karma as rewards.
 * UpdateQuest is polled and marks the quest complete only when every item's count is met.
 * RewardPlayer then consumes the items and sets the Asp entry in the beta boss manager's flags,
 * which opens the fight that EliminateAsp tracks. Entries in itemNames and itemsToGather pair up
 * by index.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    class ReconstructionAsp : Quest
    {
        public ReconstructionAsp(bool story)
            : base(story)
        {
            questDialogue.Add("Hiiiiii cutieee. Are you here for the next Beta Boss adventure, or did you just miss me? More of the latter, I bet. Teehee~");
            questDialogue.Add("This adventure book magically appeared a lot earlier in the morning than the last one did. It even had a note attached to it! Let me see... Ahem- \"Today's Beta Boss Reconstruction adventure targets a deadly reptile that inhabits ancient depths in the History Classroom.\"");
            questDialogue.Add("Ooooh! This one sounds exciting! What else... \"The ingredients needed to reconstruct this creature are listed below. Author's Note: No more information will be made available for this adventure. I was rushed to create it due to being interrupted at work, making me late for other appointments. Good luck, Druids.\".");
            questDialogue.Add("This sounds really exciting! Alright handsome, here's what you're going to need in order to create the Summoning Talisman. I just know you're going to do a great job and impress me with those big muscles of yours! *wink*");
            questDialogue.Add("Did you find out what big nasty Beta Boss you're going to have to slay this time? Teehee");

            completedDialogue.Add("Oh there he is! My strong, muscled beefcake with a bunch of slimy reptile artifacts! *swoon*");
            completedDialogue.Add("You know what this means: a new Summoning Talisman! Yaaaay! Our Purveyor of Splendid Goods will keep this in stock for you from now on.");

            rewardObjects.Add(new Textbook(false));
            rewardObjects.Add(new SummoningToken(0, 0, SummoningToken.TokenType.Asp));
            rewardObjects.Add(new Experience(14550));
            rewardObjects.Add(new Karma(7));

            // The targets are 1, 5 and 15. RewardPlayer removes these same amounts, so changing a
            // count here means changing it there too.
            itemNames.Add("Steel Fangs");
            itemsToGather.Add(1);

            itemNames.Add("Stone Scale");
            itemsToGather.Add(5);

            itemNames.Add("Anubis Armor Shard");
            itemsToGather.Add(15);

            npcName = "Skill Sorceress";
            questName = "Reconstruction: History Reptile";
            taskForQuestsPage = "Collect the items needed to reconstruct the mysterious History Reptile.";

            descriptionForJournal = "The start of your second Beta Boss adventure was just as passionate as the first. Your one true love handed you a short list of ingredients to gather and, with a brief parting smooch, you were on your way to collect more magical Beta Boss artifacts.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            List<bool> itemsObtained = new List<bool>();

            // Each name is checked against EnemyDrops and StoryItems separately, and one source
            // alone must reach the target. 10 shards in drops plus 5 in story items does not meet
            // the 15 required.
            for (int i = 0; i < itemNames.Count; i++)
            {
                if ((Game1.g.Player.EnemyDrops.ContainsKey(itemNames[i]) && (Game1.g.Player.EnemyDrops[itemNames[i]] >= itemsToGather[i])) ||
                    (Game1.g.Player.StoryItems.ContainsKey(itemNames[i]) && (Game1.g.Player.StoryItems[itemNames[i]] >= itemsToGather[i])))
                {
                    itemsObtained.Add(true);
                }
                else
                {
                    itemsObtained.Add(false);
                }
            }

            // Stops at the first missing item with completedQuest false. The value becomes true
            // only when index 2, the last of the three, is reached with all entries true.
            for (int i = 0; i < itemsObtained.Count; i++)
            {
                if (itemsObtained[i] == false)
                {
                    completedQuest = false;
                    return;
                }
                if (i == itemsObtained.Count - 1)
                {
                    completedQuest = true;
                }
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));

            base.RewardPlayer();

            // Fangs and scales are taken from story items and the shards from enemy drops, each in
            // the count the quest required.
            Game1.g.Player.RemoveStoryItem("Steel Fangs", 1);
            Game1.g.Player.RemoveStoryItem("Stone Scale", 5);
            Game1.g.Player.RemoveDrops("Anubis Armor Shard", 15);
            // EliminateAsp later reads this same manager's Asp defeat tally.
            Game1.g.betaBossManager.betaBossBooleans["AspUnlocked"] = true;
        }
    }
}
