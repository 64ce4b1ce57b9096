/*
 * Runs chapter three on top of the shared Chapter base: the walkie-talkie from the Janitor, the
 * princess's errands, the science wing with I-73, Karin and Mr. Robatto's first fight, and the
 * storming of Frankenstein's castle up to the Axis of Literature, where ChapterThreeEnd hands the
 * game to chapter four. The constructor fills chapterBooleans, registers the story quests and
 * builds the scenes; Update walks the story triggers while state is Game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    /// <summary>
    /// Chapter three's story driver. The constructor seeds the flags, quests and scene objects.
    /// AddNPCs creates the cast on demand. Update checks story triggers each frame and moves into a
    /// cutscene through StartScene. SetCurrentScene then turns the chosen enum value into the
    /// matching scene object.
    /// </summary>
    public class ChapterThree : Chapter
    {
        /// <summary>
        /// These NPC fields are assigned only inside AddNPCs, in the branch that creates each NPC.
        /// Update reads janitor, princess, i73 and igor only after it has called AddNPCs in the
        /// same frame.
        /// </summary>
        private TheJanitor janitor;
        private Princess princess;
        private I73 i73;
        private NPC igor;
        private JP jp;
        private DrFrankenstein frankenstein;
        private RobattoNPC robatto;
        private AngryMob angryMob;
        /// <summary>
        /// The instructor and both juniors are created together under the single "Portal Repair
        /// Instructor" key check, so all three exist or none do.
        /// </summary>
        private NPC portalRepairInstructor;
        private NPC portalRepairJuniorOne;
        private NPC portalRepairJuniorTwo;

        /// <summary>
        /// Public quest objects, made once per chapter instance. Update compares these exact
        /// references (for example princess.Quest == tutoringLesson), so the objects handed to NPCs
        /// and registered in game.AllQuests must be these same ones.
        /// </summary>
        public TimeTravelersDilemma timeTravelersDilemma;
        public ShuttingDown shuttingDown;
        public I73sNewFriends i73sFriends;
        public AnExplosiveEscape anExplosiveEscape;
        public TutoringLesson tutoringLesson;
        public ThePrincessAndTheThief princessAndTheThief;
        public AWrenchAndAMachine aWrenchAndAMachine;
        public MeetingKarin meetingKarin;
        public StormingTheCastle stormingTheCastle;
        public HouseKeeping houseKeeping;
        public TheyveGoneHaywire theyveGoneHaywire;

        /// <summary>
        /// How far Einstein's tour has got; EinsteinsBucketList indexes its stops with it.
        /// </summary>
        public int einsteinMapState;
        /// <summary>
        /// Organs deposited in Biology 101's machine; twenty clear the room.
        /// </summary>
        public int Biology103DespositedParts;

        /// <summary>
        /// Every member has exactly one case in SetCurrentScene. ChapterThreeOpening is the first
        /// member and so the enum's default value, which is what an unset chapterThreeScenes
        /// selects.
        /// </summary>
        public enum ChapterThreeScenes
        {
            ChapterThreeOpening, ChapterThreeOpeningTwo, PrincessGivesQuestOne, JanitorChecksUpAfterPrincess, ScienceAxisScene,
            PortalRepairInstructorScene, DefeatedByRobatto, WakeUpInTITS, GettingTheAnswer, I73QuestOneScene, FlarbyAndI73,
            I73FinalQuestScene, i73ShutsOff, GettingBombQuest, FinishedLootingLab, FellIntoCellarScene, IgorGauntletScene,
            RobattoInLiterature, chapterThreeEnd
        }
        /// <summary>
        /// Written only by StartScene in this class and read by SetCurrentScene. Until StartScene
        /// runs it holds the default ChapterThreeOpening.
        /// </summary>
        public ChapterThreeScenes chapterThreeScenes;

        /// <summary>
        /// Every scene is built once in the constructor and reused, so SetCurrentScene hands back
        /// the same instance each time its enum value is chosen.
        /// </summary>
        private ChapterThreeOpening chapterThreeOpening;
        private ChapterThreeOpeningTwo chapterThreeOpeningTwo;
        private PrincessGivesQuestOne princessGivesQuestOne;
        private JanitorChecksUpAfterPrincess janitorChecksUpAfterPrincess;
        private ScienceAxisScene scienceAxisScene;
        private PortalRepairInstructorScene portalRepairInstructorScene;
        private DefeatedByRobatto defeatedByRobatto;
        private WakeUpInTITS wakeUpInTITS;
        private GettingTheAnswer gettingTheAnswer;
        private I73QuestOneScene i73QuestOneScene;
        private FlarbyAndI73 flarbyAndI73;
        private I73FinalQuestScene i73FinalQuestScene;
        private I73ShutsOff i73ShutsOff;
        private GettingBombQuest gettingBombQuest;
        private FinishedLootingLab finishedLootingLab;
        private FellIntoCellarScene fellIntoCellarScene;
        private IgorGauntletScene igorGauntletScene;
        private RobattoInLiterature robattoInLiterature;
        private ChapterThreeEnd chapterThreeEnd;

        /// <summary>
        /// The order matters. Quests are built before AddNPCs can read tutoringLesson,
        /// stormingTheCastle and houseKeeping for the NPC constructors. Scenes are built last and
        /// all share game.Camera and the player.
        /// </summary>
        public ChapterThree(Game1 g, Player p, HUD nHud, Cursor cur, Camera cam) : base(g, p, nHud, cur, cam)
        {
            // A fresh dictionary with every flag false. Update reads flags with the indexer, which
            // throws KeyNotFoundException for a missing key, so any flag Update reads must be
            // added here. Dictionary.Add also throws on a duplicate key, so each name can appear
            // only once.
            chapterBooleans = new Dictionary<string, bool>();
            chapterBooleans.Add("FinishedParty", false);
            chapterBooleans.Add("acceptedFirstI73Quest", false);
            chapterBooleans.Add("acceptedPunkinQuest", false);
            chapterBooleans.Add("answerAvailable", false);
            chapterBooleans.Add("answerRead", false);
            chapterBooleans.Add("batteryFound", false);
            chapterBooleans.Add("bio104RiftCompleted", false);
            chapterBooleans.Add("bio104RiftStarted", false);
            chapterBooleans.Add("bioOpen", false);
            chapterBooleans.Add("buriedPunkin", false);
            chapterBooleans.Add("buttonKeyPickedUp", false);
            chapterBooleans.Add("canTearBoothsDown", false);
            chapterBooleans.Add("chapterThreeEndPlayed", false);
            chapterBooleans.Add("clearedBiology103", false);
            chapterBooleans.Add("clearedCloneRoom", false);
            chapterBooleans.Add("clearedComputerScience104", false);
            chapterBooleans.Add("clearedFringeScience104", false);
            chapterBooleans.Add("clearedFringeScience105", false);
            chapterBooleans.Add("clearedSimulationLab", false);
            chapterBooleans.Add("clearedTrollTreasure", false);
            chapterBooleans.Add("completedLastTaskListQuest", false);
            chapterBooleans.Add("deathDriveBookCollected", false);
            chapterBooleans.Add("deathDriveSpawned", false);
            chapterBooleans.Add("defeatedAntiVirus", false);
            chapterBooleans.Add("drewSlugQUestFinished", false);
            chapterBooleans.Add("encounteredJP", false);
            chapterBooleans.Add("fellIntoCellar", false);
            chapterBooleans.Add("finishedBio101Quest", false);
            chapterBooleans.Add("finishedEinsteinQuest", false);
            chapterBooleans.Add("finishedLennyQuest", false);
            chapterBooleans.Add("finishedLootingLab", false);
            chapterBooleans.Add("finishedLumberQuest", false);
            chapterBooleans.Add("finishedPasswordQuest", false);
            chapterBooleans.Add("finishedPunkinQuest", false);
            chapterBooleans.Add("finishedTonyQuest", false);
            chapterBooleans.Add("finishedTrenchcoatMeetingQuest", false);
            chapterBooleans.Add("finishedWatson", false);
            chapterBooleans.Add("forgotPasswordAgain", false);
            chapterBooleans.Add("foundCarrot", false);
            chapterBooleans.Add("foundFlarby", false);
            chapterBooleans.Add("foundKarinJournal", false);
            chapterBooleans.Add("foundWrench", false);
            chapterBooleans.Add("frankensteinOpen", false);
            chapterBooleans.Add("frankensteinRiftCompleted", false);
            chapterBooleans.Add("frankensteinRiftStarted", false);
            chapterBooleans.Add("fringeScience101FifthPlatCleared", false);
            chapterBooleans.Add("fringeScience101FirstPlatCleared", false);
            chapterBooleans.Add("fringeScience101FourthPlatCleared", false);
            chapterBooleans.Add("fringeScience101SecondPlatCleared", false);
            chapterBooleans.Add("fringeScience101ThirdPlatCleared", false);
            chapterBooleans.Add("fringeScience102TeleActive", false);
            chapterBooleans.Add("fringeScienceOpen", false);
            chapterBooleans.Add("gateBrokenFinished", false);
            chapterBooleans.Add("gatheredAllPrincessPhotos", false);
            chapterBooleans.Add("gauntletFourCleared", false);
            chapterBooleans.Add("gauntletOneCleared", false);
            chapterBooleans.Add("gauntletThreeCleared", false);
            chapterBooleans.Add("gauntletTwoCleared", false);
            chapterBooleans.Add("givenApartmentKey", false);
            chapterBooleans.Add("givenEquipment", false);
            chapterBooleans.Add("i73StoppedScreaming", false);
            chapterBooleans.Add("igorEmerged", false);
            chapterBooleans.Add("igorGauntletScenePlayed", false);
            chapterBooleans.Add("invincibilityRoomCleared", false);
            chapterBooleans.Add("invincibilitySkillPickedUp", false);
            chapterBooleans.Add("janitorCommentsOnAxis", false);
            chapterBooleans.Add("janitorSpokeOutsideCastle", false);
            chapterBooleans.Add("karinInfoAvailable", false);
            chapterBooleans.Add("karinInfoRead", false);
            chapterBooleans.Add("killedMimic", false);
            chapterBooleans.Add("labCycled", false);
            chapterBooleans.Add("lightningRodActivated", false);
            chapterBooleans.Add("livingQuartersCleared", false);
            chapterBooleans.Add("lobbyLeftElevatorLowered", false);
            chapterBooleans.Add("lockedInBio101", false);
            chapterBooleans.Add("lootLab1", false);
            chapterBooleans.Add("lootLab2", false);
            chapterBooleans.Add("lootLab3", false);
            chapterBooleans.Add("lootLab4", false);
            chapterBooleans.Add("lootLab5", false);
            chapterBooleans.Add("lootLab6", false);
            chapterBooleans.Add("lootLab7", false);
            chapterBooleans.Add("lootLab8", false);
            chapterBooleans.Add("lootLabScenePlayed", false);
            chapterBooleans.Add("machineGone", false);
            chapterBooleans.Add("machineOff", false);
            chapterBooleans.Add("monicaDown", false);
            chapterBooleans.Add("movedToSideVents", false);
            chapterBooleans.Add("mustacheManSpawned", false);
            chapterBooleans.Add("openedBioGlass", false);
            chapterBooleans.Add("paranormalClubChanged", false);
            chapterBooleans.Add("playedEnterAxisScene", false);
            chapterBooleans.Add("playedFlarbyScene", false);
            chapterBooleans.Add("playedGivenStorageComboScene", false);
            chapterBooleans.Add("playedI73AnswerScene", false);
            chapterBooleans.Add("playedNewTitsScene", false);
            chapterBooleans.Add("protectedCountRogerFrankenstein", false);
            chapterBooleans.Add("pulledExcalibur", false);
            chapterBooleans.Add("pulledRogerFromWater", false);
            chapterBooleans.Add("rememberedPasswordOnePlayed", false);
            chapterBooleans.Add("rememberedPasswordTwoPlayed", false);
            chapterBooleans.Add("returnWithHarddrives", false);
            chapterBooleans.Add("robattoDown", false);
            chapterBooleans.Add("rogerMovedToCastle", false);
            chapterBooleans.Add("room2BatteryPlaced", false);
            chapterBooleans.Add("room2BoxOpened", false);
            chapterBooleans.Add("room2CellarGateOpened", false);
            chapterBooleans.Add("room2ElevatorActive", false);
            chapterBooleans.Add("room2HiddenGateOpened", false);
            chapterBooleans.Add("room2TowerGateOpened", false);
            chapterBooleans.Add("room2WallDestroyed", false);
            chapterBooleans.Add("room3ElevatorActive", false);
            chapterBooleans.Add("shutI73Down", false);
            chapterBooleans.Add("shutI73DownScenePlayed", false);
            chapterBooleans.Add("simulationRoomActivated", false);
            chapterBooleans.Add("soldEinstein", false);
            chapterBooleans.Add("spawnedAntiVirus", false);
            chapterBooleans.Add("spokeWithTA", false);
            chapterBooleans.Add("startedEinstein", false);
            chapterBooleans.Add("startedPasswordQuest", false);
            chapterBooleans.Add("startedWatson", false);
            chapterBooleans.Add("tookRabbit", false);
            chapterBooleans.Add("towerElevatorLowered", false);
            chapterBooleans.Add("trollHallCleared", false);
            chapterBooleans.Add("trollHallSummoned", false);
            chapterBooleans.Add("turnedAwayByDoorman", false);
            chapterBooleans.Add("turnedI73On", false);
            chapterBooleans.Add("unlockedArthurGear", false);
            chapterBooleans.Add("unlockedDoubleJump", false);
            chapterBooleans.Add("unlockedSecondSkillSet", false);
            chapterBooleans.Add("watsonMovedToScience", false);
            chapterBooleans.Add("playedPrincessQuestOneScene", false);
            chapterBooleans.Add("playedJanitorChecksUpScene", false);
            chapterBooleans.Add("playedPortalRepairInstructorScene", false);
            chapterBooleans.Add("playedFinishedLootingLabScene", false);
            chapterBooleans.Add("playedGettingBombQuestScene", false);
            chapterBooleans.Add("playedFellIntoCellarScene", false);
            chapterBooleans.Add("playedRobattoInLiteratureScene", false);

            // Each quest is constructed with the same true argument. These instances are the ones
            // the NPCs and the trigger checks in Update compare against.
            timeTravelersDilemma = new TimeTravelersDilemma(true);
            shuttingDown = new ShuttingDown(true);
            i73sFriends = new I73sNewFriends(true);
            anExplosiveEscape = new AnExplosiveEscape(true);
            tutoringLesson = new TutoringLesson(true);
            princessAndTheThief = new ThePrincessAndTheThief(true);
            aWrenchAndAMachine = new AWrenchAndAMachine(true);
            meetingKarin = new MeetingKarin(true);
            stormingTheCastle = new StormingTheCastle(true);
            houseKeeping = new HouseKeeping(true);
            theyveGoneHaywire = new TheyveGoneHaywire(true);

            // Registers all eleven quests in game.AllQuests under their QuestName, so other code
            // can find them by name rather than through these fields.
            foreach (Quest q in new List<Quest> { timeTravelersDilemma, shuttingDown, i73sFriends, anExplosiveEscape, tutoringLesson, princessAndTheThief,
                aWrenchAndAMachine, meetingKarin, stormingTheCastle, houseKeeping, theyveGoneHaywire })
            {
                game.AllQuests.Add(q.QuestName, q);
            }

            // Each scene receives the game, the game's camera and the player. They are only
            // activated later, when SetCurrentScene picks one by enum value.
            chapterThreeOpening = new ChapterThreeOpening(game, game.Camera, player);
            chapterThreeOpeningTwo = new ChapterThreeOpeningTwo(game, game.Camera, player);
            princessGivesQuestOne = new PrincessGivesQuestOne(game, game.Camera, player);
            janitorChecksUpAfterPrincess = new JanitorChecksUpAfterPrincess(game, game.Camera, player);
            scienceAxisScene = new ScienceAxisScene(game, game.Camera, player);
            portalRepairInstructorScene = new PortalRepairInstructorScene(game, game.Camera, player);
            defeatedByRobatto = new DefeatedByRobatto(game, game.Camera, player);
            wakeUpInTITS = new WakeUpInTITS(game, game.Camera, player);
            gettingTheAnswer = new GettingTheAnswer(game, game.Camera, player);
            i73QuestOneScene = new I73QuestOneScene(game, game.Camera, player);
            flarbyAndI73 = new FlarbyAndI73(game, game.Camera, player);
            i73FinalQuestScene = new I73FinalQuestScene(game, game.Camera, player);
            i73ShutsOff = new I73ShutsOff(game, game.Camera, player);
            gettingBombQuest = new GettingBombQuest(game, game.Camera, player);
            finishedLootingLab = new FinishedLootingLab(game, game.Camera, player);
            fellIntoCellarScene = new FellIntoCellarScene(game, game.Camera, player);
            igorGauntletScene = new IgorGauntletScene(game, game.Camera, player);
            robattoInLiterature = new RobattoInLiterature(game, game.Camera, player);
            chapterThreeEnd = new ChapterThreeEnd(game, game.Camera, player);

            // The chapter starts with an empty synopsis.
            synopsis = String.Empty;
        }

        /// <summary>
        /// The princess's call unlocks the second skill set (swapped with the skill-set key).
        /// </summary>
        public void UnlockPartTwoSkills()
        {
            // Only raises the flag, so calling this again is harmless and the flag stays true.
            chapterBooleans["unlockedSecondSkillSet"] = true;
        }

        /// <summary>
        /// Runs in two gated phases: death or self-destruct handling first, then normal play. Both
        /// can run in the same frame. After the Robatto rescue resets the player to standing, the
        /// second phase also runs that frame, with state already Cutscene.
        /// </summary>
        public override void Update()
        {
            // The block runs when the player is dead, self-destructed, or both.
            if (player.playerState == Player.PlayerState.dead || player.selfDestructed)
            {
                // Mr. Robatto cannot be beaten in the science axis: losing to him is the story.
                if (player.playerState == Player.PlayerState.dead && state == GameState.Game && currentMap is AxisOfScience && BossFight
                    && !chapterBooleans["paranormalClubChanged"])
                {
                    // Health goes back to the full total maximum. dead and playerState are both
                    // reset so the second phase sees a living player and the death handling does
                    // not run again.
                    player.Health = player.totalMaxHealth;
                    player.dead = false;
                    player.playerState = Player.PlayerState.standing;
                    StartScene(ChapterThreeScenes.DefeatedByRobatto);
                }
                else
                {
                    // Ordinary death handling. base.Update runs first. If it leaves the chapter in
                    // any state other than dead, the player keeps updating. While self-destructed,
                    // the map and camera also advance every frame.
                    base.Update();
                    if (game.CurrentChapter.state != GameState.dead)
                    {
                        player.Update();
                        if (player.selfDestructed)
                        {
                            currentMap.Update();
                            camera.StartUpdate(player, game, currentMap);
                        }
                    }
                }
            }

            // Normal play only runs while the player is alive, not self-destructed and not
            // levelling up. While levelling up, nothing here updates apart from the death branch
            // above.
            if (!player.LevelingUp && player.playerState != Player.PlayerState.dead && !player.selfDestructed)
            {
                base.Update();
                cursor.Update();
                // Called every frame. Each NPC in AddNPCs is guarded by ContainsKey, so after the
                // first pass these calls create nothing new.
                AddNPCs();
                game.SideQuestManager.AddNPCs();

                // Only Game and arena have cases. In Cutscene or any other state, only the common
                // calls above run.
                switch (state)
                {
                    // The trigger checks below do not return after StartScene. The rest of the
                    // checks and UpdatePlay still run in that frame. If two triggers fire
                    // together, the later StartScene overwrites chapterThreeScenes and its scene
                    // is the one selected.
                    case GameState.Game:
                        UpdateNPCs();
                        game.SideQuestManager.Update();
                        camera.StartUpdate(player, game, currentMap);

                        // While the princess is talking and the photo manager allows a cutscene,
                        // her conversation is ended and the side-quest manager gets her current
                        // dialogue face for the photo scene.
                        if (game.photoManager.CanPlayCutscene() && princess.Talking)
                        {
                            EndTalk(princess);
                            game.SideQuestManager.StartPrincessPhotoScene(princess.CurrentDialogueFace);
                        }

                        #region The princess and the janitor
                        // Once Daryl leaves the closet with his walkie-talkie, the princess calls.
                        if (!chapterBooleans["playedPrincessQuestOneScene"] && !(currentMap is JanitorCloset))
                        {
                            chapterBooleans["playedPrincessQuestOneScene"] = true;
                            StartScene(ChapterThreeScenes.PrincessGivesQuestOne);
                        }

                        // The tutoring objective is met only by talking to the princess in her
                        // locker room while she holds that quest and it is active.
                        if (princess.Quest == tutoringLesson && game.CurrentQuests.Contains(tutoringLesson) && currentMap is PrincessLockerRoom && princess.Talking)
                        {
                            tutoringLesson.SpecialConditions["Go speak with The Princess"] = true;
                        }
                        // Offers the thief quest once the tutoring rewards are given. The Quest ==
                        // null and !Talking checks stop it replacing a pending offer or
                        // interrupting a conversation. !GivenRewards stops it being offered again
                        // after completion.
                        if (princess.Quest == null && !princess.Talking && tutoringLesson.GivenRewards && !princessAndTheThief.GivenRewards)
                        {
                            princess.AddQuest(princessAndTheThief);
                        }

                        // After the princess sends him thieving, the janitor radios in.
                        if (!chapterBooleans["playedJanitorChecksUpScene"] && game.CurrentQuests.Contains(princessAndTheThief) && !(currentMap is PrincessLockerRoom))
                        {
                            chapterBooleans["playedJanitorChecksUpScene"] = true;
                            janitor.AddQuest(meetingKarin);
                            janitor.AcceptQuestRemotely(meetingKarin);
                            StartScene(ChapterThreeScenes.JanitorChecksUpAfterPrincess);
                        }

                        // Only records the first visit to ExperimentalWing while the thief quest
                        // is active. No scene is started here.
                        if (!chapterBooleans["lootLabScenePlayed"] && game.CurrentQuests.Contains(princessAndTheThief) && currentMap is ExperimentalWing)
                        {
                            chapterBooleans["lootLabScenePlayed"] = true;
                        }

                        // Nothing in this class sets finishedLootingLab. Once it is true, the next
                        // conversation with the princess in her locker room is cut off and
                        // replaced by the FinishedLootingLab scene, once.
                        if (chapterBooleans["finishedLootingLab"] && !chapterBooleans["playedFinishedLootingLabScene"] && currentMap is PrincessLockerRoom && princess.Talking)
                        {
                            chapterBooleans["playedFinishedLootingLabScene"] = true;
                            EndTalk(princess);
                            StartScene(ChapterThreeScenes.FinishedLootingLab);
                        }

                        // The princess still needs a wrench; the janitor sends Daryl upstairs for it.
                        if (chapterBooleans["playedFinishedLootingLabScene"] && janitor.Quest == null && !janitor.Talking
                            && !aWrenchAndAMachine.GivenRewards && !game.CurrentQuests.Contains(aWrenchAndAMachine))
                        {
                            janitor.AddQuest(aWrenchAndAMachine);
                        }

                        // The two objectives behave differently. The Literature Room objective
                        // latches true on the first visit and stays true. The wrench objective
                        // copies foundWrench every frame, so if that flag went false again the
                        // objective would be unmet again.
                        if (game.CurrentQuests.Contains(aWrenchAndAMachine))
                        {
                            if (currentMap is AxisOfLiterature)
                                aWrenchAndAMachine.SpecialConditions["Investigate the Literature Room"] = true;
                            aWrenchAndAMachine.SpecialConditions["Find a Wrench for The Princess"] = chapterBooleans["foundWrench"];
                        }

                        // Same pattern as the looting trigger. Once the wrench is found, the
                        // princess's next locker-room conversation turns into the GettingBombQuest
                        // scene, once.
                        if (chapterBooleans["foundWrench"] && !chapterBooleans["playedGettingBombQuestScene"] && currentMap is PrincessLockerRoom && princess.Talking)
                        {
                            chapterBooleans["playedGettingBombQuestScene"] = true;
                            EndTalk(princess);
                            StartScene(ChapterThreeScenes.GettingBombQuest);
                        }
                        #endregion

                        #region The science wing
                        // Plays the science axis introduction on the first Game frame spent in
                        // AxisOfScience.
                        if (!chapterBooleans["playedEnterAxisScene"] && currentMap is AxisOfScience)
                        {
                            chapterBooleans["playedEnterAxisScene"] = true;
                            StartScene(ChapterThreeScenes.ScienceAxisScene);
                        }

                        // Plays the instructor's scene on the first visit to ScienceBreakRoom,
                        // when the three NPCs from AddNPCs are there.
                        if (!chapterBooleans["playedPortalRepairInstructorScene"] && currentMap is ScienceBreakRoom)
                        {
                            chapterBooleans["playedPortalRepairInstructorScene"] = true;
                            StartScene(ChapterThreeScenes.PortalRepairInstructorScene);
                        }

                        // Matches the map by its MapName string, not its type. The name must equal
                        // "Paranormal Club" exactly, and the scene waits until
                        // paranormalClubChanged is set.
                        if (chapterBooleans["paranormalClubChanged"] && !chapterBooleans["playedNewTitsScene"] && currentMap.MapName == "Paranormal Club")
                        {
                            chapterBooleans["playedNewTitsScene"] = true;
                            StartScene(ChapterThreeScenes.WakeUpInTITS);
                        }

                        // An if/else-if chain, so at most one I-73 scene starts per conversation.
                        // The first branch has no played flag: while turnedI73On is true and
                        // bioOpen is false, every talk with I-73 replays I73QuestOneScene. That
                        // also blocks the Flarby scene, even when Flarby is already held.
                        if (chapterBooleans["turnedI73On"] && !chapterBooleans["bioOpen"] && i73.Talking)
                        {
                            EndTalk(i73);
                            StartScene(ChapterThreeScenes.I73QuestOneScene);
                        }
                        else if (player.StoryItems.ContainsKey("Flarby") && !chapterBooleans["playedFlarbyScene"] && i73.Talking)
                        {
                            chapterBooleans["playedFlarbyScene"] = true;
                            EndTalk(i73);
                            StartScene(ChapterThreeScenes.FlarbyAndI73);
                        }
                        else if (chapterBooleans["answerRead"] && !chapterBooleans["playedI73AnswerScene"] && i73.Talking)
                        {
                            chapterBooleans["playedI73AnswerScene"] = true;
                            EndTalk(i73);
                            StartScene(ChapterThreeScenes.I73FinalQuestScene);
                        }

                        // No played flag here either. Each talk with "I-73 JR" in
                        // CenterOfTheUniverse while timeTravelersDilemma is active restarts
                        // GettingTheAnswer until answerAvailable becomes true.
                        if (game.CurrentQuests.Contains(timeTravelersDilemma) && !chapterBooleans["answerAvailable"] && currentMap is CenterOfTheUniverse
                            && game.SideQuestManager.nPCs["I-73 JR"].Talking)
                        {
                            EndTalk(game.SideQuestManager.nPCs["I-73 JR"]);
                            StartScene(ChapterThreeScenes.GettingTheAnswer);
                        }
                        #endregion

                        #region Frankenstein's castle and the Axis of Literature
                        // The else-if keeps the two cellar scenes apart. The Igor gauntlet scene
                        // cannot start in the frame the fall scene starts. It starts on a later
                        // frame when the player is still in TheCellar and the state is back to
                        // Game, which means after the first cutscene has ended.
                        if (!chapterBooleans["playedFellIntoCellarScene"] && currentMap is TheCellar)
                        {
                            chapterBooleans["playedFellIntoCellarScene"] = true;
                            StartScene(ChapterThreeScenes.FellIntoCellarScene);
                        }
                        else if (chapterBooleans["playedFellIntoCellarScene"] && !chapterBooleans["igorGauntletScenePlayed"] && currentMap is TheCellar)
                        {
                            chapterBooleans["igorGauntletScenePlayed"] = true;
                            StartScene(ChapterThreeScenes.IgorGauntletScene);
                        }

                        // Igor's follow-up quest, offered once houseKeeping's rewards are given.
                        // The same guards as the princess's follow-up stop it being re-added.
                        if (igor.Quest == null && !igor.Talking && houseKeeping.GivenRewards && !theyveGoneHaywire.GivenRewards)
                        {
                            igor.AddQuest(theyveGoneHaywire);
                        }

                        // Plays on the first Game frame in AxisOfLiterature with no boss fight
                        // running. If a fight is running on entry, the scene waits until it is
                        // over.
                        if (!chapterBooleans["playedRobattoInLiteratureScene"] && currentMap is AxisOfLiterature && !BossFight)
                        {
                            chapterBooleans["playedRobattoInLiteratureScene"] = true;
                            StartScene(ChapterThreeScenes.RobattoInLiterature);
                        }
                        #endregion

                        // Normal play advances after all the trigger checks, even in a frame where
                        // one of them has just switched state to Cutscene.
                        UpdatePlay();
                        break;

                    case GameState.arena:
                        UpdateArena();
                        break;
                }
            }
        }

        /// <summary>
        /// Ends a conversation from both sides, the chapter's talkingToNPC flag and the NPC's own
        /// Talking flag, and clears the dialogue on screen so it does not stay up under the
        /// cutscene.
        /// </summary>
        void EndTalk(NPC npc)
        {
            talkingToNPC = false;
            npc.Talking = false;
            effectsManager.ClearDialogue();
        }

        /// <summary>
        /// Clears dialogue and both lists of F-button rectangles, so no prompts from play remain
        /// during the scene. Then it records which scene to play and switches to Cutscene. The
        /// scene object itself is chosen later by SetCurrentScene.
        /// </summary>
        void StartScene(ChapterThreeScenes scene)
        {
            effectsManager.ClearDialogue();
            effectsManager.foregroundFButtonRecs.Clear();
            effectsManager.fButtonRecs.Clear();
            chapterThreeScenes = scene;
            state = GameState.Cutscene;
        }

        /// <summary>
        /// Runs the base version first, then overrides currentScene from chapterThreeScenes. The
        /// switch has a case for all 19 enum members.
        /// </summary>
        public override void SetCurrentScene()
        {
            base.SetCurrentScene();
            switch (chapterThreeScenes)
            {
                case ChapterThreeScenes.ChapterThreeOpening:
                    currentScene = chapterThreeOpening;
                    break;
                case ChapterThreeScenes.ChapterThreeOpeningTwo:
                    currentScene = chapterThreeOpeningTwo;
                    break;
                case ChapterThreeScenes.PrincessGivesQuestOne:
                    currentScene = princessGivesQuestOne;
                    break;
                case ChapterThreeScenes.JanitorChecksUpAfterPrincess:
                    currentScene = janitorChecksUpAfterPrincess;
                    break;
                case ChapterThreeScenes.ScienceAxisScene:
                    currentScene = scienceAxisScene;
                    break;
                case ChapterThreeScenes.PortalRepairInstructorScene:
                    currentScene = portalRepairInstructorScene;
                    break;
                case ChapterThreeScenes.DefeatedByRobatto:
                    currentScene = defeatedByRobatto;
                    break;
                case ChapterThreeScenes.WakeUpInTITS:
                    currentScene = wakeUpInTITS;
                    break;
                case ChapterThreeScenes.GettingTheAnswer:
                    currentScene = gettingTheAnswer;
                    break;
                case ChapterThreeScenes.I73QuestOneScene:
                    currentScene = i73QuestOneScene;
                    break;
                case ChapterThreeScenes.FlarbyAndI73:
                    currentScene = flarbyAndI73;
                    break;
                case ChapterThreeScenes.I73FinalQuestScene:
                    currentScene = i73FinalQuestScene;
                    break;
                case ChapterThreeScenes.i73ShutsOff:
                    currentScene = i73ShutsOff;
                    break;
                case ChapterThreeScenes.GettingBombQuest:
                    currentScene = gettingBombQuest;
                    break;
                case ChapterThreeScenes.FinishedLootingLab:
                    currentScene = finishedLootingLab;
                    break;
                case ChapterThreeScenes.FellIntoCellarScene:
                    currentScene = fellIntoCellarScene;
                    break;
                case ChapterThreeScenes.IgorGauntletScene:
                    currentScene = igorGauntletScene;
                    break;
                case ChapterThreeScenes.RobattoInLiterature:
                    currentScene = robattoInLiterature;
                    break;
                case ChapterThreeScenes.chapterThreeEnd:
                    currentScene = chapterThreeEnd;
                    break;
            }
        }

        /// <summary>
        /// Safe to call every frame. Each NPC is created only when its nPCs key is missing. The key
        /// is the name used for later lookups, and it can differ from the sprite and NPC name
        /// passed to the constructor.
        /// </summary>
        public override void AddNPCs()
        {
            base.AddNPCs();

            if (!nPCs.ContainsKey("The Janitor"))
            {
                // Placed at x 670 in "Janitor's Closet" and turned to face left.
                janitor = new TheJanitor(game.NPCSprites["The Janitor"], new List<string>() { "I have a cutscene" },
                    new Rectangle(670, 270, 516, 388), player, game.Font, game, "Janitor's Closet", "The Janitor", false);
                janitor.FacingRight = false;
                AddNPC("The Janitor", janitor);
            }

            if (!nPCs.ContainsKey("The Princess"))
            {
                // Starts holding tutoringLesson, which is the quest Update's tutoring check looks
                // for on the princess.
                princess = new Princess(game.NPCSprites["The Princess"], new List<string>() { "" }, tutoringLesson,
                    new Rectangle(384, -30, 516, 388), player, game.Font, game, "Princess' Room", "The Princess", false);
                AddNPC("The Princess", princess);
            }

            if (!nPCs.ContainsKey("I-73"))
            {
                i73 = new I73(game.NPCSprites["I-73"], new List<string>() { "HELLO, PRODUCT MANAGER." },
                    new Rectangle(3700, 250, 516, 388), player, game.Font, game, "Intermediate Science", "I-73", false);
                AddNPC("I-73", i73);
            }

            if (!nPCs.ContainsKey("Portal Repair Instructor"))
            {
                // The instructor and both juniors share the "Portal Repair Specialist" sprite and
                // name. They are told apart by their nPCs keys and displayName.
                portalRepairInstructor = new NPC(game.NPCSprites["Portal Repair Specialist"], new List<string>() { "Class is in session!" },
                    new Rectangle(2350, 290, 516, 388), player, game.Font, game, "The Break Room", "Portal Repair Specialist", false);
                portalRepairInstructor.displayName = "Portal Repair Instructor";
                AddNPC("Portal Repair Instructor", portalRepairInstructor);

                // At x 1950 and 2100, facing right, the juniors face the instructor at x 2350.
                portalRepairJuniorOne = new NPC(game.NPCSprites["Portal Repair Specialist"], new List<string>() { "Shh, I'm taking notes." },
                    new Rectangle(1950, 290, 516, 388), player, game.Font, game, "The Break Room", "Portal Repair Specialist", false);
                portalRepairJuniorOne.displayName = "Portal Repair Junior";
                portalRepairJuniorOne.FacingRight = true;
                AddNPC("Portal Repair Junior One", portalRepairJuniorOne);

                portalRepairJuniorTwo = new NPC(game.NPCSprites["Portal Repair Specialist"], new List<string>() { "Is this going to be on the test?" },
                    new Rectangle(2100, 290, 516, 388), player, game.Font, game, "The Break Room", "Portal Repair Specialist", false);
                portalRepairJuniorTwo.displayName = "Portal Repair Junior";
                portalRepairJuniorTwo.FacingRight = true;
                AddNPC("Portal Repair Junior Two", portalRepairJuniorTwo);
            }

            if (!nPCs.ContainsKey("Disgruntled Citizens"))
            {
                // The mob carries stormingTheCastle and stands at x 5864 in "Outside the Castle".
                angryMob = new AngryMob(game.NPCSprites["Disgruntled Citizens"], new List<string>() { "Down with Frankenstein!" }, stormingTheCastle,
                    new Rectangle(5864, 176, 516, 388), player, game.Font, game, "Outside the Castle", "Disgruntled Citizens", false);
                AddNPC("Disgruntled Citizens", angryMob);
            }

            if (!nPCs.ContainsKey("Igor"))
            {
                // Igor starts with houseKeeping. Update gives him theyveGoneHaywire once its
                // rewards are given.
                igor = new NPC(game.NPCSprites["Igor"], new List<string>() { "Master is very busy, yes. Very busy." }, houseKeeping,
                    new Rectangle(1500, 290, 516, 388), player, game.Font, game, "None", "Igor", false);
                AddNPC("Igor", igor);
            }

            if (!nPCs.ContainsKey("Dr. Frankenstein"))
            {
                frankenstein = new DrFrankenstein(game.NPCSprites["Dr. Frankenstein"], new List<string>() { "It's alive! ...Well, mostly." },
                    new Rectangle(1072, 199, 516, 388), player, game.Font, game, "None", "Dr. Frankenstein", false);
                AddNPC("Dr. Frankenstein", frankenstein);
            }

            if (!nPCs.ContainsKey("Mr. Robatto"))
            {
                robatto = new RobattoNPC(game.NPCSprites["Mr. Robatto"], new List<string>() { "Detention. All of you." },
                    new Rectangle(864, 420, 516, 388), player, game.Font, game, "None", "Mr. Robatto", false);
                AddNPC("Mr. Robatto", robatto);
            }

            if (!nPCs.ContainsKey("JP"))
            {
                jp = new JP(game.NPCSprites["JP"], new List<string>() { "..." },
                    new Rectangle(1500, 290, 516, 388), player, game.Font, game, "Axis of Literature", "JP", false);
                AddNPC("JP", jp);
            }

            // Brawley forges equipment from the loot Daryl brings him.
            if (!nPCs.ContainsKey("Brawley the Blacksmith"))
            {
                // The blacksmith's constructor takes its position as two numbers (1300, 280)
                // instead of a Rectangle. It goes through the same AddNPC overload as the others.
                AddNPC("Brawley the Blacksmith", new Blacksmith(game.NPCSprites["Brawley the Blacksmith"],
                    new List<string>() { "Need something forged? Bring me the materials.", "Let's see what I can make for you." }, 1300, 280, player, game, "Frankenstein's Castle"));
            }
        }

        /// <summary>
        /// Adds the NPC and lays its saved state over it.
        /// </summary>
        public void AddNPC(string name, NPC npc)
        {
            // Every call in AddNPCs above goes through this overload, so all of them take their
            // saved state from chapterThreeNPCWrappers in the game's save data.
            AddNPC(name, npc, game.saveData.chapterThreeNPCWrappers);
        }
    }
}
