/*
 * Runs the witch's gathering quest with three parallel item goals: 25 Frog Legs, 15 Slug Eyes and
 * 25 Various Pills. UpdateQuest builds a met or unmet flag for each item from the player's
 * inventories and then sets completion from those flags. RewardPlayer removes the gathered amounts
 * through RemoveDrops after the base reward.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class ASlimyBrew : Quest
    {
        public ASlimyBrew(bool story)
            : base(story)
        {
            this.questDialogue.Add("Huggily wuggily, spit and spew! What I require is a slimy brew!");
            this.questDialogue.Add("Nyeah! A man child! I HATE man children. Vile crosses between nasty children and stubborn pig men! Nyeah! ");
            this.questDialogue.Add("How lucky for you that I am a powerful, beautiful witch! I know a spell that can cure you of your monstrosity!");
            this.questDialogue.Add("All you have to do in return is bring me slug eyes, frog thighs, and little round guys!");
            this.questDialogue.Add("Pills that is! Nyeah! Bring what I yearn and my prize you shall earn!");
            this.questDialogue.Add("Where are my ingredients, man child?! Nyeah!");

            this.completedDialogue.Add("Nyeah-heh-heh-heh! You stupid fool! I'm not a magical witch! You shall remain a sweaty man child for all eternity nyeah-heh-heh!");

            this.rewardObjects.Add(new Textbook(false));
            this.rewardObjects.Add(new Experience(20750));
            this.rewardObjects.Add(new Karma(5));

            this.npcName = "Wicked Witch";
            // itemNames and itemsToGather are parallel lists: the same index pairs an item name
            // with its target count.
            this.itemNames.Add("Frog Legs");
            this.itemsToGather.Add(25);
            this.itemNames.Add("Slug Eyes");
            this.itemsToGather.Add(15);
            this.itemNames.Add("Various Pills");
            this.itemsToGather.Add(25);

            this.questName = "A Slimy Brew";
            this.taskForQuestsPage = "Gather ingredients for a magical Witch potion.";
            this.descriptionForJournal = "You stumbled across a witch loitering in Dr. Frankenstein's castle. She promised to cure you of your you-ness if you brought her some traditional witch ingredients and pills.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            List<bool> allItems = new List<bool>();
            for (int i = 0; i < this.itemNames.Count; i++)
            {
                // An item counts as met when either EnemyDrops or StoryItems on its own holds at
                // least the target; the two are not added together. For example, 20 Frog Legs in
                // drops plus 10 in story items makes 30 in all, but neither reaches 25, so the
                // item is unmet.
                if (Game1.g.Player.EnemyDrops.ContainsKey(itemNames[i]) && Game1.g.Player.EnemyDrops[itemNames[i]] >= this.itemsToGather[i] || Game1.g.Player.StoryItems.ContainsKey(itemNames[i]) && Game1.g.Player.StoryItems[itemNames[i]] >= this.itemsToGather[i])
                {
                    allItems.Add(true);
                }
                else
                {
                    allItems.Add(false);
                }
            }
            // Any unmet item sets completedQuest to false and stops the loop. It becomes true only
            // on reaching the last index with every item met. With no items the loop does nothing
            // and completedQuest keeps its value.
            for (int i = 0; i < allItems.Count; i++)
            {
                if (!allItems[i])
                {
                    this.completedQuest = false;
                    break;
                }
                else if (i == allItems.Count - 1)
                {
                    this.completedQuest = true;
                }
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            // These amounts repeat itemsToGather and must be kept equal to it.
            Game1.g.Player.RemoveDrops("Frog Legs", 25);
            Game1.g.Player.RemoveDrops("Slug Eyes", 15);
            Game1.g.Player.RemoveDrops("Various Pills", 25);
            if (!Game1.g.Player.AllCharacterBios["Wicked Witch"])
            {
                Game1.g.Player.UnlockCharacterBio("Wicked Witch");
            }
        }
    }
}
