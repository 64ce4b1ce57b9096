/*
 * Trenchcoat Employee's quest with two tracked steps, both read from shared game state. The
 * purchase step is marked once the player has the Matches & Gasoline item and Paul's locker combo
 * is in the notebook. The quest completes when the chapter flag for the locker-burning scene is
 * set. RewardPlayer raises the flag that closes the trenchcoat storyline and queues a completion
 * notification.
 */
namespace CynoNix
{
    public class FriendlyArson : Quest
    {

        public FriendlyArson(bool story) : base(story)
        {
            this.questDialogue.Add("A couple jerks have popped up recently - a couple jerks I think you know. They been tryin' to sell on our turf. It's gotten to be a real thorn in the boss' side.");
            this.questDialogue.Add("I like to go outta my to make him happy if I can, but getting my gloves dirty ain't my style, ya dig? So I'm runnin' a real sweet deal today on gasoline and matches. It's uh... A buy it and try it package.");
            this.questDialogue.Add("As in, you gotta try it where I tell you to try it. As in, you gotta set their locker on fire, if I'm not being clear.");
            this.questDialogue.Add("你 这 样 做 ， 我 可 以 在 今 天 的 交 易 表 中 加 一 个 {story}时 空 旅 行 标 志 {normal} 。 ");
            this.questDialogue.Add("Go on, buy the goods and do the deed. Then we can talk time travel.");


            // Both keys are written by exact string in UpdateQuest. No reward objects are added
            // here.
            this.specialConditions.Add("Buy the Gas, Matches, and Locker Combo", false);
            this.specialConditions.Add("Burn down the target locker", false);

            this.taskForQuestsPage = "Take out Trenchcoat Kid's competition.";
            this.questName = "Friendly Arson";
            this.npcName = "Trenchcoat Employee";
            this.descriptionForJournal = "In order to sell you the time travelling goods you wanted, an unsavory trenchcoat kid told you to first set fire to your beloved employer's locker. As much as it pained you to violate their trust like that, you knew you could set things right again just as soon as you got the time travel goods. Things went awry when Paul and Alan caught you in the act, demoting you and confiscating your matches and gasoline.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Set on the first update after the quest is active, and it stays set from then on;
            // the check only avoids rewriting it every frame.
            if (!Game1.g.ChapterFour.ChapterBooleans["spawnedFakePaulAndAlan"])
            {
                Game1.g.ChapterFour.ChapterBooleans["spawnedFakePaulAndAlan"] = true;
            }

            // Completion depends only on the scene flag and not on the purchase step. The locker
            // condition and completedQuest can therefore be true while the purchase line is still
            // false.
            if(Game1.g.ChapterFour.ChapterBooleans["playedBurnLockerScene"])
            {
                this.specialConditions["Burn down the target locker"] = true;
                this.completedQuest = true;
            }

            // The item and Paul's combo are both required; either one alone does not mark the
            // purchase. Nothing here sets it back to false.
            if(Game1.g.Player.StoryItems.ContainsKey("Matches & Gasoline") && Game1.g.Notebook.ComboPage.LockerCombos.ContainsKey("Paul"))
            {
                this.specialConditions["Buy the Gas, Matches, and Locker Combo"] = true;
            }
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            Game1.g.ChapterFour.ChapterBooleans["finishedTrenchcoatQuest"] = true;
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this) as Notification);
        }

    }
}
