/*
 * Defines Drew's side quest, which asks for one pair of antlers. The constructor fills the
 * dialogue, reward, item and journal fields that the base Quest reads. UpdateQuest is polled to
 * decide whether every listed item is held in the required amount. RewardPlayer then pays out,
 * takes the antlers back and replaces Drew's standing dialogue. itemNames and itemsToGather are
 * parallel lists matched by index, so every Add to one needs a matching Add to the other.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    public class DrewsNewHeadgear : Quest
    {
        public DrewsNewHeadgear(bool story)
            : base(story)
        {
            questDialogue.Add(" I can tell that all of the glass eating is doing wonders for my popularity, but there's still something missing. Where are all the ladies?");
            questDialogue.Add("I thought being popular would mean I'd be swarmed with women, you know? Maybe I just need something more specific. I learned in a documentary that female deer are attracted to the buck with the largest antlers, for instance.");
            questDialogue.Add("是 的 ！ 这 就 是 我 需 要 的 ！ 如 果 我 能 拥 有 我 自 己 的 鹿 角 ， 我 就 会 {italics}非 常 {normal}酷 。 我 会 很 快 被 女 性 们 包 围 的 ！ ");
            questDialogue.Add("What are the chances you could find me a pair of those somewhere ? I'd be super thankful of course. Plus I'm so popular now that I can let everyone know how great you are.");
            questDialogue.Add("Gosh, if I had a pair of authentic deer antlers attached to my head I'd be the biggest catch around!");

            completedDialogue.Add("Oh man! You did it! Alright, let's give these suckers a test run.");
            completedDialogue.Add("And don't worry; I'll tell everyone you're the coolest guy in school. Well-- second coolest now!");

            rewardObjects.Add(new Karma(6));

            // This exact string is the key UpdateQuest looks up in the player's item dictionaries
            // and the name RewardPlayer removes.
            itemNames.Add("Sick-ass Antlers");
            itemsToGather.Add(1);

            npcName = "Drew";
            questName = "Drew's New Headgear";
            taskForQuestsPage = "Find some nice antlers for Drew.";

            descriptionForJournal = "Drew's new glass-eating hobby seems to have propelled him into the beginning phases of stardom, but there's still one thing missing: the ladies. By finding a pair of sweet antlers for your new friend you've given him a chance to experience all aspects of life as a superstar.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            List<bool> itemsObtained = new List<bool>();

            // An item counts only if a single source meets the target, because the EnemyDrops and
            // StoryItems counts are never added together. A target of 5 with 3 in drops and 2 in
            // story items records false.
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

            // The first missing item sets completedQuest to false and returns. completedQuest
            // becomes true only when the last index is reached with every entry true. If itemNames
            // is empty the loop never runs, and completedQuest keeps whatever value it had.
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

            // Takes back the one antler the quest asked for and sets the chapter flag. Clearing
            // Drew's dialogue before adding leaves the new line as his only one.
            Game1.g.Player.RemoveStoryItem("Sick-ass Antlers", 1);
            Game1.g.ChapterTwo.ChapterBooleans["drewAntlersQuestFinished"] = true;
            Game1.g.SideQuestManager.nPCs["Drew"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Drew"].Dialogue.Add("I'm gonna pick up all the does with these new bad boys!");
        }
    }
}
