/*
 * Defines a story quest that counts ghosts freed toward a goal of fifty and shows the count as its
 * only special condition. Each UpdateQuest rebuilds the condition text from the first kill
 * counter, marks the quest complete at fifty, and starts the cutscene once in game state. A
 * chapter flag makes sure the cutscene is played only once. Rewarding queues a quest-complete
 * notification after the base reward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class AllElvesGoToHeaven : Quest
    {
        public AllElvesGoToHeaven(bool story) : base(story)
        {
            #region dialogue
            questDialogue.Add("Okay Daryl, this is the last thing we have to do!");
            questDialogue.Add("We need to free all of our friends that are haunting these halls. Omar and I will help you.");
            questDialogue.Add("Are you ready?");
            questDialogue.Add("Lead the way, Daryl! We're right behind you.");

            completedDialogue.Add("Yipee presents");
            #endregion

            rewardObjects.Add(new OmarFriendshipBracelet());
            rewardObjects.Add(new ShivFriendshipBracelet());

            npcName = "Shiv the Elf";

            #region special conditions
            // The label is replaced on every update, so only its form matters here; the count
            // comes from enemiesKilledForQuest[0], which is added on the next line.
            specialConditions.Add("Ghost Freed: 0/50", false);
            enemiesKilledForQuest.Add(0);
            #endregion

            questName = "All Elves Go To Heaven";
            taskForQuestsPage = "Free the friendly ghost spirits around Scrooge's Mansion";

            #region description
            descriptionForJournal =
                "The spirit elf duo, Shiv and Omar, finally realized that their purpose on Earth was to help send along their fellow (deceased) friends to the Great Big Barbecue in the desert. The three of you joined forces to free as many friendly ghost spirits as you could, until eventually Shiv and Omar finally moved along themselves. Hopefully to a place with decent cornbread.";
            #endregion

            canQuitQuest = false;
        }
        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // The condition list is cleared and rebuilt each call, so the shown count always
            // matches the counter. Example: 37 kills gives "Ghost Freed: 37/50".
            specialConditions.Clear();
            specialConditions.Add("Ghost Freed: " + enemiesKilledForQuest[0] +
                                  "/50", false);
            if (enemiesKilledForQuest[0] >= 50)
            {
                this.CompletedQuest = true;
            }
            // Completion alone is not enough: the flag must still be unset and the chapter must be
            // in the game state, so the cutscene starts once and never during another cutscene.
            if (completedQuest == true && !Game1.g.ChapterTwo.ChapterBooleans["elvesMoveOnPlayed"] && Game1.g.CurrentChapter.state == Chapter.GameState.Game)
            {
                Game1.g.ChapterTwo.ChapterBooleans["elvesMoveOnPlayed"] = true;
                // The F-button prompt rectangles are cleared before the state change so no
                // interaction prompt stays on screen during the cutscene.
                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                Chapter.effectsManager.fButtonRecs.Clear();
                Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.elvesMoveOn;
            }
        }
        public override void RewardPlayer()
        {
            base.RewardPlayer();
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
        }


    }
}
