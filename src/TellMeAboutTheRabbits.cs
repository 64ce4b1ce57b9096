/*
 * Runs Lennie's fetch quest, in which the player must carry the story item Punkin the Bunny. As
 * soon as that key is in StoryItems, UpdateQuest marks the single objective done and completes the
 * quest. RewardPlayer takes one bunny away, sets finishedLennyQuest and unlocks Lennie's bio.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class TellMeAboutTheRabbits : Quest
    {
        public TellMeAboutTheRabbits(bool story)
            : base(story)
        {
            this.questDialogue.Add("George is gonna be real mad at me, boy oh boy.");
            this.questDialogue.Add("I thought I saw a rabbit and I only meant to wander off a lil bit! But there weren't no rabbit and now I'm lost in a fictional German castle again.");
            this.questDialogue.Add("George is gonna be so mad. I wish there were a soft rabbit, though. Then I wouldn't be so scared 'bout George.");
            this.questDialogue.Add("If someone were to give me a rabbit right now, I'd be so happy! I'd even give them this Silver Key I found.");
            this.questDialogue.Add("All I wants a rabbit! A cute, soft rabbit.");

            this.CompletedDialogue.Add("You gots a rabbit! And you're lettin' me have it! Oh, thank you! I'm gonna take real good care of this rabbit, just like I tell George I can, you'll see! I love'm so much!");
            this.CompletedDialogue.Add("Here, have this shiny Silver Key.");

            this.rewardObjects.Add(new SilverKey());
            this.rewardObjects.Add(new Karma(6));

            this.specialConditions.Add("A Cute Bunny: 0/1", false);

            this.npcName = "Lennie";
            this.questName = "Tell Me About the Rabbits, Daryl";
            this.taskForQuestsPage = "Find a cute bunny for Lennie to play with";
            this.descriptionForJournal = "Lennie Smalls wandered off in pursuit of a rabbit and accidentally ended up in Frankenstein's castle. He seemed pretty beat up about the whole fiasco and said he'd give a shiny Silver Key he found to anyone with a soft rabbit to make himself feel better.";

            this.canQuitQuest = false;
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // npcName is set back to Lennie on every update, so any change made to it elsewhere
            // lasts only until the next call.
            npcName = "Lennie";
            // Only the presence of the key is checked, not its count. Completion is never cleared
            // here, even if the bunny later leaves StoryItems.
            if (Game1.g.Player.StoryItems.ContainsKey("Punkin the Bunny"))
            {
                this.specialConditions.Clear();
                this.specialConditions.Add("A Cute Bunny: 1/1", true);
                this.completedQuest = true;
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            // Exactly one bunny is removed, and only after the base reward has run.
            Game1.g.Player.RemoveStoryItem("Punkin the Bunny", 1);
            Game1.g.ChapterThree.ChapterBooleans["finishedLennyQuest"] = true;
            if (!Game1.g.Player.AllCharacterBios["Lennie"])
            {
                Game1.g.Player.UnlockCharacterBio("Lennie");
            }
        }
    }
}
