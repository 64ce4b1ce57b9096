/*
 * Defines a side quest whose dialogue, rewards, required item and conditions are all set up in the
 * constructor and held by the base Quest. Progress checks read the player's item dictionaries
 * through Game1.g.Player. CollectedFlowers reports whether the first required item has reached its
 * target count, but it looks only in the enemy-drop store. On reward, the base class handles the
 * listed reward objects first, then the 15 flowers are taken and a completion notice is queued.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class ASecondChanceAtLove : Quest
    {
        public ASecondChanceAtLove(bool story)
            : base(story)
        {
            #region Quest Dialogue
            this.questDialogue.Add("Despair! Woe is my heart, for it is shattered into a million pieces! I cannot work like this!");
            this.questDialogue.Add("I squandered the love that God granted me like a fool. I invested so much time searching for the perfect three dimensional form within my marble slabs that I neglected to see the the perfect form of love that sat in plain sight!");
            this.questDialogue.Add("I deserved to be abandoned! I did! But I've changed my ways, I truly have! Surely there remains some way to rekindle the lost spark in my life? Though I am now stuck on Science Classroom duty, I will soon be free to find my lover once more.");
            this.questDialogue.Add("噢 ！ 花 ！ 这 是 个 不 错 的 开 始 。 我 的 达 令 {italics}爱 极 了 {normal}花 。 ");
            this.questDialogue.Add("If you could, out of the kindness of your heart, please deliver a bouquet of flowers to my one-and-only, I would be forever in your debt. He is still posted at the small French conqueror's camp, the last I knew.");
            this.questDialogue.Add("If you believe in love at all, you will deliver those flowers for me.");

            #endregion Quest Dialogue

            this.completedDialogue.Add("Ah yes!");
            this.rewardObjects.Add(new Powergurt());
            this.rewardObjects.Add(new Experience(45000));
            this.rewardObjects.Add(new Money(275));

            this.npcName = "Portal Repair Specialist";
            this.npcDisplayName = "Heartbroken Portal Specialist";

            // itemNames and itemsToGather are parallel lists, so index 0 pairs the Super Flower
            // with a target count of 15, and any later item must be added to both lists in the
            // same order.
            this.itemNames.Add("Super Flower");
            this.itemsToGather.Add(15);

            this.specialConditions.Add("", false);
            // Each condition is keyed by its text and starts unmet.
            this.specialConditions.Add("Deliver flowers to the French lover", false);

            this.questName = "A Second Chance at Love";
            this.taskForQuestsPage = "Gather and deliver flowers to the Portal Specialist's French Lover.";
            this.descriptionForJournal = "Another poor, scorned lover spun you his tale of misery and woe brought upon by his own neglect. Vowing to change his ways, out loud and in front of you for some reason, he begged for you to help mend things with his ex by delivering some flowers.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            List<bool> itemsCollected = new List<bool>();
            // Walks the parallel lists by index. An item counts as gathered when either the
            // enemy-drop count or the story-item count reaches its target, for example 15 Super
            // Flowers held in either store.
            for (int i = 0; i < this.itemNames.Count; i++) {
                if ((Game1.g.Player.EnemyDrops.ContainsKey(this.itemNames[i]) && Game1.g.Player.EnemyDrops[this.itemNames[i]] >= this.itemsToGather[i]) || (Game1.g.Player.StoryItems.ContainsKey(this.itemNames[i]) && Game1.g.Player.StoryItems[this.itemNames[i]] >= this.itemsToGather[i]))
                    itemsCollected.Add(true);
                else
                    itemsCollected.Add(false);
            } //end for

        } //end method

        /// <summary>
        /// Unlike the loop in UpdateQuest, this checks only EnemyDrops and only index 0, so flowers
        /// held as story items do not count here.
        /// </summary>
        public bool CollectedFlowers() {
            return  (Game1.g.Player.EnemyDrops.ContainsKey(this.itemNames[0]) && Game1.g.Player.EnemyDrops[this.itemNames[0]] >= this.itemsToGather[0]);

        } //end method

        public override void RewardPlayer()
        {
            base.RewardPlayer();
            // The name and count repeat itemNames[0] and itemsToGather[0] literally, so changing
            // the requirement means changing both places.
            Game1.g.Player.RemoveDrops("Super Flower", 15);
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
        } //end method

    } //end class
} //end namespace
