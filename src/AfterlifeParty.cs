/*
 * Caesar's quest that completes once an Inferno Beer story item is held, and takes one beer away
 * as part of the reward.
 */
using System.Linq;

namespace CynoNix
{
    public class AfterlifeParty : Quest
    {
        public AfterlifeParty(bool story) : base(story)
        {
            this.questDialogue.Add("Ah! What a lovely surprise! Daryl, my friend, come, join the celebration! How wonderful to party among the living, once again.");
            this.questDialogue.Add("Say, won't you fetch me a fresh brew from over there while you're making yourself comfortable? I'm gonna have another \"dead soldier\" here soon.");
            this.questDialogue.Add("Heehee! Isn't that delightful slang? It means \"empty bottle!\" I just might try making some new slang of my own...");
            this.questDialogue.Add("A beer, Daryl. Please, I'm almost empty!");

            this.completedDialogue.Add("gj");

            // Parallel lists: Inferno Beer is paired with a count of 1.
            this.itemNames.Add("Inferno Beer");
            this.ItemsToGather.Add(1);

            this.rewardObjects.Add(new Experience(30000));

            this.taskForQuestsPage = "Grab some cold ones for Caesar and the crew.";
            this.questName = "Party in the Afterlife";
            this.npcName = "Julius Caesar";
            this.descriptionForJournal = "To your delight, Hell turned out to be less of an agonizing pit of eternal despair, and more of an agonizing pit of eternal despair full of friends. You were warmly greeted by your old friend Caesar, who asked you to bring him a fresh brewski and to make yourself comfortable and enjoy the party.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Completion reads the story item dictionary directly and ignores the gather count
            // above. Nothing here ever clears completedQuest.
            if (Game1.g.Player.StoryItems.ContainsKey("Inferno Beer"))
                this.completedQuest = true;
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            // Runs after the base reward and removes a single beer.
            Game1.g.Player.RemoveStoryItem("Inferno Beer", 1);
        }
    }
}
