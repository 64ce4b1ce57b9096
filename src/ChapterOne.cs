/*
 * Runs chapter one on top of the shared Chapter base: Paul and Alan's first errands (the Hair of
 * Gold and the book spray), the princess, the musical trials of Vienna with Deaf Beethoven, the
 * manager's trapdoor and the boxing match with the Janitor. The constructor fills chapterBooleans,
 * registers the chapter's quests and builds its scenes; Update walks the triggers that pick a
 * ChapterOneScenes value while state is Game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    /// <summary>
    /// Update is the only code here that writes chapterOneScenes and switches state to Cutscene.
    /// SetCurrentScene later turns that enum value into one of the scene objects built in the
    /// constructor.
    /// </summary>
    public class ChapterOne : Chapter
    {
        /// <summary>
        /// These are assigned only inside AddNPCs. Update reads princess and paul, so AddNPCs must
        /// have run at least once before those reads. Update guarantees this by calling AddNPCs
        /// before its state switch.
        /// </summary>
        private NPC paul;
        private NPC alan;
        private Princess princess;
        private NPC beethoven;

        /// <summary>
        /// Each quest is created once per chapter. The same object is handed to game.AllQuests, to
        /// an NPC, and to the CurrentQuests checks in Update, so those checks compare by reference.
        /// </summary>
        public HairOfGold hairOfGold;
        public BookSprayQuest bookSprayQuest;
        public DaddysLittlePrincess DaddysLittlePrincess;
        public DealingWithManagement dealingWithManagement;

        public enum ChapterOneScenes
        {
            JanitorNewRound, JanitorCutscene, FinishingHairOfGold, BeethovenFallsIntoWaitingRoom, ClearedTrialOneScene, SkipTrialCutscene, ManagerTrapDoorScene
        }
        /// <summary>
        /// This field is left unassigned in the constructor, so it starts at the enum's first
        /// member, JanitorNewRound, until a trigger in Update overwrites it.
        /// </summary>
        public ChapterOneScenes chapterOneScenes;

        /// <summary>
        /// Each scene object is built once and reused every time its enum value is chosen.
        /// </summary>
        private JanitorNewRound janitorNewRound;
        private JanitorCutscene janitorCutscene;
        private FinishingHairOfGold finishingHairOfGold;
        private BeethovenFallsIntoWaitingRoom beethovenFallsIntoWaitingRoom;
        private ClearedTrialOneScene clearedTrialOneScene;
        private SkipTrialCutscene skipTrialCutscene;
        private ManagerTrapDoorScene managerTrapDoorScene;

        public ChapterOne(Game1 g, Player p, HUD nHud, Cursor cur, Camera cam) : base(g, p, nHud, cur, cam)
        {
            // Update reads these flags with the indexer, which throws KeyNotFoundException for a
            // missing key. A key renamed here must be renamed in Update as well. Adding the same
            // key twice would throw ArgumentException.
            chapterBooleans = new Dictionary<string, bool>();
            chapterBooleans.Add("beethovenFallingScenePlayed", false);
            chapterBooleans.Add("beethovenJoinedParty", false);
            chapterBooleans.Add("bridgeOfArmanhandRiftCompleted", false);
            chapterBooleans.Add("convertedTextbook", false);
            chapterBooleans.Add("finishedConvertedTextbookQuest", false);
            chapterBooleans.Add("finishedHairOfGoldQuest", false);
            chapterBooleans.Add("givenSkillTextbook", false);
            chapterBooleans.Add("janitorCutscenePlayed", false);
            chapterBooleans.Add("managerButtonPressed", false);
            chapterBooleans.Add("managerGone", false);
            chapterBooleans.Add("musicTeacherQuestStarted", false);
            chapterBooleans.Add("quickRetortObtained", false);
            chapterBooleans.Add("soldPaintingToArtDealer", false);
            chapterBooleans.Add("soldPaintingToTrenchcoat", false);
            chapterBooleans.Add("summonedXylophone", false);
            chapterBooleans.Add("talkedToArtDealer", false);
            chapterBooleans.Add("trialOneSolved", false);
            chapterBooleans.Add("xylophoneDestroyed", false);
            chapterBooleans.Add("clearedTrialOneScenePlayed", false);
            chapterBooleans.Add("skipTrialScenePlayed", false);

            hairOfGold = new HairOfGold(true);
            bookSprayQuest = new BookSprayQuest(true);
            DaddysLittlePrincess = new DaddysLittlePrincess(true);
            dealingWithManagement = new DealingWithManagement(true);

            // Each quest is registered under its QuestName, so other code can look it up by name.
            game.AllQuests.Add(hairOfGold.QuestName, hairOfGold);
            game.AllQuests.Add(bookSprayQuest.QuestName, bookSprayQuest);
            game.AllQuests.Add(DaddysLittlePrincess.QuestName, DaddysLittlePrincess);
            game.AllQuests.Add(dealingWithManagement.QuestName, dealingWithManagement);

            janitorNewRound = new JanitorNewRound(game, game.Camera, player);
            janitorCutscene = new JanitorCutscene(game, game.Camera, player);
            finishingHairOfGold = new FinishingHairOfGold(game, game.Camera, player);
            beethovenFallsIntoWaitingRoom = new BeethovenFallsIntoWaitingRoom(game, game.Camera, player);
            clearedTrialOneScene = new ClearedTrialOneScene(game, game.Camera, player);
            skipTrialCutscene = new SkipTrialCutscene(game, game.Camera, player);
            managerTrapDoorScene = new ManagerTrapDoorScene(game, game.Camera, player);

            synopsis = String.Empty;
        }

        /// <summary>
        /// There are two separate branches. The first runs while the player is dead or
        /// self-destructed; the second runs normal play. A living player who is leveling up matches
        /// neither branch, so nothing in this method runs for that frame.
        /// </summary>
        public override void Update()
        {
            if (player.playerState == Player.PlayerState.dead || player.selfDestructed)
            {
                base.Update();
                if (game.CurrentChapter.state != GameState.dead)
                {
                    // The player keeps updating until the chapter state reaches dead. During
                    // self-destruction, the map and the camera also keep updating.
                    player.Update();
                    if (player.selfDestructed)
                    {
                        currentMap.Update();
                        camera.StartUpdate(player, game, currentMap);
                    }
                }
            }

            if (!player.LevelingUp && player.playerState != Player.PlayerState.dead && !player.selfDestructed)
            {
                base.Update();
                cursor.Update();
                // This is called every frame, but the ContainsKey guards in AddNPCs mean each NPC
                // is built only once.
                AddNPCs();
                game.SideQuestManager.AddNPCs();

                switch (state)
                {
                    case GameState.Game:
                        UpdateNPCs();
                        game.SideQuestManager.Update();
                        camera.StartUpdate(player, game, currentMap);

                        // Before the side quest manager takes over, the photo scene clears
                        // dialogue and F-button prompts and resets the talking flags. The
                        // princess's current dialogue face is passed along.
                        if (game.photoManager.CanPlayCutscene() && princess.Talking)
                        {
                            talkingToNPC = false;
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            princess.Talking = false;
                            effectsManager.ClearDialogue();
                            game.SideQuestManager.StartPrincessPhotoScene(princess.CurrentDialogueFace);
                        }

                        // Bringing Paul his Hair of Gold ends his errand.
                        if (!chapterBooleans["finishedHairOfGoldQuest"] && paul.Quest == hairOfGold && game.CurrentQuests.Contains(hairOfGold)
                            && player.StoryItems.ContainsKey("Hair of Gold") && paul.Talking)
                        {
                            talkingToNPC = false;
                            paul.Talking = false;
                            effectsManager.ClearDialogue();
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            // Five things must all hold here: the flag is unset, Paul carries this
                            // exact quest, the quest is active, the Hair of Gold story item is
                            // held, and Paul is being talked to. Switching to Cutscene sends the
                            // following frames through SetCurrentScene, which picks
                            // finishingHairOfGold.
                            chapterOneScenes = ChapterOneScenes.FinishingHairOfGold;
                            state = GameState.Cutscene;
                        }

                        if (game.CurrentQuests.Contains(DaddysLittlePrincess) && currentMap is PrincessLockerRoom && princess.Talking)
                        {
                            // This is set on every frame the player is talking to the princess in
                            // her locker room while the quest is active.
                            DaddysLittlePrincess.SpecialConditions["Return the hairbrush"] = true;
                        }

                        // The Music Teacher wants the manager of the Axis of Music dealt with.
                        NPC musicTeacher = game.SideQuestManager.nPCs["Music Teacher"];
                        // The indexer on the line above throws if no NPC named "Music Teacher" is
                        // registered. The quest is offered only when that NPC has no quest, and
                        // the flag below flips as soon as the quest shows up in CurrentQuests,
                        // which stops both checks.
                        if (!chapterBooleans["musicTeacherQuestStarted"] && musicTeacher.Quest == null)
                        {
                            musicTeacher.AddQuest(dealingWithManagement);
                        }
                        if (!chapterBooleans["musicTeacherQuestStarted"] && game.CurrentQuests.Contains(dealingWithManagement))
                        {
                            chapterBooleans["musicTeacherQuestStarted"] = true;
                        }

                        // The janitor waits in the boxing ring for his match.
                        if (!chapterBooleans["janitorCutscenePlayed"] && !BossFight && currentMap is BoxingRing && !currentMap.enteringMap)
                        {
                            // The boss is created only after the map has finished its entering
                            // transition. Setting BossFight stops a new JanitorBoss from being
                            // created on every later frame. The janitorCutscenePlayed flag is not
                            // changed here.
                            CurrentBoss = new JanitorBoss(new Vector2(950, 221), "The Janitor", game, ref player, currentMap);
                            CurrentBoss.SetHealthBarAtMax();
                            BossFight = true;
                        }

                        if (!chapterBooleans["beethovenFallingScenePlayed"] && currentMap is ViennaWaitingRoom)
                        {
                            // The flag is set before state changes, so this scene plays only once.
                            // Every later visit to ViennaWaitingRoom skips it.
                            chapterBooleans["beethovenFallingScenePlayed"] = true;
                            effectsManager.ClearDialogue();
                            chapterOneScenes = ChapterOneScenes.BeethovenFallsIntoWaitingRoom;
                            state = GameState.Cutscene;
                        }

                        // This trigger matches by map name rather than by type, so the string must
                        // equal the map's MapName exactly. It also needs trialOneSolved to have
                        // been set by other code first.
                        if (chapterBooleans["trialOneSolved"] && !chapterBooleans["clearedTrialOneScenePlayed"] && currentMap.MapName == "Musical Trial Two")
                        {
                            chapterBooleans["clearedTrialOneScenePlayed"] = true;
                            effectsManager.ClearDialogue();
                            chapterOneScenes = ChapterOneScenes.ClearedTrialOneScene;
                            state = GameState.Cutscene;
                        }

                        if (!chapterBooleans["skipTrialScenePlayed"] && currentMap.MapName == "663 Trials Later")
                        {
                            // This works like the trial-one trigger: it is keyed on the map name
                            // and plays once because of its flag.
                            chapterBooleans["skipTrialScenePlayed"] = true;
                            effectsManager.ClearDialogue();
                            chapterOneScenes = ChapterOneScenes.SkipTrialCutscene;
                            state = GameState.Cutscene;
                        }

                        // Dropping through the trapdoor backstage lands Daryl in the waiting room.
                        if (fallingOffMap && currentMap is Backstage)
                        {
                            // No chapter flag guards this trigger. It depends only on
                            // fallingOffMap and on the current map being Backstage.
                            effectsManager.ClearDialogue();
                            chapterOneScenes = ChapterOneScenes.ManagerTrapDoorScene;
                            state = GameState.Cutscene;
                        }

                        // This runs after every trigger, including on a frame where a trigger has
                        // just switched state to Cutscene.
                        UpdatePlay();
                        break;

                    case GameState.arena:
                        UpdateArena();
                        break;
                }
            }
        }

        /// <summary>
        /// The base runs first, then this switch overrides currentScene. The switch has a case for
        /// every ChapterOneScenes member.
        /// </summary>
        public override void SetCurrentScene()
        {
            base.SetCurrentScene();
            switch (chapterOneScenes)
            {
                case ChapterOneScenes.JanitorNewRound:
                    currentScene = janitorNewRound;
                    break;
                case ChapterOneScenes.JanitorCutscene:
                    currentScene = janitorCutscene;
                    break;
                case ChapterOneScenes.FinishingHairOfGold:
                    currentScene = finishingHairOfGold;
                    break;
                case ChapterOneScenes.BeethovenFallsIntoWaitingRoom:
                    currentScene = beethovenFallsIntoWaitingRoom;
                    break;
                case ChapterOneScenes.ClearedTrialOneScene:
                    currentScene = clearedTrialOneScene;
                    break;
                case ChapterOneScenes.SkipTrialCutscene:
                    currentScene = skipTrialCutscene;
                    break;
                case ChapterOneScenes.ManagerTrapDoorScene:
                    currentScene = managerTrapDoorScene;
                    break;
            }
        }

        public override void AddNPCs()
        {
            // The base NPCs are added before this chapter's own NPCs.
            base.AddNPCs();

            // Paul and Alan run their business out of their locker in North Hall.
            if (!nPCs.ContainsKey("Paul"))
            {
                // Paul carries hairOfGold. The Hair of Gold trigger in Update depends on comparing
                // against exactly this object. Paul and Alan stand 280 units apart on the same
                // North Hall row.
                paul = new NPC(game.NPCSprites["Paul"], new List<string>() { "Time is money, Junior Baby Intern." }, hairOfGold,
                    new Rectangle(2880, 292, 516, 388), player, game.Font, game, "North Hall", "Paul", false);
                AddNPC("Paul", paul);

                alan = new NPC(game.NPCSprites["Alan"], new List<string>() { "Don't forget to check the Employee Task List by our locker." }, bookSprayQuest,
                    new Rectangle(2600, 292, 516, 388), player, game.Font, game, "North Hall", "Alan", false);
                // This makes Alan face the opposite way from Paul's default.
                alan.FacingRight = true;
                AddNPC("Alan", alan);
            }

            if (!nPCs.ContainsKey("The Princess"))
            {
                princess = new Princess(game.NPCSprites["The Princess"], new List<string>() { "" },
                    new Rectangle(384, -30, 516, 388), player, game.Font, game, "Princess' Room", "The Princess", false);
                AddNPC("The Princess", princess);
            }

            if (!nPCs.ContainsKey("Deaf Beethoven"))
            {
                // The dictionary key is "Deaf Beethoven" while the sprite key and name are
                // "Beethoven". The ContainsKey guard above checks the dictionary key, so it must
                // match the key passed to AddNPC, or a new Beethoven would be built every frame.
                beethoven = new NPC(game.NPCSprites["Beethoven"], new List<string>() { "WHAT? SPEAK UP!" },
                    new Rectangle(1100, 290, 516, 388), player, game.Font, game, "Vienna Waiting Room", "Beethoven", false);
                beethoven.displayName = "Deaf Beethoven";
                // Beethoven starts with the "Horn" face instead of his default one.
                beethoven.CurrentDialogueFace = "Horn";
                AddNPC("Deaf Beethoven", beethoven);
            }
        }

        /// <summary>
        /// Adds the NPC and lays its saved state over it.
        /// </summary>
        public void AddNPC(string name, NPC npc)
        {
            // This hands the NPC to the three-argument overload together with the save data's
            // chapterOneNPCWrappers.
            AddNPC(name, npc, game.saveData.chapterOneNPCWrappers);
        }
    }
}
