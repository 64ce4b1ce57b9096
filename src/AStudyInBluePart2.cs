/*
 * Drives Dr. Watson's multi-step investigation, using ChapterBooleans flags as the shared record
 * of progress. UpdateQuest runs on every update and walks the flags in order. Once a step's
 * conditions are met, it sets that step's one-shot flag, switches the chapter into a cutscene
 * through sideQuestScenes, rewrites specialConditions to show the next objective and usually
 * queues an update notice. The steps run from a randomly placed goblin messenger, through the
 * French spy and a delivered message with a ten-enemy kill goal, to the pyramid meeting, the altar
 * and finally the scribe, who completes the quest. RewardPlayer then sets finishedHistoryWatson,
 * which stops UpdateQuest's step checks.
 */
using System.Linq;

namespace CynoNix
{
    public class AStudyInBluePart2 : Quest
    {
        /// <summary>
        /// Chosen by PickGoblinSpawnMap the first time UpdateQuest finds it null, since the
        /// constructor leaves it unset.
        /// </summary>
        public string mailGoblinMapName;
        public bool spawnedGoblin;
        /// <summary>
        /// Created once with each quest instance and kept for the quest's lifetime.
        /// </summary>
        public LockerCombo donsLockerCombo;
        public AStudyInBluePart2(bool story)
            : base(story)
        {
            questDialogue.Add("Daryl my boy! I have found you at last! After we parted ways I began sniffing around for other clues that I may have missed in my quick escape from the blue demon woman. Unfortunately I did not find any clues relating to the whereabouts of my poor, sweet Sherlock.");
            questDialogue.Add("However for every gray cloud there is a silver lining to be found! Or in this case, a very suspicious clue. It appears to be a Table of Contents for a poorly written auto-biography. I would know, you see, as I am a writer in my spare time.");
            questDialogue.Add("Although auto-biographies are useless drivel in all cases, there is nothing inherently evil about them, no! However - take a quick look at the titles of these chapters!");
            questDialogue.Add("你 知 道 看 到 了 吗 ？ 一 丝 蓝 光 ！ 这 {italics}一 定 {normal}是 那 个 把 夏 洛 克 从 我 身 边 偷 走 的 那 个 蓝 色 恶 魔 。 我 们 必 须 找 到 这 本 自 传 的 作 者 ， 因 为 这 只 能 是 她 的 ！ 我 相 信 如 果 我 们 考 虑 考 虑 其 他 标 题 ， 我 们 也 许 能 找 到 更 多 的 线 索 。 关 于 \"小 妖 精 信 使 \"这 一 点 让 我 很 感 兴 趣 。 ");
            questDialogue.Add("I propose that we split up! I will interrogate these heathens lurking around this camp. Their brown shade of clothing is making me believe they have something to hide.");
            questDialogue.Add("Go try to find this goblin messenger fellow and ask him for more clues. I'll be here when you get back!");
            questDialogue.Add("Oh! Before I forget, I have discovered why our \"wire\" did not work before. Silly me, I was so worked up over the suspicious Frenchman upstairs that I had completely forgotten to give you batteries for the thing.");
            questDialogue.Add("No harm done, I have installed them myself this time. Now I will be able to hear everything you say and do, just like the modern police. Yes - this will help our investigation along quite well.");
            questDialogue.Add("Onward, Daryl!");
            questDialogue.Add("Let's see... Which savage to interview first?");

            completedDialogue.Add("Well that's a shame, I didn't hear a damn thing with this contraption. I think the clues around here are just about dried up anyway.");
            completedDialogue.Add("It's time I search for Sherlock elsewhere. Can I count on you to join me?");

            rewardObjects.Add(new DuffleBag());
            rewardObjects.Add(new Experience(7500));
            rewardObjects.Add(new Karma(5));


            // These are the starting objectives. Later steps clear the whole list and rebuild it,
            // so an objective survives a step only if it is added again.
            specialConditions.Add("Speak with the Goblin Messenger", false);
            specialConditions.Add("Find the autobiography's author", false);
            npcName = "Dr. Watson";
            questName = "A Study in Blue: Part II";
            taskForQuestsPage = "Investigate the mysterious autobiography's author";
            canQuitQuest = false;
            spawnedGoblin = false;
            descriptionForJournal = "Dr. Watson, still reeling from the sudden and traumatizing disappearance of his beloved Sherlock, had taken his investigation to the History Classroom. You found him questioning a small battalion of Mongolians, but at the sight of you - his partner in crime-solving - he quickly changed gears and had you poking around for leads on the mysterious blue figure that whisked his friend away. This investigation led you to murder an innocent Messenger Goblin, listen to a long-winded story about Mr. Robatto and the History Warlord, and eventually discover that the History Warlord - or Time Knight - was in fact not the blue demon woman from Watson's nightmare.";

            donsLockerCombo = new LockerCombo(0, 0, "T.K", Game1.g, true);
            
        }
        /// <summary>
        /// Picks one of four maps with equal odds: Next(4) yields 0 to 3, and each value maps to
        /// one name.
        /// </summary>
        public string PickGoblinSpawnMap()
        {
            switch(Game1.randomNumberGen.Next(4))
            {
                case 0:
                    return "Battlefield";
                case 1:
                    return "Trenchfoot Field";
                case 2:
                    return "Enemy Medical Camp";
                case 3:
                    return "No Man's Valley";
            }
            // C# requires a value on every path after a switch with no default, so this repeats
            // Battlefield even though no roll reaches it.
            return "Battlefield";
        }
        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // The telephone is re-added whenever the player lacks it, so it comes back even if it
            // was removed.
            if (!Game1.g.Player.StoryItems.ContainsKey("Tin Can Telephone + Batteries"))
                Game1.g.Player.AddStoryItem("Tin Can Telephone + Batteries", "a Tin Can Telephone", 1);
            // Marks the intro scene as played once this quest is updating.
            if (!Game1.g.ChapterTwo.ChapterBooleans["playedWatsonHistoryIntroScene"])
            {
                Game1.g.ChapterTwo.ChapterBooleans["playedWatsonHistoryIntroScene"] = true;
            }
            // Everything below is skipped after RewardPlayer sets finishedHistoryWatson.
            if (!Game1.g.ChapterTwo.ChapterBooleans["finishedHistoryWatson"])
            {
                // && binds tighter than ||, so a map is picked when the name is null, or when it
                // is empty and the goblin is still alive. The first update finds the name null, so
                // that call picks the map and skips the progress steps in the else branch.
                if (!Game1.g.ChapterTwo.ChapterBooleans["killedGoblinMessenger"] && mailGoblinMapName == string.Empty || mailGoblinMapName == null)
                {
                    mailGoblinMapName = PickGoblinSpawnMap();
                }
                else
                {
                    // This window runs from the goblin's death until the spy dialogue has played.
                    // Entering NapoleonsCamp triggers the spy cutscene once, while anywhere else
                    // the objective list is rebuilt on every update without a notice.
                    if (Game1.g.ChapterTwo.ChapterBooleans["killedGoblinMessenger"] && !Game1.g.ChapterTwo.ChapterBooleans["playedFrenchSpyDialogue"])
                    {
                        if (Game1.g.CurrentChapter.CurrentMap is NapoleonsCamp)
                        {
                            Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                            Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.frenchSpyAppears;
                            Game1.g.ChapterTwo.ChapterBooleans["playedFrenchSpyDialogue"] = true;
                            specialConditions.Clear();
                            // Watson's accepted-quest line is swapped so that talking to him now
                            // points the player at the spy.
                            Game1.g.SideQuestManager.nPCs["Dr. Watson"].ChangeQuestDialogueForAcceptedQuest("Wha- Daryl, my boy, I said you need to investigate that French miscreant. He surely knows something!");
                            specialConditions.Add("Speak with the Goblin Messenger", true);
                            specialConditions.Add("Speak with the French Spy", false);
                            specialConditions.Add("Find the autobiography's author", false);
                            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(false, questName));
                        }
                        else
                        {
                            specialConditions.Clear();
                            specialConditions.Add("Speak with the Goblin Messenger", true);
                            specialConditions.Add("Take the Warlord's Message to Watson", false);
                            specialConditions.Add("Find the autobiography's author", false);
                        }
                    }
                    else if (Game1.g.ChapterTwo.ChapterBooleans["talkedToFrenchSpy"] && !Game1.g.ChapterTwo.ChapterBooleans["movedToPyramid"] && !Game1.g.ChapterTwo.ChapterBooleans["updatedTalkToFrenchSpy"])
                    {
                        Game1.g.ChapterTwo.ChapterBooleans["updatedTalkToFrenchSpy"] = true;
                        specialConditions.Clear();
                        specialConditions.Add("Speak with the French Spy", true);
                        specialConditions.Add("Take the Warlord's Message to Watson", false);
                        specialConditions.Add("Find the autobiography's author", false);
                        Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(false, questName));
                    }
                }
                // This check sits outside the else chain, so it runs on every update, including
                // the one that picks the goblin map. It fires once the spy has been spoken to and
                // the player is talking to Watson while his quest is this one.
                if (!Game1.g.ChapterTwo.ChapterBooleans["finishedHistoryWatson"] && Game1.g.ChapterTwo.ChapterBooleans["talkedToFrenchSpy"] && !Game1.g.ChapterTwo.ChapterBooleans["deliveredMessageToWatson"] && 
                        Game1.g.SideQuestManager.nPCs["Dr. Watson"].Talking && Game1.g.SideQuestManager.nPCs["Dr. Watson"].Quest == this)
                {
                    Game1.g.ChapterTwo.ChapterBooleans["deliveredMessageToWatson"] = true;
                    // The live conversation is ended and both F-button rectangle lists are cleared
                    // before the chapter is switched into the message cutscene.
                    Game1.g.CurrentChapter.TalkingToNPC = false;
                    Game1.g.SideQuestManager.nPCs["Dr. Watson"].Talking = false;
                    Game1.g.SideQuestManager.nPCs["Dr. Watson"].ChangeQuestDialogueForAcceptedQuest("Clear this desert of the countless dangerous demons inside and I will meet you in the Pyramid of Bavarius!");
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.fButtonRecs.Clear();
                    Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                    Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.deliveringWarlordsMessage;
                    // The three kill lists are parallel and read by index: entry 0 becomes 10 Sexy
                    // Saguaro, with 0 killed so far.
                    enemyNames.Add("Sexy Saguaro");
                    enemiesToKill.Add(10);
                    enemiesKilledForQuest.Add(0);
                    specialConditions.Clear();
                    specialConditions.Add("", false);
                    specialConditions.Add("Retrieve the key from T.K's Locker", false);
                    specialConditions.Add("Find the autobiography's author", false);
                    Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(false, questName));
                }
                else
                {
                    // Runs from message delivery until the move to the pyramid. This is the only
                    // window in which entry 0 of the kill lists exists, since the lists are
                    // cleared when the move happens.
                    if (!Game1.g.ChapterTwo.ChapterBooleans["movedToPyramid"] && Game1.g.ChapterTwo.ChapterBooleans["deliveredMessageToWatson"])
                    {
                        // The objective is ticked on every update while the Scribe's Key is held.
                        if (Game1.g.Player.StoryItems.ContainsKey("Scribe's Key"))
                            specialConditions["Retrieve the key from T.K's Locker"] = true;
                        // For example, at 10 of 10 kills, with the Scribe's Key held or the door
                        // to Scribe's Crevice already unlocked, the party moves to the pyramid. At
                        // 9 kills, or with neither the key nor the open door, nothing changes.
                        if (enemiesKilledForQuest[0] >= enemiesToKill[0] && (Game1.g.Player.StoryItems.ContainsKey("Scribe's Key") || AncientAltar.toScribesCrevice.IsUnlocked()))
                        {
                            Game1.g.ChapterTwo.ChapterBooleans["movedToPyramid"] = true;
                            Game1.g.CurrentChapter.TalkingToNPC = false;
                            Game1.g.SideQuestManager.nPCs["Dr. Watson"].Talking = false;
                            Game1.g.SideQuestManager.nPCs["Dr. Watson"].ChangeQuestDialogueForAcceptedQuest("Here we are, the Great Pyramid of Bavarius! Not so great, if you ask me. Quickly, we must split up and look for clues! You find this \"Altar\", and I'll take a quick nap.");
                            Chapter.effectsManager.foregroundFButtonRecs.Clear();
                            Chapter.effectsManager.fButtonRecs.Clear();
                            Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                            Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.watsonMovesToPyramid;
                            // The kill goal is removed along with the old objectives, leaving only
                            // the pyramid meeting and the author search.
                            enemyNames.Clear();
                            enemiesToKill.Clear();
                            enemiesKilledForQuest.Clear();
                            specialConditions.Clear();
                            specialConditions.Add("Meet Dr. Watson in the pyramid", false);
                            specialConditions.Add("Find the autobiography's author", false);
                            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(false, questName));
                        }
                    }
                    else
                    {
                        // This branch is reached when the party has moved to the pyramid or the
                        // message is not yet delivered. The meeting fires only once, and only if
                        // the player talks to Watson while his map is Main Chamber.
                        if (!Game1.g.ChapterTwo.ChapterBooleans["talkedToWatsonInPyramid"] && Game1.g.SideQuestManager.nPCs["Dr. Watson"].Talking &&
                            Game1.g.SideQuestManager.nPCs["Dr. Watson"].Quest == this && Game1.g.SideQuestManager.nPCs["Dr. Watson"].MapName == "Main Chamber")
                        {
                            Game1.g.ChapterTwo.ChapterBooleans["talkedToWatsonInPyramid"] = true;
                            Game1.g.CurrentChapter.TalkingToNPC = false;
                            Game1.g.SideQuestManager.nPCs["Dr. Watson"].Talking = false;
                            Chapter.effectsManager.foregroundFButtonRecs.Clear();
                            Chapter.effectsManager.fButtonRecs.Clear();
                            Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                            Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.meetingWatsonInPyramid;
                            specialConditions.Clear();
                            specialConditions.Add("Find the pyramid altar", false);
                            specialConditions.Add("Find the autobiography's author", false);
                            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(false, questName));
                        }
                        else
                        {
                            // The altar scene needs the player in the AncientAltar map, Watson
                            // still on this quest and the weddingCrashed flag already set.
                            if (!Game1.g.ChapterTwo.ChapterBooleans["foundAltarWithWatson"] && Game1.g.CurrentChapter.CurrentMap is AncientAltar && Game1.g.SideQuestManager.nPCs["Dr. Watson"].Quest == this &&
                                Game1.g.ChapterTwo.ChapterBooleans["weddingCrashed"])
                            {
                                Game1.g.ChapterTwo.ChapterBooleans["foundAltarWithWatson"] = true;
                                Game1.g.CurrentChapter.TalkingToNPC = false;
                                Game1.g.SideQuestManager.nPCs["Dr. Watson"].Talking = false;
                                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                                Chapter.effectsManager.fButtonRecs.Clear();
                                Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                                Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.watsonAltarScene;
                                specialConditions.Clear();
                                specialConditions.Add("Find the pyramid altar", true);
                                specialConditions.Add("Find the autobiography's author", false);
                                Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(false, questName));
                            }
                            else
                            {
                                // Talking to the Time Knight's Scribe inside ScribesCrevice ends
                                // the quest: both objectives are ticked and completedQuest is set.
                                // No update notice is queued here, since RewardPlayer queues the
                                // completion notice.
                                if (!Game1.g.ChapterTwo.ChapterBooleans["spokeWithScribe"] && Game1.g.CurrentChapter.CurrentMap is ScribesCrevice && Game1.g.SideQuestManager.nPCs["Dr. Watson"].Quest == this &&
                                    Game1.g.SideQuestManager.nPCs["Time Knight's Scribe"].Talking)
                                {
                                    Game1.g.ChapterTwo.ChapterBooleans["spokeWithScribe"] = true;
                                    Game1.g.CurrentChapter.TalkingToNPC = false;
                                    Game1.g.SideQuestManager.nPCs["Time Knight's Scribe"].Talking = false;
                                    Game1.g.SideQuestManager.nPCs["Dr. Watson"].Talking = false;
                                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                                    Chapter.effectsManager.fButtonRecs.Clear();
                                    Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                                    Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.scribeScene;
                                    specialConditions.Clear();
                                    specialConditions.Add("Find the pyramid altar", true);
                                    specialConditions.Add("Find the autobiography's author", true);
                                    completedQuest = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// After the base reward, Watson is left with a single line, and finishedHistoryWatson is
        /// set so that UpdateQuest stops advancing the steps.
        /// </summary>
        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            Game1.g.SideQuestManager.nPCs["Dr. Watson"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Dr. Watson"].Dialogue.Add("Where are you, Sherlock?");
            Game1.g.ChapterTwo.ChapterBooleans["finishedHistoryWatson"] = true;
        }
    }
}
