/*
 * Janitor quest for the Literature machine. Its first update gives the player one Extreme Heat
 * Protector, and it can also replace its objectives with the History machine steps. Both one-time
 * actions are guarded by chapter four flags, so each happens once even though UpdateQuest runs
 * repeatedly.
 */
namespace CynoNix
{
    public class IntoHell : Quest
    {
        public IntoHell(bool story) : base(story)
        {
            this.questDialogue.Add("Hoo boy... Alright. Daryl, I hate to do this to ya, but I think that outfit there is the best bet we got for you checkin' out that inferno place. Worst case scenario, it don't work, I guess. I assume you'll be able to tell if it's workin' before ya catch fire or somethin'.");
            this.questDialogue.Add("如 果 那 个 拿 破 仑 说 的 没 错 ， 那 么 那 个 洞 就 是 但 丁 的 地 狱 了 ， 另 一 边 连 通 的 就 一 定 是 {map}文 学 室 {normal}了 。 ");
            this.questDialogue.Add("It's the last one, kid. Then we're free! Well, I guess we should probably take care of Kent and Eli first, but at least their Axis Machines will be all smashed up nice and good. That's gotta count for something.");
            this.questDialogue.Add("You gotta get down in that burnin' book hole and find that Literature machine, Daryl.");

            this.specialConditions.Add("Descend through Dante's Inferno", false);
            this.specialConditions.Add("Destroy the Literature Axis Machine", false);

            this.taskForQuestsPage = "Destroy the Literature Axis Machine.";
            this.questName = "Into Hell";
            this.npcName = "The Janitor";
            this.descriptionForJournal = "As it turned out, the Literature machine was under your nose all along! As long as you were standing around the giant smouldering hole occupying Napoleon's camp, that is. Or at least, you were pretty sure that's where it was. You didn't have the proper fire-proof spelunking attire to find out for yourself, so you decided to visit The Princess instead. As luck would have it, she had an oven mitt you could borrow - precisely the fire-proof spelunking attire you needed!";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // The flag is set right after the item is added, so later updates never add a second
            // protector.
            if(!Game1.g.ChapterFour.ChapterBooleans["givenHeatProtector"])
            {
                Game1.g.Player.AddStoryItem("Extreme Heat Protector", "a heat protector", 1);
                Game1.g.ChapterFour.ChapterBooleans["givenHeatProtector"] = true;
            }

            // This is the same step under the same flag as in TargetHistory. Because
            // updatedJanitorQuest is shared, only the first of the two quests to reach it after
            // foundMachineMissing rewrites its objectives and queues the notification.
            if (Game1.g.ChapterFour.ChapterBooleans["foundMachineMissing"] && Chapter.effectsManager.IsInGameDialogueEmpty() && !Game1.g.ChapterFour.ChapterBooleans["updatedJanitorQuest"])
            {
                this.specialConditions.Clear();
                this.specialConditions.Add("Visit Napoleon for information", false);
                this.specialConditions.Add("Find the History Axis Machine", false);

                Game1.g.ChapterFour.ChapterBooleans["updatedJanitorQuest"] = true;
                Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(true, this.questName) as Notification);
            }
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

        }
    }
}
