/*
 * Defines two side quests that follow the same pattern. Each constructor fills the base Quest's
 * lists: dialogue, rewards, item names with matching target counts, and named special conditions.
 * On its first run, UpdateQuest sets an "accepted" flag in ChapterFour.ChapterBooleans and picks
 * up a combo collectible in North Hall. After that, each call checks item counts and a chapter
 * flag to decide completedQuest. RewardPlayer queues a notification, grants the base rewards,
 * replaces NPC dialogue and sets a "finished" flag.
 */
using CynoNix;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// Quest to gather Super Flowers. It is done once the chapter flag "placedFlowersInLocker" is
    /// set.
    /// </summary>
    public class TimsLockerWarming : Quest
    {
        public TimsLockerWarming(bool story) : base(story)
        {
        questDialogue.Add("Tim looks sad today. Probably because he got a new locker and no one's given him a present yet.");
        questDialogue.Add("Alright Junior Baby Intern, get Tim his flowers. Cure your friend of his sadness.");
        questDialogue.Add("Go get Tim his flowers. Cure your friend of his sadness.");        
        completedDialogue.Add("You did it? Nice. That'll lift Tim's spirits.");

        rewardObjects.Add(new QuestSkillReward("Toxic Behavior", false));
        rewardObjects.Add(new Experience(30000));
        rewardObjects.Add(new Karma(7));

        // itemNames and itemsToGather are parallel lists read by the same index, so this quest
        // needs 12 Super Flowers.
        itemNames.Add("Super Flower");

        itemsToGather.Add(12);

        npcName = "Alan";

        specialConditions.Add("", false);
        specialConditions.Add("Put the flowers in Tim's locker", false);

        questName = "Tim's Locker Warming";
        taskForQuestsPage = "Gather flowers and put them in Tim's new locker.";
        descriptionForJournal = "Paul and Alan's good friend Tim got a new locker! To welcome him into his new space, Paul and Alan asked you to deliver some flowers.";



        }

    public override void UpdateQuest()
    {
        base.UpdateQuest();

        // The accepted flag makes the combo pickup happen only once, because later calls find the
        // flag already true.
        if(Game1.g.ChapterFour.ChapterBooleans["acceptedTimQuest"] == false)
        {
            Game1.g.ChapterFour.ChapterBooleans["acceptedTimQuest"] = true;
            ((NorthHall)Game1.mapManager.maps["North Hall"]).timLockerCombo.PickUpCollectible(false);
        }

        // Holds one pass or fail result per entry in itemNames.
        List<bool> beatenQuestItems = new List<bool>();
        for (int i = 0; i < itemNames.Count; i++)
        {
            // An item passes if either EnemyDrops or StoryItems holds at least the target count.
            // For example, 12 or more flowers in either one passes. Once the flowers are placed,
            // the item passes even if the player no longer holds any.
            if ((Game1.g.Player.EnemyDrops.ContainsKey(itemNames[i]) && Game1.g.Player.EnemyDrops[itemNames[i]] >= itemsToGather[i]) || (Game1.g.Player.StoryItems.ContainsKey(itemNames[i]) && Game1.g.Player.StoryItems[itemNames[i]] >= itemsToGather[i]) || Game1.g.ChapterFour.ChapterBooleans["placedFlowersInLocker"] == true)
            {
                beatenQuestItems.Add(true);
            }
            else
            {
                    beatenQuestItems.Add(false);
            }
        }
        // The first failing item sets completedQuest to false. completedQuest becomes true only
        // when the last item passes and the flag is set. If every item passes but the flag is
        // false, completedQuest keeps its previous value.
        for (int i = 0; i < beatenQuestItems.Count; i++)
        {
            if (beatenQuestItems[i] == false)
            {                
                completedQuest = false;
                break;
            }
            else
            {
                if (i == beatenQuestItems.Count - 1)
                {
                    if (Game1.g.ChapterFour.ChapterBooleans["placedFlowersInLocker"] == true)
                    {
                        completedQuest = true;
                    }
                }
            }
        }

        // This entry is only ever set to true here, never back to false.
        if(Game1.g.ChapterFour.ChapterBooleans["placedFlowersInLocker"] == true)
            {
                specialConditions["Put the flowers in Tim's locker"] = true;
            }
    }

    /// <summary>
    /// The completion notification is queued before base.RewardPlayer runs.
    /// </summary>
    public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
                    
            base.RewardPlayer();
            // ClearDialogue runs first, so Alan's only line is the new one.
            Game1.g.SideQuestManager.nPCs["Alan"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Alan"].Dialogue.Add("Tim's such a tool.");
            // Records that this quest is finished.
            Game1.g.ChapterFour.ChapterBooleans["finishedTimQuest"] = true;
        }
    }

    /// <summary>
    /// Quest to collect Jet Fuel. It is done once the chapter flag "burnedBaltosLocker" is set.
    /// </summary>
    public class WhenAllElseFails : Quest
    {
        public WhenAllElseFails(bool story) : base(story)
    {

            questDialogue.Add("Take the remainder of these matches. It's time they did what they were always meant to do. We're all out of gasoline, so you'll need to find your own.");
            questDialogue.Add("Report back when you've destroyed The Trenchcoat Kid's locker.");
            questDialogue.Add("There's nothing left to do now, Dylan. Except burn down The Trenchcoat Kid's locker.");
            completedDialogue.Add("You're in over your eyeballs now, Junior Baby Intern. There's no going back to the way things were before.");

            rewardObjects.Add(new QuestSkillReward("Penetrating Gaze", false));
            rewardObjects.Add(new Experience(35000));
            rewardObjects.Add(new Karma(8));

            // This name pairs with the target of 5 at the same index in itemsToGather.
            itemNames.Add("Jet Fuel");

            itemsToGather.Add(5);

            npcName = "Alan";

            specialConditions.Add("", false);
            specialConditions.Add("Set fire to the Trenchcoat Kid's Locker", false);

            questName = "When all else fails...";
            taskForQuestsPage = "Set fire to the Trenchcoat Kid's Locker";
            descriptionForJournal = "It turned out that Balto did not quit the Emporium, but was simply away at an appointment with his dentist. Unfortunately this news did not arrive to Paul and Alan before they gave away a sizeable sum of money, products, and company info to a Trenchcoat Kid they thought was Balto. In a panic, they ordered you to set fire to /The/ Trenchcoat Kid's locker.";



        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // The same one-time acceptance step, using its own flag and the trenchcoatCombo
            // collectible.
            if (Game1.g.ChapterFour.ChapterBooleans["acceptedBurnLockerQuest"] == false)
            {
                Game1.g.ChapterFour.ChapterBooleans["acceptedBurnLockerQuest"] = true;
                ((NorthHall)Game1.mapManager.maps["North Hall"]).trenchcoatCombo.PickUpCollectible(false);
            }

            List<bool> beatenQuestItems = new List<bool>();
            for (int i = 0; i < itemNames.Count; i++)
            {
                // An item passes with 5 or more Jet Fuel in EnemyDrops or StoryItems. It also
                // passes once the locker is burned, whatever the player holds.
                if ((Game1.g.Player.EnemyDrops.ContainsKey(itemNames[i]) && Game1.g.Player.EnemyDrops[itemNames[i]] >= itemsToGather[i]) || (Game1.g.Player.StoryItems.ContainsKey(itemNames[i]) && Game1.g.Player.StoryItems[itemNames[i]] >= itemsToGather[i]) || Game1.g.ChapterFour.ChapterBooleans["burnedBaltosLocker"] == true)
                {
                    beatenQuestItems.Add(true);
                }
                else
                {
                    beatenQuestItems.Add(false);
                }
            }
            // Completion needs every item to pass and "burnedBaltosLocker" to be true. A failing
            // item forces completedQuest to false.
            for (int i = 0; i < beatenQuestItems.Count; i++)
            {
                if (beatenQuestItems[i] == false)
                {
                    completedQuest = false;
                    break;
                }
                else
                {
                    if (i == beatenQuestItems.Count - 1)
                    {
                        if (Game1.g.ChapterFour.ChapterBooleans["burnedBaltosLocker"] == true)
                        {
                            completedQuest = true;
                        }
                    }
                }
            }

            // Ticks the journal condition once the locker is burned.
            if (Game1.g.ChapterFour.ChapterBooleans["burnedBaltosLocker"] == true)
            {
                specialConditions["Set fire to the Trenchcoat Kid's Locker"] = true;
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));

            base.RewardPlayer();
            // Both Alan and Paul have their dialogue cleared and replaced with a single new line.
            Game1.g.SideQuestManager.nPCs["Alan"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Alan"].Dialogue.Add("Honestly, the signing bonus wasn't that big anyway. As if we'd give Balto more than 2% of our current stock.");
            Game1.g.SideQuestManager.nPCs["Paul"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Paul"].Dialogue.Add("I'm sure the company will bounce back from this eventually. I hope you're prepared to disappear at a moment's notice.");
            // Records that this quest is finished.
            Game1.g.ChapterFour.ChapterBooleans["finishedBurnLockerQuest"] = true;
        }
    }
}
