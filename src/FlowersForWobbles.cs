/*
 * Runs a side quest driven by chapter flags rather than item counts. UpdateQuest marks the quest
 * as accepted and hands the player a Dead Weasel story item, and completion follows the
 * buriedWobbles flag, which nothing in this class sets. Each update reads and writes
 * Game1.g.ChapterFour.ChapterBooleans by string key. RewardPlayer queues the notice, applies the
 * base reward, sets finishedWobblesQuest and replaces the gardener's dialogue.
 */
using System.Linq;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class FlowersForWobbles : Quest
    {
        public FlowersForWobbles(bool story)
            : base(story)
        {
            #region Quest Dialogue
            this.questDialogue.Add("... ...");
            this.questDialogue.Add("*sob!* Oh! Young man, won't you please stay a minute and hear this poor old woman's tale?");
            this.questDialogue.Add("It all began one bright sunny morning in the dew dabbled gardens of the Far Side. I was quietly tending to the flowers when I spotted a rustling in the bushes...");
            this.questDialogue.Add("I leaned in for a closer look, and it was there I first laid eyes upon my dear Wobbles, my best friend, my light, my everything. From that moment on we were inseparable!");
            this.questDialogue.Add("Oh! *sob* Wobbles and I were tied at the hip, we were. With us, it was always \"That gardener and her Wobbles!\" or \"Wobbles and that wacky gardener!\" *sniffle*");
            this.questDialogue.Add("Never again! No-hohoho *sob* From this point on I shall only be \"That heartbroken, lonely, very sad gardener.\" *weep* I'll never be wacky again!");
            this.questDialogue.Add("All because my poor, virgin Wobbles was smushed and dragged to the fiery pits of Hell. Oh, how I hate that Hell! *sob* How many more weasels have to die before the administration does something about it?!");
            this.questDialogue.Add("Young man, please... would you bury these turtles? I accidentallly left them in the fridge too long. The Far Side should have some room still. Wobbles loved these turtles. She would have wanted them buried respectfully.");
            this.questDialogue.Add("Have my poor turtles been laid to rest yet?");

            #endregion Quest Dialogue

            this.completedDialogue.Add("At least Wobbles and all my poor turtles are at peace. Here *sniff* I want you to have this. Wobbles would have wanted it this way.");
            this.rewardObjects.Add(new WeaselFurHat());
            this.rewardObjects.Add(new Karma(6));
            this.rewardObjects.Add(new Experience(20000));

            // Matches the literal key RewardPlayer uses to look up this character in
            // SideQuestManager.nPCs.
            this.npcName = "The Gardener";

            // The key contains a newline for display, and UpdateQuest indexes the condition with
            // the identical string, newline included, so the two must change together.
            this.specialConditions.Add("Go to the Far Side and bury the \nturtles", false);

            this.questName = "Flowers for Wobbles";
            this.taskForQuestsPage = "Go to the Far Side and bury the bag of turtle.";
            this.descriptionForJournal = "You opened a strange cage and freed a cute weasel named Wobbles, who was promptly given the first and last high five it would ever receive from a titanic, smouldering hand that emerged unexpectedly from the depths of Hell. The gardener, who loved Wobbles more than anything in the world, was understandably upset by the weasel's fate. Without proper remains to bury, however, she asked you to instead bury a bag full of turtle parts near the flowers that Wobbles - and possibly those unlucky turtles - enjoyed so much.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // This is set on every update rather than once, so the flag stays true for as long as
            // the quest keeps updating.
            Game1.g.ChapterFour.ChapterBooleans["acceptedWobblesQuest"] = true;

            // Gives the Dead Weasel only while the player lacks one and the burial is not done. As
            // a result, repeated updates don't stack copies, and the item is not handed out again
            // after burial.
            if (!Game1.g.Player.StoryItems.ContainsKey("Dead Weasel") && !Game1.g.ChapterFour.ChapterBooleans["buriedWobbles"])
            {
                Game1.g.Player.AddStoryItem("Dead Weasel", "a Dead Weasel", 1);
            } //end if

            // Completion depends only on this flag. Once it is true, each update marks the quest
            // complete and ticks its single condition.
            if (Game1.g.ChapterFour.ChapterBooleans["buriedWobbles"] == true)
            {
                this.completedQuest = true;
                this.specialConditions["Go to the Far Side and bury the \nturtles"] = true;
            } //end if
        } //end method

        public override void RewardPlayer()
        {
            // Unlike ASecondChanceAtLove, the notification is queued before the base reward runs.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            Game1.g.ChapterFour.ChapterBooleans["finishedWobblesQuest"] = true;
            // Clears the gardener's lines before adding one, so the added line replaces her
            // earlier quest dialogue.
            Game1.g.SideQuestManager.nPCs["The Gardener"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["The Gardener"].Dialogue.Add("I wonder if there are any more weasels in the Far Side...");
        } //end method

    } //end class
} //end namespace
