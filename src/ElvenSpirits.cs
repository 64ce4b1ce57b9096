/*
 * Tracks kills of a single enemy type against a target of fifteen, and switches the current
 * chapter into a cutscene as the kill count crosses each of three thresholds. For each threshold,
 * the chapter's flag is set, the F-button rectangles are cleared, the state becomes Cutscene and
 * the side quest manager is given the scene to play. A flag makes each scene play only once, and a
 * scene starts only while the chapter is in normal Game state. Rewarding queues a completion
 * notification, then defers to the base reward logic.
 */
namespace CynoNix
{
    public class ElvenSpirits : Quest
    {
        public ElvenSpirits(bool story)
            : base(story)
        {
            questDialogue.Add("Huh? Aww, how come it didn't work?");
            questDialogue.Add("There must be something else keeping me here... hmm...");
            questDialogue.Add("Oh! I know! It must be my best friend, Shiv! He was part of my Elf squad that was tasked with finding Santa. He didn't take the whole dying thing so well, though.");
            questDialogue.Add("I can feel his angry presence haunting this house, seeking revenge on the guy who killed us. Haha yeah, Shiv was always pretty serious, you know?");
            questDialogue.Add("You can probably free Shiv's spirit by destroying the red elf spirits that you see walking around here. Don't worry! They aren't real elf spirits, they're just projections of Shiv's anger, is all. Destroying them should calm him down.");
            questDialogue.Add("Whaddya say, pal? Help Omar the Elf one more time?");
            questDialogue.Add("I can still sense Shiv's anger! Just target the red anger projections around the house. They look like silly elves!");

            completedDialogue.Add("Yipee presents");

            rewardObjects.Add(new Experience(3500));
            rewardObjects.Add(new Karma(5));
            rewardObjects.Add(new Money(50));

            npcName = "Omar the Elf";
            // The name, kill-counter and target lists are parallel, so index 0 in each refers to
            // the same enemy, which is the index UpdateQuest reads.
            enemyNames.Add("Eerie Elf");
            enemiesKilledForQuest.Add(0);
            enemiesToKill.Add(15);

            questName = "Elven Spirits";
            taskForQuestsPage = "Calm Shiv the Elf by destroying elf spirits.";
            descriptionForJournal = "Omar's first plan didn't work, but all was not lost once Omar realized that his best friend Shiv was still tied to the mortal realm. By slaying a handful of ghost elves that weren't actually projections of Shiv's anger, you were able to reunite the two best friends in the afterlife.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Only this assignment depends on the condition, so the three cutscene checks below
            // run on every update whether or not the quest is complete.
            if (enemiesKilledForQuest[0] >= enemiesToKill[0])
                CompletedQuest = true;

                // Integer division gives 15 / 3 = 5, so the first scene triggers at five kills.
                if (enemiesKilledForQuest[0] >= enemiesToKill[0]/3 && !Game1.g.ChapterTwo.ChapterBooleans["shivAppearOnePlayed"] && Game1.g.CurrentChapter.state == Chapter.GameState.Game)
                {
                    Game1.g.ChapterTwo.ChapterBooleans["shivAppearOnePlayed"] = true;
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.fButtonRecs.Clear();
                    Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                    Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.shivAppearOne;
                }

                // 15 * 0.7f is 10.5 and the int cast truncates it to 10. If one update crosses two
                // thresholds, the block above has already set the state to Cutscene, so this check
                // fails and the scene waits until play resumes.
                if (enemiesKilledForQuest[0] >= (int)(enemiesToKill[0]*0.7f) && !Game1.g.ChapterTwo.ChapterBooleans["shivAppearTwoPlayed"] && Game1.g.CurrentChapter.state == Chapter.GameState.Game)
                {
                    Game1.g.ChapterTwo.ChapterBooleans["shivAppearTwoPlayed"] = true;
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.fButtonRecs.Clear();
                    Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                    Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.shivAppearTwo;
                }

                // This threshold equals the completion condition, so the last scene and completion
                // happen together.
                if (enemiesKilledForQuest[0] >= enemiesToKill[0] && !Game1.g.ChapterTwo.ChapterBooleans["shivAppearThreePlayed"] && Game1.g.CurrentChapter.state == Chapter.GameState.Game)
                {
                    Game1.g.ChapterTwo.ChapterBooleans["shivAppearThreePlayed"] = true;
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.fButtonRecs.Clear();
                    Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                    Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.shivAppearThree;
                }
        }

        public override void RewardPlayer()
        {
            // The notification is queued before the base reward call runs.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }

    }
}
