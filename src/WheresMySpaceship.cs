/*
 * Princess quest that completes once a Spaceship story item is in the player's inventory, and
 * removes that item when rewarding.
 */
namespace CynoNix
{
    public class WheresMySpaceship : Quest
    {
        public WheresMySpaceship(bool story) : base(story)
        {
            this.questDialogue.Add("But what we really need to do is stop wasting all this time. Why haven't you found a spaceship for me yet, Daryl?!");
            this.questDialogue.Add("Haven't you heard a single word I said? We need a spaceship, dummy!");
            this.questDialogue.Add("Spaceship, Daryl! One that can go into space!");

            this.completedDialogue.Add("hurr");

            // itemNames and ItemsToGather are parallel lists: index 0 pairs Spaceship with a count
            // of 1.
            this.itemNames.Add("Spaceship");
            this.ItemsToGather.Add(1);

            this.rewardObjects.Add(new Experience(30000));

            this.taskForQuestsPage = "Find a spaceship for The Princess.";
            this.questName = "Where's My Spaceship?";
            this.npcName = "The Princess";
            this.descriptionForJournal = "The Princess was so pleased with your work delivering the time travel goods that she asked you to bring her a spaceship next.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Only the story item lookup decides completion; the gather list is not checked here.
            if (Game1.g.Player.StoryItems.ContainsKey("Spaceship"))
                this.completedQuest = true;
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            Game1.g.Player.RemoveStoryItem("Spaceship", 1);
        }
    }
}
