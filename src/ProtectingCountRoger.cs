/*
 * Runs Count Roger's kill quest for 30 Frankenbats, tracked as a single entry in the parallel
 * enemyNames, enemiesToKill and enemiesKilledForQuest lists. UpdateQuest completes the quest once
 * the kill count reaches the goal. RewardPlayer sends the completion notice, runs the base reward,
 * sets protectedCountRogerFrankenstein and replaces Count Roger's dialogue with a single line.
 */
namespace CynoNix
{
    public class ProtectingCountRoger : Quest
    {
        public ProtectingCountRoger(bool story)
            : base(story)
        {
            this.questDialogue.Add("BACK! BACK, YOU VILE WINGED HELL BIRDS-- Oh! It's you. Of course.");
            this.questDialogue.Add("This castle, servant, it holds the most bats I have ever seen in my eternal life!");
            this.questDialogue.Add("What kind of castle has bats?!");
            this.questDialogue.Add("I was searching the closets for clean, ghoulish towels when I heard the demon spawn flap murderously overhead in my periphery. I dropped everything and ran in a blind horror through the dark, labyrinthine halls of this fortress of the damned!");
            this.questDialogue.Add("They did not see me crawl into this secluded hole, fortunately, but until the beasts are slain I am trapped, servant.");
            this.questDialogue.Add("Bluh! Count Roger will not go down so easily! Slave! Begone from here and fulfill your duty to your master!");
            this.questDialogue.Add("Kill the beasts! Kill!");
            this.questDialogue.Add("I sense that grave danger still flaps outside!");

            this.completedDialogue.Add("...Are they gone?");
            this.completedDialogue.Add("*Ahem* Ah-AH! Of course they are gone! Count Roger will never take a knee to his foes! Ah-ah-ah-ah!");
            this.completedDialogue.Add("Adequate work, servant! But your master is not safe yet. The search continues ever onward for a safe, bat-free home for...");
            this.completedDialogue.Add("Count! Roger! AHAHAHAHAhahahahahahaha!");

            this.rewardObjects.Add(new CountRogersPants());
            this.rewardObjects.Add(new Karma(7));
            this.rewardObjects.Add(new Experience(26500));

            // Index 0 of all three lists describes the one goal, and the kill count starts at 0.
            this.enemiesToKill.Add(30);
            this.enemiesKilledForQuest.Add(0);
            this.enemyNames.Add("Frankenbat");

            this.questName = "Protecting Count Roger";
            this.npcName = "Count Roger";
            this.taskForQuestsPage = "Exterminate 30 Frankenbats that are out to get Count Roger.";
            this.descriptionForJournal = "Count Roger decided to take refuge in an ancient, massive, dark, spooky castle in the hopes of escaping bats. Surprisingly, he was not safe even here. As his eternal slave, it was your duty to protect him.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // The check uses >=, so a count past the goal, such as 31 of 30, still completes.
            // Nothing here sets the quest back to incomplete.
            if (this.enemiesKilledForQuest[0] >= this.enemiesToKill[0])
            {
                CompletedQuest = true;
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            Game1.g.ChapterThree.ChapterBooleans["protectedCountRogerFrankenstein"] = true;
            // The dialogue is cleared first, so the new line replaces the old dialogue rather than
            // being added after it.
            Game1.g.SideQuestManager.nPCs["Count Roger"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Count Roger"].Dialogue.Add("Those pathetic conspirators! I must flee this castle at once!");
        }
    }
}
