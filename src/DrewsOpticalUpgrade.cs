/*
 * Runs Drew's gathering quest for 5 Slug Eyes, using the same inventory check as ASlimyBrew but
 * with a single item. UpdateQuest marks the quest complete when EnemyDrops or StoryItems alone
 * holds at least 5. RewardPlayer removes 5 through RemoveDrops, sets drewSlugQUestFinished and
 * gives Drew a single new dialogue line.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class DrewsOpticalUpgrade : Quest
    {
        public DrewsOpticalUpgrade(bool story)
            : base(story)
        {
            this.questDialogue.Add("Boy, I never realised being this sexy would come with such consequences.");
            this.questDialogue.Add("Winning the adoration of countless women sure is great, but since I put on these antlers, I've been fightin' off other males left and right!");
            this.questDialogue.Add("I've been lucky so far with my strong neck and all, but I'm gettin' pretty nervous that some bigger buck is gonna try catchin' me off guard one of these days.");
            this.questDialogue.Add("If only there was some way I can see my enemies comin' before they find me...");
            this.questDialogue.Add("Oh! I got it, I need tall eyes! Yeah, that's it! Like a slug! Then no one could sneak up on me. ");
            this.questDialogue.Add("Hey, you've been a real friend to me in the past, could ya get me some tall eyes? I'd hate to be gored.");
            this.questDialogue.Add("I bet findin' me some slug eyes would be a lot easier if you had some slug eyes of your own.");

            this.completedDialogue.Add("Wow, thanks! Oh these are great, I can see my house from here!");

            this.rewardObjects.Add(new Karma(8));

            this.npcName = "Drew";
            // Slug Eyes is also an ASlimyBrew ingredient. Both quests read the same player
            // inventory, so rewarding either one removes eyes that the other may be counting.
            this.itemNames.Add("Slug Eyes");
            this.itemsToGather.Add(5);

            this.questName = "Drew's Optical Upgrade";
            this.taskForQuestsPage = "Find Drew a handful of tall slug eyes so he can see his enemies coming from a distance.";
            this.descriptionForJournal = "Drew is beginning to learn that balancing life as a superstar /and/ an alpha male isn't as easy as it seems. Since you've been such a pal for him in the past, he knows he can count on you to bring him some new tall eye stalks to help him see his enemies coming from miles away.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            List<bool> allItems = new List<bool>();
            for (int i = 0; i < this.itemNames.Count; i++)
            {
                // Each source must reach the target on its own. For example, 3 in EnemyDrops and 4
                // in StoryItems leaves the item unmet even though there are 7 in all.
                if (Game1.g.Player.EnemyDrops.ContainsKey(itemNames[i]) && Game1.g.Player.EnemyDrops[itemNames[i]] >= this.itemsToGather[i] || Game1.g.Player.StoryItems.ContainsKey(itemNames[i]) && Game1.g.Player.StoryItems[itemNames[i]] >= this.itemsToGather[i])
                {
                    allItems.Add(true);
                }
                else
                {
                    allItems.Add(false);
                }
            }
            // With one item, index 0 is also the last index, so the loop sets completedQuest to
            // exactly the item's met flag.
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
            // This 5 must match the value in itemsToGather.
            Game1.g.Player.RemoveDrops("Slug Eyes", 5);
            Game1.g.ChapterThree.ChapterBooleans["drewSlugQUestFinished"] = true;
            Game1.g.SideQuestManager.nPCs["Drew"].ClearDialogue();
            // The dialogue is cleared before this Add, so the new line replaces Drew's earlier
            // dialogue rather than being added after it.
            Game1.g.SideQuestManager.nPCs["Drew"].Dialogue.Add("Now I can see up really high! No one will be sneaking up on me!");
        }
    }
}
