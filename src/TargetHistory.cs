/*
 * Janitor quest whose objective list is rewritten from chapter four flags as the hunt for the
 * History machine goes on. The first update triggers a one-time dialogue change. After that, each
 * update chooses one set of conditions. There is a one-shot switch to the Napoleon and History
 * steps once the machine is found missing and dialogue has finished. Otherwise one of three later
 * stages applies, keyed on Julius's scene, removedAllFlags and chariotDestroyed.
 */
using System.Linq;

namespace CynoNix
{
    public class TargetHistory : Quest
    {
        public TargetHistory(bool story) : base(story)
        {
            this.questDialogue.Add("请 随 意 在 这 附 近 休 息 。 我 猜 接 着 就 需 要 进 入 {map}历 史 室 {normal}了 。 ");
            this.questDialogue.Add("I bet once you get some rest in ya, you'll be able to take whatever that room can dish out no problem.");
            this.questDialogue.Add("There's only two to go, kid. I just wish we knew where that Literature one went...");
            this.questDialogue.Add("We gotta find that History machine, Daryl. No doubt another one of those Honor brats are guardin' it.");

            this.specialConditions.Add("Destroy the History Axis Machine", false);

            this.taskForQuestsPage = "Destroy the History Axis Machine.";
            this.questName = "Target: History";
            this.npcName = "The Janitor";
            this.descriptionForJournal = "Since the Literature machine was still missing in action, the Janitor suggested you try and find the History machine instead. You found it - albeit very far away from where it was supposed to be - and smashed it to pieces with the help of Time Knight and his giant spear.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // The flag guard makes UpdateDialogueForHistoryChange run exactly once, on the first
            // update.
            if (!Game1.g.ChapterFour.ChapterBooleans["receivedHistoryMachineQuest"])
            {
                Game1.g.SideQuestManager.UpdateDialogueForHistoryChange();
                Game1.g.ChapterFour.ChapterBooleans["receivedHistoryMachineQuest"] = true;
            }

            // Waits until no in-game dialogue is showing before it swaps the objectives and queues
            // the update notification. IntoHell runs the same step under the same
            // updatedJanitorQuest flag, so whichever quest gets there first does it once for both.
            if(Game1.g.ChapterFour.ChapterBooleans["foundMachineMissing"] && Chapter.effectsManager.IsInGameDialogueEmpty() && !Game1.g.ChapterFour.ChapterBooleans["updatedJanitorQuest"])
            {
                this.specialConditions.Clear();
                this.specialConditions.Add("Visit Napoleon for information", false);
                this.specialConditions.Add("Find the History Axis Machine", false);

                Game1.g.ChapterFour.ChapterBooleans["updatedJanitorQuest"] = true;
                Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(true, this.questName) as Notification);
            }

            else if(Game1.g.ChapterFour.ChapterBooleans["finishedJuliusQuestScenePlayed"] && !Game1.g.ChapterFour.ChapterBooleans["removedAllFlags"])
            {
                // The later stages are else branches of the one-shot step, so they are skipped on
                // the single update that runs it. Each stage clears and re-adds its conditions on
                // every update, so the list always matches the current flags.
                this.specialConditions.Clear();
                this.specialConditions.Add("Visit Napoleon for information", true);
                this.specialConditions.Add("Find Time Knight", false);
            }

            else if(Game1.g.ChapterFour.ChapterBooleans["removedAllFlags"] && !Game1.g.ChapterFour.ChapterBooleans["chariotDestroyed"])
            {
                // Once removedAllFlags is set, this stage takes over from the Julius stage,
                // because that branch requires the flag to be false.
                this.specialConditions.Clear();
                this.specialConditions.Add("Find Time Knight in Egypt", false);
            }

            else if(Game1.g.ChapterFour.ChapterBooleans["chariotDestroyed"])
            {
                // Once chariotDestroyed is set, this branch runs on every update whatever the
                // earlier flags are.
                this.specialConditions.Clear();
                this.specialConditions.Add("Defeat Time Knight", true);
                this.specialConditions.Add("Return to The Princess", false);
            }
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();
        }
    }
}
