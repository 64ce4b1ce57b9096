/*
 * Base of every story and side quest. A subclass fills the lists in its constructor: the lines the
 * NPC speaks when offering it and after it is done, the rewards, and its goals (items to gather,
 * enemies to kill, named special conditions, money). UpdateQuest runs while the quest is in the
 * player's quest log and works out completedQuest from those goals; RewardPlayer pays each reward.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class Quest
    {
        protected string questName;
        protected string npcName;
        protected string npcDisplayName;
        protected string taskForQuestsPage;
        protected string descriptionForJournal;

        protected List<string> questDialogue = new List<string>();
        protected List<string> completedDialogue = new List<string>();

        /// <summary>
        /// Named steps shown in the quest helper; each is true once done.
        /// </summary>
        protected Dictionary<string, bool> specialConditions = new Dictionary<string, bool>();
        protected List<object> rewardObjects = new List<object>();

        // Parallel lists: the same index pairs an item with its target count.
        protected List<string> itemNames = new List<string>();
        protected List<int> itemsToGather = new List<int>();

        // Parallel lists: the same index pairs an enemy with its target and progress.
        protected List<string> enemyNames = new List<string>();
        protected List<int> enemiesToKill = new List<int>();
        protected List<int> enemiesKilledForQuest = new List<int>();

        public float moneyNeeded;
        protected bool completedQuest;
        protected bool canQuitQuest = true;
        protected bool storyQuest;
        protected bool givenRewards;
        public bool inQuestHelper;

        public Quest(bool story)
        {
            storyQuest = story;
        }

        public string QuestName { get { return questName; } }
        public string NpcDisplayName { get { return npcDisplayName ?? npcName; } }
        public string TaskForQuestsPage { get { return taskForQuestsPage; } }
        public string DescriptionForJournal { get { return descriptionForJournal; } }
        public Dictionary<string, bool> SpecialConditions { get { return specialConditions; } }
        public List<string> ItemName { get { return itemNames; } }
        public List<int> ItemsToGather { get { return itemsToGather; } }
        public List<string> EnemyNames { get { return enemyNames; } }
        public List<int> EnemiesToKill { get { return enemiesToKill; } }
        public List<int> EnemiesKilledForQuest { get { return enemiesKilledForQuest; } }
        public List<string> QuestDialogue { get { return questDialogue; } }
        public List<string> CompletedDialogue { get { return completedDialogue; } }
        public bool CompletedQuest { get { return completedQuest; } set { completedQuest = value; } }
        public bool StoryQuest { get { return storyQuest; } }
        public bool GivenRewards { get { return givenRewards; } set { givenRewards = value; } }

        /// <summary>
        /// Called while the quest is in the quest log. The quest is complete once every item goal
        /// is met (by enemy drops or by story items alone), every kill goal is reached, every
        /// special condition is true and the money is at hand; a quest with no goals is left as its
        /// subclass sets it.
        /// </summary>
        public virtual void UpdateQuest()
        {
            if (itemNames.Count == 0 && enemyNames.Count == 0 && specialConditions.Count == 0 && moneyNeeded <= 0)
                return;

            Player player = Game1.g.Player;
            bool done = true;
            for (int i = 0; i < itemNames.Count && i < itemsToGather.Count; i++)
            {
                bool met = (player.EnemyDrops.ContainsKey(itemNames[i]) && player.EnemyDrops[itemNames[i]] >= itemsToGather[i])
                    || (player.StoryItems.ContainsKey(itemNames[i]) && player.StoryItems[itemNames[i]] >= itemsToGather[i]);
                if (!met)
                    done = false;
            }
            for (int i = 0; i < enemiesToKill.Count && i < enemiesKilledForQuest.Count; i++)
            {
                if (enemiesKilledForQuest[i] < enemiesToKill[i])
                    done = false;
            }
            foreach (bool condition in specialConditions.Values)
            {
                if (!condition)
                    done = false;
            }
            if (moneyNeeded > 0 && player.Money < moneyNeeded)
                done = false;
            completedQuest = done;
        }

        /// <summary>
        /// Pays out every reward object to the player.
        /// </summary>
        public virtual void RewardPlayer()
        {
            foreach (object reward in rewardObjects)
                GiveReward(reward);
            givenRewards = true;
        }

        /// <summary>
        /// Credits one reward to the player: amounts of money, karma and experience, a skill,
        /// equipment, a collectible, a story item or loot. Map quest signs pay the same way.
        /// </summary>
        public static void GiveReward(object reward)
        {
            Player player = Game1.g.Player;
            if (reward is Money)
                player.Money += (reward as Money).Amount;
            if (reward is Karma)
                player.Karma += (reward as Karma).Amount;
            if (reward is Experience)
                player.Experience += (reward as Experience).Amount;

            if (reward is QuestSkillReward)
            {
                (reward as QuestSkillReward).GiveSkill(player);
            }
            else if (reward is Equipment)
            {
                if (reward is Hat)
                    player.AddEquipment(reward as Hat, true, true, 1, -1);
                if (reward is Accessory)
                    player.AddEquipment(reward as Accessory, true, true, 1, -1);
                if (reward is Weapon)
                    player.AddEquipment(reward as Weapon, true, true, 1, -1);
                if (reward is Outfit)
                    player.AddEquipment(reward as Outfit, true, true, 1, -1);
            }
            else if (reward is Collectible)
            {
                if (reward is Textbook)
                    player.Textbooks++;
                else if (reward is LockerCombo)
                    (reward as LockerCombo).PickUpCollectible(false);
                else if (reward is SilverKey)
                    player.SilverKeys++;
                else
                    (reward as Collectible).PickUpCollectible(false);
            }
            else if (reward is StoryItem)
            {
                player.AddStoryItemWithoutPopup((reward as StoryItem).Name, 1);
            }
            else if (reward is EnemyDrop)
            {
                player.AddLoot((reward as EnemyDrop).Name, 1);
            }
        }
    }
}
