/*
 * Ebenezer Scrooge's side quest: his mansion is freezing and his fireplace is cold. The fireplace
 * only takes lumber while this quest is under way; the quest is done once a fireplace has been lit
 * (a finished ScroogeFirePlace on any map).
 */
namespace CynoNix
{
    public class PoolesBoy : Quest
    {
        public PoolesBoy(bool story)
            : base(story)
        {
            questDialogue.Add("You there, boy! Yes, you! Do you know the fireplace in my mansion? It has been cold for a week. A WEEK!");
            questDialogue.Add("Fetch me some lumber and light it, and be quick about it. Not a penny more than it's worth, mind you.");
            questDialogue.Add("What are you standing about for? My fireplace is still cold!");

            completedDialogue.Add("Warm at last! Here, take this. And don't go spending it all in one place.");

            rewardObjects.Add(new Money(50f));
            rewardObjects.Add(new Experience(21000));
            rewardObjects.Add(new Karma(4));

            itemNames.Add("Lumber");
            itemsToGather.Add(1);
            specialConditions.Add("Light Scrooge's fireplace", false);

            npcName = "Ebenezer Scrooge";
            questName = "Poole's Boy";
            taskForQuestsPage = "Bring lumber to Scrooge's fireplace and light it.";
            descriptionForJournal = "Ebenezer Scrooge mistook you for an errand boy and ordered you to light the fireplace in his mansion.";
        }

        public override void UpdateQuest()
        {
            foreach (MapClass map in Game1.mapManager.maps.Values)
            {
                foreach (InteractiveObject o in map.InteractiveObjects.Values)
                {
                    if (o is ScroogeFirePlace && o.finished)
                        specialConditions["Light Scrooge's fireplace"] = true;
                }
            }
            base.UpdateQuest();
            // The lumber is burned in the fireplace, so once it is lit the item goal no longer counts.
            if (specialConditions["Light Scrooge's fireplace"])
                completedQuest = true;
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
