/*
 * Runs the fifth story chapter on top of the shared Chapter base. Each Update reads the player's
 * state, the current map and a dictionary of named progress flags. When a flag is still false and
 * its trigger holds (a map entered, an NPC talked to, a timer run out, a position reached), it
 * sets the flag, clears pending dialogue and F-button prompts, picks a ChapterFiveScenes value and
 * switches state to Cutscene, and SetCurrentScene then maps that value onto one of the prebuilt
 * scene objects. Yes/no prompts run through effectsManager.UpdateDecision while makingDecision is
 * set and decisions names the question. NPCs are created once per key and, unless the chapter is
 * being reset, overwritten from the chapter-five wrappers in the save data.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// Chapter subclass that keeps its NPCs, quests and cutscenes in fields, so story triggers can
    /// move, re-script or hand them to scenes directly instead of looking them up by key each time.
    /// </summary>
    public class ChapterFive : Chapter   
    {

        /// <summary>
        /// Number of free-play updates to wait after completedFirstQuest turns true before
        /// DarylToMainOffice starts; it only counts down in updates where no dialogue or decision
        /// is open.
        /// </summary>
        int preAnnouncementTimer = 180;
        /// <summary>
        /// Registered under the keys "Fake Paul" and "Fake Alan"; talking to either of them in the
        /// Game state starts CheckingInPaulAndAlan once, and afterwards both have their map names
        /// cleared.
        /// </summary>
        NPC paul;
        NPC alan;
        NPC demonAlan;
        NPC demonTim;
        NPC tim;
        /// <summary>
        /// Built as a TheJanitor with the same dialogue list object as the janitor and placed on
        /// the map named "None".
        /// </summary>
        NPC journalEnthusiastQuestGiver;
        NPC hangerman;
        NPC jp;
        NPC announcement;
        /// <summary>
        /// Update reads this NPC's Talking flag every Game-state frame, both for the first
        /// locker-room visit and for the photo scene.
        /// </summary>
        Princess princess;
        /// <summary>
        /// Update reads this NPC's Talking flag for the first Janitor's Closet visit and later
        /// moves him to Library One when Detention is reached.
        /// </summary>
        TheJanitor janitor;
        EliNPC eli;
        NPC claire;
        NPC ken;
        NPC jason;
        NPC steve;
        /// <summary>
        /// Placed on "The Far Side 2" with new dialogue by MoveScroogeToQuad, together with jason,
        /// claire, steve and ken.
        /// </summary>
        Scrooge scrooge;
        NPC abby;
        Chelsea chelsea;
        NPC beethoven;
        NPC artMerchant;
        NPC pharaohGuardOne;
        NPC pharaohGuardTwo;
        NPC pharaohGuardThree;
        Julius julius;
        Napoleon napoleon;
        /// <summary>
        /// Story quests that InitializeChapter registers in game.AllQuests under their QuestName
        /// and ResetChapter removes again by the same names; a second InitializeChapter without
        /// that Remove would try to add the same names a second time.
        /// </summary>
        public MakingTheRounds makingTheRounds;
        public UhOh uhOh;
        /// <summary>
        /// One instance of each cutscene, created in InitializeChapter and reused every time its
        /// enum value is selected; SetCurrentScene turns the enum value into the matching instance.
        /// </summary>
        ChapterFiveOpening2 CH5Opening2;
        CheckingInPaulAndAlan CheckingInPaulAndAlan;
        CheckingInPrincess CheckingInPrincess;
        CheckingTheJanitor CheckingTheJanitor;
        DarylToMainOffice DarylToMainOffice;
        GettingDetention1 GettingDetention1;
        GettingDetention2 GettingDetention2;
        GettingDetention3 GettingDetention3;
        JpAxisScene JpAxisScene;
        ScroogeAppears ScroogeAppears;
        RobattoDefeated RobattoDefeated;
        RobattoSpawned RobattoSpawned;
        KentDies KentDies;
        RestartChapterFive RestartChapterFive;
        CrownDestroyed CrownDestroyed;
        FinalBossStart FinalBossStart;
        PrincessDefeated PrincessDefeated;
        PrincessDefeated2 PrincessDefeated2;
        LibraryThreeScene LibraryThreeScene;
        PrincessDies PrincessDies;
        GameEnd GameEnd;
        DarylThrownOffMap DarylThrownOffMap;

        /// <summary>
        /// Selects which scene SetCurrentScene installs; every trigger in Update sets this before
        /// it switches state to Cutscene.
        /// </summary>
        public ChapterFiveScenes chapterFiveScenes;
        /// <summary>
        /// Each value has a scene field of the same name; adding a value needs an instance in
        /// InitializeChapter and a case in SetCurrentScene, or SetCurrentScene assigns no scene for
        /// it.
        /// </summary>
        public enum ChapterFiveScenes
        {
            CH5Opening2,
            CheckingInPaulAndAlan,
            CheckingInPrincess,
            CheckingTheJanitor,
            DarylToMainOffice,
            GettingDetention1,
            GettingDetention2,
            GettingDetention3,
            RobattoDefeated,
            RobattoSpawned,
            KentDies,
            RestartChapterFive,
            CrownDestroyed,
            FinalBossStart,
            PrincessDefeated,
            PrincessDefeated2,
            LibraryThreeScene,
            JpAxisScene,
            ScroogeAppears,
            DarylThrownOffMap,
            PrincessDies,
            GameEnd
        };

        /// <summary>
        /// Names the yes/no question that Update shows while makingDecision is true; none means no
        /// question, and both answers set it back to none.
        /// </summary>
        public Decisions decisions;
        public enum Decisions
        {
            none,
            goToOffice,
            timeTravel
        };

        /// <summary>
        /// InitializeChapter runs after the base constructor and reads game and player to build the
        /// flags, register the quests and create the scenes, so the chapter is usable as soon as it
        /// is constructed.
        /// </summary>
        public ChapterFive(Game1 g, Player p, HUD nHud, Cursor cur, Camera cam)
            : base(g, p, nHud, cur, cam)
        {
            InitializeChapter();
        }

        /// <summary>
        /// Per-frame driver. A dead or self-destructed player gets a reduced path; otherwise,
        /// unless the player is levelling up, the base update, cursor and NPC registration run and
        /// the state switch handles the Game and arena states.
        /// </summary>
        public override void Update()
        {
            // While dead or self-destructed, the player keeps updating until the current chapter's
            // state reaches GameState.dead; only after a self-destruct do the map and camera also
            // keep running.
            if (player.playerState == Player.PlayerState.dead || player.selfDestructed)
            {
                base.Update();
                // The check uses game.CurrentChapter.state, not this object's own state field.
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

            // Turns the locker room's door to the janitor back on every frame, so anything that
            // disables ToJanitor.IsUseable only holds until the next update.
            if (!PrincessLockerRoom.ToJanitor.IsUseable)
            {
                PrincessLockerRoom.ToJanitor.IsUseable = true;
            }

            // This condition is the exact opposite of the dead/self-destruct check above, so one
            // frame never runs base.Update twice; while levelling up neither branch runs and the
            // chapter is frozen.
            if (!player.LevelingUp && player.playerState != Player.PlayerState.dead && !player.selfDestructed)
            {
                base.Update();
                cursor.Update();
                // AddNPCs runs every frame, but the ContainsKey checks in AddCH5NPCs make repeat
                // calls add nothing once each group exists; it must run before the switch because
                // the triggers read princess, janitor, paul and alan, which stay null until then.
                AddNPCs();
                game.SideQuestManager.AddNPCs();

                switch (state)
                {
                    case GameState.Game:

                        // NPCs, side quests and the camera update even while dialogue is open;
                        // only the player, HUD and map wait for it further down.
                        UpdateNPCs();
                        game.SideQuestManager.Update();
                        camera.StartUpdate(player, game, currentMap);

                        // The first talk with the princess inside PrincessLockerRoom becomes the
                        // CheckingInPrincess scene. Talking, dialogue and both F-button lists are
                        // cleared first so the cutscene does not start over an open dialogue box,
                        // and the flag keeps it from playing again.
                        if (!chapterBooleans["princessVisited"] && princess.Talking && currentMap is PrincessLockerRoom)
                        {
                            chapterBooleans["princessVisited"] = true;
                            talkingToNPC = false;
                            princess.Talking = false;
                            effectsManager.ClearDialogue();
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            chapterFiveScenes = ChapterFiveScenes.CheckingInPrincess;
                            state = GameState.Cutscene;
                        }
                        else if (game.photoManager.CanPlayCutscene() && princess.Talking)
                        {
                            // Later talks, or a talk on another map, go to the side-quest photo
                            // scene when photoManager allows one, passing the princess's current
                            // dialogue face; this branch sets no flag, so it can run again on
                            // every talk.
                            talkingToNPC = false;
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            princess.Talking = false; 
                            effectsManager.ClearDialogue();
                            game.SideQuestManager.StartPrincessPhotoScene(princess.CurrentDialogueFace);
                        }

                        // Same pattern as the princess: the first talk with the janitor inside
                        // JanitorCloset becomes CheckingTheJanitor and is never replayed.
                        if (!chapterBooleans["janitorVisited"] && janitor.Talking && currentMap is JanitorCloset)
                        {
                            chapterBooleans["janitorVisited"] = true;
                            talkingToNPC = false;
                            janitor.Talking = false;
                            effectsManager.ClearDialogue();
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            chapterFiveScenes = ChapterFiveScenes.CheckingTheJanitor;
                            state = GameState.Cutscene;
                        }

                        if (!chapterBooleans["paulVisited"])
                        {
                            // Talking to either of the pair triggers the same scene once; both
                            // Talking flags are cleared so neither keeps a dialogue box open under
                            // the cutscene.
                            if (paul.Talking || alan.Talking)
                            {
                                chapterBooleans["paulVisited"] = true;
                                talkingToNPC = false;
                                paul.Talking = false;
                                alan.Talking = false;
                                effectsManager.ClearDialogue();
                                effectsManager.foregroundFButtonRecs.Clear();
                                effectsManager.fButtonRecs.Clear();
                                chapterFiveScenes = ChapterFiveScenes.CheckingInPaulAndAlan;
                                state = GameState.Cutscene;
                            }
                        }

                        // Runs once after the pair has been visited and only when the player is
                        // anywhere but North Hall, where both start; their map names are cleared
                        // and the side-quest manager returns its own Paul and Alan.
                        if (!chapterBooleans["returnedRealPaulAndAlan"] && chapterBooleans["paulVisited"] && !(currentMap is NorthHall))
                        {
                            chapterBooleans["returnedRealPaulAndAlan"] = true;
                            paul.MapName = string.Empty;
                            alan.MapName = string.Empty;
                            game.SideQuestManager.ReturnPaulAndAlanAfterTimeTravelQuest();
                        }

                        // This trigger sets no flag of its own, so GettingDetention2 is requested
                        // on every Game-state frame spent in MainOffice until enteredDetention is
                        // set when Detention is reached.
                        if (!chapterBooleans["enteredDetention"] && currentMap is MainOffice)
                        {
                            effectsManager.ClearDialogue();
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            chapterFiveScenes = ChapterFiveScenes.GettingDetention2;
                            state = GameState.Cutscene;
                        }

                        // Reaching Detention plays GettingDetention3 once and also re-scripts the
                        // janitor: he is moved to Library One facing right, his dialogue is
                        // replaced and a one-line random dialogue entry is added.
                        if (!chapterBooleans["enteredDetention"] && currentMap is Detention)
                        {
                            chapterBooleans["enteredDetention"] = true;
                            effectsManager.ClearDialogue();
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            chapterFiveScenes = ChapterFiveScenes.GettingDetention3;
                            state = GameState.Cutscene;

                            janitor.MapName = "Library One";
                            janitor.PositionX = 1547;
                            janitor.PositionY = 270;
                            // Called after PositionX and PositionY change so the NPC's rectangle
                            // matches the new position; MoveScroogeToQuad uses the same order.
                            janitor.UpdateRecAndPosition();
                            janitor.FacingRight = true;
                            janitor.ClearDialogue();
                            janitor.Dialogue.Add("That bastard ran up ahead. I wasn't about to go in there and get killed by whatever's up there. You ready to put an end to this, Daryl?");
                            janitor.randomDialogue.Add(new List<string>{"I'm right behind you."});
                        }

                        // The JP scene waits until the map's jpArriveTimer has run out and the
                        // centre of the player's vital rectangle is strictly between x 1110 and
                        // 1320; a centre at 1200 triggers it, while 1110 or 1320 do not. Because
                        // && short-circuits, the cast to AxisOfLiterature2 only runs after the is
                        // check has passed.
                        if (!chapterBooleans["jpAppearsScenePlayed"] && currentMap is AxisOfLiterature2 && ((AxisOfLiterature2)currentMap).jpArriveTimer <= 0)
                        {
                            if (player.VitalRec.Center.X > 1110)
                            {
                                if (player.VitalRec.Center.X < 1320)
                                {
                                    chapterBooleans["jpAppearsScenePlayed"] = true;
                                    effectsManager.ClearDialogue();
                                    effectsManager.foregroundFButtonRecs.Clear();
                                    effectsManager.fButtonRecs.Clear();
                                    chapterFiveScenes = ChapterFiveScenes.JpAxisScene;
                                    state = GameState.Cutscene;
                                }
                            }
                        }

                        // Each of these map-entry triggers fires once, on the first Game-state
                        // frame in which the current map is of the given type.
                        if (!chapterBooleans["kentDiesPlayed"] && currentMap is LibraryTwo)
                        {
                            chapterBooleans["kentDiesPlayed"] = true;
                            effectsManager.ClearDialogue();
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            chapterFiveScenes = ChapterFiveScenes.KentDies;
                            state = GameState.Cutscene;
                        }

                        if (!chapterBooleans["libraryThreeEntered"] && currentMap is LibraryThree)
                        {
                            chapterBooleans["libraryThreeEntered"] = true;
                            effectsManager.ClearDialogue();
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            chapterFiveScenes = ChapterFiveScenes.LibraryThreeScene;
                            state = GameState.Cutscene;
                        }

                        // Entering LibraryFour plays the PrincessDefeated2 scene.
                        if (!chapterBooleans["libraryFourEntered"] && currentMap is LibraryFour)
                        {
                            chapterBooleans["libraryFourEntered"] = true;
                            effectsManager.ClearDialogue();
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            chapterFiveScenes = ChapterFiveScenes.PrincessDefeated2;
                            state = GameState.Cutscene;
                        }

                        if (!chapterBooleans["princessDiesPlayed"] && currentMap is ElisOffice)
                        {
                            chapterBooleans["princessDiesPlayed"] = true;
                            effectsManager.ClearDialogue();
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            chapterFiveScenes = ChapterFiveScenes.PrincessDies;
                            state = GameState.Cutscene;
                        }

                        // The check reads the flags through game.ChapterFive.ChapterBooleans but
                        // writes gameEndPlayed into this object's chapterBooleans; it stops firing
                        // once the dictionary it reads shows gameEndPlayed as true.
                        if (game.ChapterFive.ChapterBooleans["eliDefeated"] && !game.ChapterFive.ChapterBooleans["gameEndPlayed"])
                        {
                            chapterBooleans["gameEndPlayed"] = true;
                            effectsManager.ClearDialogue();
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            chapterFiveScenes = ChapterFiveScenes.GameEnd;
                            state = GameState.Cutscene;
                        }

                        // While a question is open, UpdateDecision is called every frame with its
                        // text; 1 takes the branch that starts a cutscene, 2 cancels, and any
                        // other value leaves the question open for the next frame.
                        if (makingDecision && makingDecision)
                        {
                            switch (decisions)
                            {
                                case (Decisions.goToOffice):
                                    int choice = effectsManager.UpdateDecision("Only an act of incredible science or a wonderous plot hole could undo what is about to happen. Otherwise, there is no turning back.\nAre you sure you want to proceed?", null, null);
                                    if (choice == 1)
                                    {
                                            // makingDecision and decisions are cleared before the
                                            // scene starts, so the prompt is not shown again when
                                            // play returns to the Game state.
                                            makingDecision = false;
                                            decisions = Decisions.none;
                                            chapterBooleans["movedToOffice"] = true;
                                            state = GameState.Cutscene;
                                            chapterFiveScenes = ChapterFiveScenes.GettingDetention1;
                                    }
                                    else if (choice == 2)
                                    {
                                        // Declining only clears the dialogue and closes the
                                        // question, with no flag changed, so the same choice can
                                        // be offered again later.
                                        effectsManager.ClearDialogue();
                                        decisions = Decisions.none;
                                        makingDecision = false;
                                    }
                                    break;

                                case(Decisions.timeTravel):
                                    int timeChoice = effectsManager.UpdateDecision("Hop into the Time Portal?\n\n(This will restart your day, back to when things hadn't gone to Hell.)", null, null);
                                    if (timeChoice == 1)
                                    {
                                        // Accepting queues RestartChapterFive; declining works
                                        // exactly as for the office question.
                                        makingDecision = false;
                                        decisions = Decisions.none;
                                        state = GameState.Cutscene;
                                        chapterFiveScenes = ChapterFiveScenes.RestartChapterFive;
                                    }
                                    else if (timeChoice == 2)
                                    {
                                        effectsManager.ClearDialogue();
                                        decisions = Decisions.none;
                                        makingDecision = false;
                                    }
                                    break;
                            }
                        }

                        // The player, the second player in co-op, the HUD and the map only update
                        // while no dialogue or decision is open, so the world pauses behind them;
                        // preAnnouncementTimer pauses too because it sits inside this block.
                        if (!TalkingToNPC && !makingDecision)
                        {
                            player.Update();
                            if (game.coOpMode)
                            {
                                Game1.g.Player2.Update();
                            }
                            hud.StartUpdate();
                            currentMap.Update();
                            // The player's enemy list is refreshed from the map after the map
                            // updates, so it reflects enemies spawned or removed this frame.
                            player.Enemies = currentMap.EnemiesInMap;

                            if (chapterBooleans["completedFirstQuest"] && !chapterBooleans["announcementPlayed"])
                            {
                                // Starting at 180, the timer reaches 0 after 180 counted frames
                                // and only passes the < 0 test on the 181st, when it becomes -1.
                                preAnnouncementTimer--;
                                if (preAnnouncementTimer < 0)
                                {
                                    chapterBooleans["announcementPlayed"] = true;
                                    effectsManager.ClearDialogue();
                                    effectsManager.foregroundFButtonRecs.Clear();
                                    effectsManager.fButtonRecs.Clear();
                                    chapterFiveScenes = ChapterFiveScenes.DarylToMainOffice;
                                    state = GameState.Cutscene;
                                }
                            }


                            // Portals are only checked if nothing earlier this frame has switched
                            // to Cutscene, so a story trigger wins over a map change on the same
                            // frame.
                            if (state == GameState.Game)
                            {
                                // CheckPortals reports no portal as the text "null", so the
                                // comparison is against that string and not against a null
                                // reference.
                                string nextMapName = currentMap.CheckPortals();
                                if (nextMapName != "null")
                                {
                                    nextMap = nextMapName;
                                    state = GameState.ChangingMaps;
                                }
                            }
                        }

                        break;
                    // In the arena the side-quest manager always updates, but the player only
                    // moves while the current dwarves-and-druids challenge is in its game state;
                    // the HUD, map and camera keep running, and portals are checked without the
                    // Cutscene guard used in Game.
                    case GameState.arena:
                        game.SideQuestManager.Update();
                        if (!TalkingToNPC && !makingDecision)
                        {
                            if (game.dwarvesDruidsChallengeManager.currentChallenge.state == DwarvesDruidsChallenge.State.game)
                            {
                                player.Update();
                                if (game.coOpMode)
                                {
                                    Game1.g.Player2.Update();
                                }
                            }
                            hud.StartUpdate();

                            currentMap.Update();
                            camera.StartUpdate(player, game, currentMap);
                            player.Enemies = currentMap.EnemiesInMap;

                            string nextMapName = currentMap.CheckPortals();
                            if (nextMapName != "null")
                            {
                                nextMap = nextMapName;
                                state = GameState.ChangingMaps;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Moves jason, claire, steve, ken and scrooge to fixed spots on "The Far Side 2" and gives
        /// jason, ken and scrooge new single-line dialogue.
        /// </summary>
        public void MoveScroogeToQuad()
        {
            // jason's map name is the only guard, so the move runs once; if jason is already
            // there, the others are left where they are.
            if (jason.MapName != "The Far Side 2")
            {
                jason.PositionX = 4415;
                jason.PositionY = -2633;
                jason.FacingRight = false;
                jason.UpdateRecAndPosition();
                jason.MapName = "The Far Side 2";
                jason.ClearDialogue();
                jason.Dialogue.Add("The Far Side! Of course! Now to uncover the haunted truth of why students aren't allowed here.");

                claire.PositionX = 4167;
                claire.PositionY = -2628;
                claire.FacingRight = true;
                claire.UpdateRecAndPosition();
                claire.MapName = "The Far Side 2";

                steve.PositionX = 3924;
                steve.PositionY = -2620;
                steve.FacingRight = true;
                steve.UpdateRecAndPosition();
                steve.MapName = "The Far Side 2";

                ken.PositionX = 3457;
                ken.PositionY = -2620;
                ken.FacingRight = true;
                ken.UpdateRecAndPosition();
                ken.MapName = "The Far Side 2";
                ken.ClearDialogue();
                ken.Dialogue.Add("Huh... Wonder why we ended up here? Something must be screwed up back at HQ...");

                scrooge.PositionX = 4601;
                scrooge.PositionY = -2620;
                scrooge.FacingRight = true;
                scrooge.UpdateRecAndPosition();
                scrooge.MapName = "The Far Side 2";
                scrooge.ClearDialogue();
                scrooge.Dialogue.Add("What is this? Where are we? A park? Damn these portals!");
            }
        }

        /// <summary>
        /// Runs the base version first, then sets currentScene to the instance matching
        /// chapterFiveScenes; all twenty-two enum values have a case, so any value Update picks
        /// leaves one of this chapter's scenes in place.
        /// </summary>
        public override void SetCurrentScene()
        {
            base.SetCurrentScene();
            switch (chapterFiveScenes)
            {
                case ChapterFiveScenes.CH5Opening2:
                    currentScene = CH5Opening2;
                    break;
                case ChapterFiveScenes.CheckingInPaulAndAlan:
                    currentScene = CheckingInPaulAndAlan;
                    break;
                case ChapterFiveScenes.CheckingTheJanitor:
                    currentScene = CheckingTheJanitor;
                    break;
                case ChapterFiveScenes.CheckingInPrincess:
                    currentScene = CheckingInPrincess;
                    break;
                case ChapterFiveScenes.DarylToMainOffice:
                    currentScene = DarylToMainOffice;
                    break;
                case ChapterFiveScenes.GettingDetention1:
                    currentScene = GettingDetention1;
                    break;
                case ChapterFiveScenes.GettingDetention2:
                    currentScene = GettingDetention2;
                    break;
                case ChapterFiveScenes.GettingDetention3:
                    currentScene = GettingDetention3;
                    break;
                case ChapterFiveScenes.RobattoDefeated:
                    currentScene = RobattoDefeated;
                    break;
                case ChapterFiveScenes.RobattoSpawned:
                    currentScene = RobattoSpawned;
                    break;
                case ChapterFiveScenes.KentDies:
                    currentScene = KentDies;
                    break;
                case ChapterFiveScenes.RestartChapterFive:
                    currentScene = RestartChapterFive;
                    break;
                case ChapterFiveScenes.CrownDestroyed:
                    currentScene = CrownDestroyed;
                    break;
                case ChapterFiveScenes.FinalBossStart:
                    currentScene = FinalBossStart;
                    break;
                case ChapterFiveScenes.PrincessDefeated:
                    currentScene = PrincessDefeated;
                    break;
                case ChapterFiveScenes.PrincessDefeated2:
                    currentScene = PrincessDefeated2;
                    break;
                case ChapterFiveScenes.LibraryThreeScene:
                    currentScene = LibraryThreeScene;
                    break;
                case ChapterFiveScenes.JpAxisScene:
                    currentScene = JpAxisScene;
                    break;
                case ChapterFiveScenes.ScroogeAppears:
                    currentScene = ScroogeAppears;
                    break;
                case ChapterFiveScenes.DarylThrownOffMap:
                    currentScene = DarylThrownOffMap;
                    break;
                case ChapterFiveScenes.PrincessDies:
                    currentScene = PrincessDies;
                    break;
                case ChapterFiveScenes.GameEnd:
                    currentScene = GameEnd;
                    break;
            }
        }

        /// <summary>
        /// Drawing is left entirely to the base class; this chapter adds nothing of its own.
        /// </summary>
        public override void Draw(SpriteBatch s, Camera camera)
        {
            base.Draw(s, camera);
        }

        /// <summary>
        /// Registers npc under name, then, unless resetting, copies the stored state of every save
        /// wrapper whose npcName matches onto it. With resetting true the NPC keeps its constructor
        /// values, which is how ResetChapter avoids reloading the save.
        /// </summary>
        public void AddNPC(string name, NPC npc, bool resetting)
        {
            NPCs.Add(name, npc);
            if (!resetting)
            {
                // With no chapter-five wrappers in the save data, every NPC keeps its constructor
                // values.
                if (game.saveData.chapterFiveNPCWrappers != null)
                {
                    // The loop does not stop at the first match, so if several wrappers share a
                    // name the last one's values stay on the NPC.
                    for (int i = 0; i < game.saveData.chapterFiveNPCWrappers.Count; i++)
                    {
                        if (name == game.saveData.chapterFiveNPCWrappers[i].npcName)
                        {
                            // The quest branch is tested first, so a wrapper with both a questName
                            // and trenchCoat set restores the quest and never the shop fields.
                            if (game.saveData.chapterFiveNPCWrappers[i].questName != null)
                            {
                                npc.Dialogue = game.saveData.chapterFiveNPCWrappers[i].dialogue;
                                npc.QuestDialogue = game.saveData.chapterFiveNPCWrappers[i].questDialogue;
                                npc.DialogueState = game.saveData.chapterFiveNPCWrappers[i].dialogueState;
                                npc.FacingRight = game.saveData.chapterFiveNPCWrappers[i].facingRight;
                                // The saved questName is looked up in game.AllQuests, so the quest
                                // it names must already be registered; InitializeChapter registers
                                // this chapter's two quests in the constructor, before any NPC is
                                // added.
                                npc.Quest = game.AllQuests[game.saveData.chapterFiveNPCWrappers[i].questName];
                                npc.AcceptedQuest = game.saveData.chapterFiveNPCWrappers[i].acceptedQuest;
                                npc.MapName = game.saveData.chapterFiveNPCWrappers[i].mapName;
                                npc.canTalk = game.saveData.chapterFiveNPCWrappers[i].canTalk;
                                npc.PositionX = game.saveData.chapterFiveNPCWrappers[i].positionX;
                                npc.PositionY = game.saveData.chapterFiveNPCWrappers[i].positionY;
                                // RecX and RecY get the saved position as well, so the NPC's
                                // rectangle starts at the restored spot without waiting for a
                                // position update.
                                npc.RecX = game.saveData.chapterFiveNPCWrappers[i].positionX;
                                npc.RecY = game.saveData.chapterFiveNPCWrappers[i].positionY;
                            }
                            else if (!game.saveData.chapterFiveNPCWrappers[i].trenchCoat)
                            {
                                // Entries without a quest and not marked trenchCoat restore plain
                                // state and clear any quest the constructor may have set.
                                npc.Dialogue = game.saveData.chapterFiveNPCWrappers[i].dialogue;
                                npc.QuestDialogue = null;
                                npc.DialogueState = game.saveData.chapterFiveNPCWrappers[i].dialogueState;
                                npc.FacingRight = game.saveData.chapterFiveNPCWrappers[i].facingRight;
                                npc.Quest = null;
                                npc.AcceptedQuest = false;
                                npc.MapName = game.saveData.chapterFiveNPCWrappers[i].mapName;
                                npc.canTalk = game.saveData.chapterFiveNPCWrappers[i].canTalk;
                                npc.PositionX = game.saveData.chapterFiveNPCWrappers[i].positionX;
                                npc.PositionY = game.saveData.chapterFiveNPCWrappers[i].positionY;
                                npc.RecX = game.saveData.chapterFiveNPCWrappers[i].positionX;
                                npc.RecY = game.saveData.chapterFiveNPCWrappers[i].positionY;
                            }
                            else
                            {
                                // Entries marked trenchCoat also restore SoldOut and canShop,
                                // which needs the NPC to be a TrenchcoatKid for the casts to
                                // succeed.
                                npc.Dialogue = game.saveData.chapterFiveNPCWrappers[i].dialogue;
                                npc.QuestDialogue = null;
                                npc.DialogueState = game.saveData.chapterFiveNPCWrappers[i].dialogueState;
                                npc.FacingRight = game.saveData.chapterFiveNPCWrappers[i].facingRight;
                                npc.Quest = null;
                                npc.AcceptedQuest = false;
                                ((TrenchcoatKid)npc).SoldOut = game.saveData.chapterFiveNPCWrappers[i].trenchcoatSoldOut;
                                ((TrenchcoatKid)npc).canShop = game.saveData.chapterFiveNPCWrappers[i].canShop;
                                npc.MapName = game.saveData.chapterFiveNPCWrappers[i].mapName;
                                npc.canTalk = game.saveData.chapterFiveNPCWrappers[i].canTalk;
                                npc.PositionX = game.saveData.chapterFiveNPCWrappers[i].positionX;
                                npc.PositionY = game.saveData.chapterFiveNPCWrappers[i].positionY;
                                npc.RecX = game.saveData.chapterFiveNPCWrappers[i].positionX;
                                npc.RecY = game.saveData.chapterFiveNPCWrappers[i].positionY;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called every Update: base registration runs, then the chapter's own NPCs with the save
        /// restore turned on.
        /// </summary>
        public override void AddNPCs()
        {
            base.AddNPCs();
            AddCH5NPCs(false);
        }

        /// <summary>
        /// Each group is created only when its first key is missing, so every call after the first
        /// adds nothing; resetting is passed straight to AddNPC, which decides whether saved state
        /// is applied.
        /// </summary>
        public void AddCH5NPCs(bool resetting)
        {
            // base.AddNPCs also runs here, so ResetChapter, which calls this method directly,
            // still gets the base NPCs.
            base.AddNPCs();

            // Only "Fake Paul" is checked, so the pair is always added together.
            if (!NPCs.ContainsKey("Fake Paul"))
            {
                paul = new NPC(game.NPCSprites["Paul"], new List<string> { "There you are!" }, new Rectangle(2880, 292, 516, 388), player, game.Font, game, "North Hall", "Paul", false, "student_male");
                AddNPC("Fake Paul", paul, resetting);
                alan = new NPC(game.NPCSprites["Alan"], new List<string> { "There you are!" }, new Rectangle(2730, 292, 516, 388), player, game.Font, game, "North Hall", "Alan", false, "student_male");
                AddNPC("Fake Alan", alan, resetting);
            }

            if (!NPCs.ContainsKey("The Janitor"))
            {
                //The Janitor
                List<string> d75 = new List<string>();
                d75.Add("I have a cutscene");
                // Talking to him in the Janitor's Closet is turned into CheckingTheJanitor by
                // Update the first time, before this line is ever reached.
                janitor = new TheJanitor(game.NPCSprites["The Janitor"], d75, new Rectangle(670, 270, 516, 388), player, game.Font, game, "Janitor's Closet", "The Janitor", false);
                janitor.FacingRight = false;
                AddNPC("The Janitor", janitor, resetting);

                journalEnthusiastQuestGiver = new TheJanitor(game.NPCSprites["Journal Enthusiast"], d75, new Rectangle(670, 270, 516, 388), player, game.Font, game, "None", "Journal Enthusiast", false);
                AddNPC("Journal Enthusiast Quest Giver", journalEnthusiastQuestGiver, resetting);
            }

            // scrooge, ken and jason start on the map "None" and claire and steve on "The Far Side
            // 2"; MoveScroogeToQuad later repositions all five. Four of them are built with
            // Game1.g.Player instead of the player field.
            if (!NPCs.ContainsKey("Scrooge"))
            {
                scrooge = new Scrooge(game.NPCSprites["Ebenezer Scrooge"], new List<string>(), new Rectangle(1073, 395, 516, 388), player, game.Font, game, "None", "Ebenezer Scrooge", false);
                scrooge.FacingRight = false;
                AddNPC("Scrooge", scrooge, resetting);

                ken = new NPC(game.NPCSprites["Ken Speercy"], new List<string>(), new Rectangle(531, 376, 516, 388), Game1.g.Player, game.Font, game, "None", "Ken Speercy", false, "student_male");
                ken.FacingRight = true;
                AddNPC("Ken", ken, resetting);

                jason = new NPC(game.NPCSprites["Jason Mysterio"], new List<string>(), new Rectangle(918, 395, 516, 388), Game1.g.Player, game.Font, game, "None", "Jason Mysterio", false, "student_male");
                jason.FacingRight = true;
                AddNPC("Jason", jason, resetting);

                claire = new NPC(game.NPCSprites["Claire Voyant"], new List<string>(), new Rectangle(565, 258, 516, 388), Game1.g.Player, game.Font, game, "The Far Side 2", "Claire Voyant", false, "student_male");
                claire.FacingRight = false;
                AddNPC("Claire", claire, resetting);

                steve = new NPC(game.NPCSprites["Steve Pantski"], new List<string>(), new Rectangle(238, 240, 516, 388), Game1.g.Player, game.Font, game, "The Far Side 2", "Steve Pantski", false, "student_male");
                steve.FacingRight = true;
                AddNPC("Steve", steve, resetting);
            }

            if (!NPCs.ContainsKey("The Princess"))
            {
                List<string> d111 = new List<string>();
                d111.Add("");
                // The princess starts in "Princess' Room"; Update only starts her first-visit
                // scene while the current map is PrincessLockerRoom.
                princess = new Princess(game.NPCSprites["The Princess"], d111, new Rectangle(384, -30, 516, 388), player, game.Font, game, "Princess' Room", "The Princess", false);
                AddNPC("The Princess", princess, resetting);
            }

            if (!NPCs.ContainsKey("Announcement"))
            {
                announcement = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(384, -30, 516, 388), player, game.Font, game, null, "Announcement", false, "student_male");
                AddNPC("Announcement", announcement, resetting);
            }
            
            if (!NPCs.ContainsKey("Principal Hangerman"))
            {
                List<string> d111 = new List<string>();
                d111.Add("");
                // Hangerman is placed in "Main Office", the map whose entry Update turns into
                // GettingDetention2.
                hangerman = new NPC(game.NPCSprites["Principal Hangerman"], d111, new Rectangle(1562, 317, 516, 388), player, game.Font, game, "Main Office", "Principal Hangerman", false, "student_male");
                hangerman.FacingRight = false;
                AddNPC("Principal Hangerman", hangerman, resetting);
            }

            if (!NPCs.ContainsKey("Eli Bavarius"))
            {
                List<string> d111 = new List<string>();
                d111.Add("");
                eli = new EliNPC(game.NPCSprites["Eli Bavarius"], d111, new Rectangle(1310, 272, 516, 388), player, game.Font, game, "Eli's Office", "Eli Bavarius", false);
                eli.FacingRight = true;
                AddNPC("Eli Bavarius", eli, resetting);
            }

            if (!NPCs.ContainsKey("Abby"))
            {
                // The two string parts are joined into a single dialogue line, not two.
                abby = new NPC(game.NPCSprites["Abby"], new List<string> { "Daryl! Can you believe what happened at the football game on Friday? It's so awful. And to top it all off, our coach being arrested... " +
                    "the school is missing an entire team now. What are we supposed to do?"}, new Rectangle(2740, 251, 516, 388), Game1.g.Player, game.Font, game, "Upstairs", "Abby", false, "student_male");
                abby.FacingRight = true;
                AddNPC("Abby", abby, resetting);
            }

            if (!NPCs.ContainsKey("Beethoven"))
            {
                List<string> d111 = new List<string>();
                d111.Add("Mmmm, yes. You again. Why don't you scurry along and leave me be?");
                beethoven = new NPC(game.NPCSprites["Beethoven"], d111, new Rectangle(1100, 290, 516, 388), player, game.Font, game, "The Stage", "Beethoven", false, "student_male");
                // Sets the face shown with this NPC's dialogue.
                beethoven.CurrentDialogueFace = "Horn";
                AddNPC("Beethoven", beethoven, resetting);
            }

            // The art merchant's lines depend on chapter one's flags, checked in this order:
            // painting sold, then talked to the dealer, else the two default lines. The choice is
            // made once, when the NPC is first created, so later changes to those flags do not
            // update it, and a matching save wrapper replaces it through AddNPC.
            if (!NPCs.ContainsKey("Art Merchant"))
            {
                List<string> d111 = new List<string>();
                if (game.ChapterOne.ChapterBooleans["soldPaintingToArtDealer"])
                {
                    d111.Add("Ooooh! My little favorite seller of beautiful arts! That painting is looking quite gorgeous in my abode sir, many thanks once again!");
                }
                else if (game.ChapterOne.ChapterBooleans["talkedToArtDealer"])
                {
                    d111.Add("That scam artist that you sold your painting to has since made a FORTUNE off of reselling it, and has likely retired somewhere far away and quite luxurious.");
                    d111.Add("I do hope you learn a lesson from this, and are more careful about who you trust.");
                }
                else
                {
                    d111.Add("Mmmm yes, yes, hello. I am very sorry, but I do not have time to speak with you. I'm currently looking for additions to my Da Vinci collection.");
                    d111.Add("If you know of anyone in possession of a Da Vinci work, please do send him my way. I'd be willing to purchase it for $1,000,000. Negotiable, of course...mmhm, quite.");
                }
                artMerchant = new NPC(game.NPCSprites["Percy von Lugsworth"], d111, new Rectangle(2000, 293, 516, 388), player, game.Font, game, "Art Gallery", "Percy von Lugsworth", false, "student_male");
                artMerchant.FacingRight = false;
                AddNPC("Art Merchant", artMerchant, resetting);
            }

            if (!NPCs.ContainsKey("Julius"))
            {
                List<string> d111 = new List<string>();
                d111.Add("Stay for as long as you desire, Daryl. There's no stopping this party caravan!");
                julius = new Julius(game.NPCSprites["Julius Caesar"], d111, new Rectangle(132, -807, 516, 388), player, game.Font, game, "Limbo", "Julius Caesar", false);
                julius.FacingRight = true;
                // julius is marked as having already given the toga.
                julius.GaveToga = true;
                AddNPC("Julius", julius, resetting);
                // PositionY is set after AddNPC here, so it overrides any positionY restored from
                // the save, whereas napoleon's is set before AddNPC and a saved value replaces it.
                julius.PositionY = -807;
            }

            if (!NPCs.ContainsKey("Napoleon"))
            {
                List<string> d111 = new List<string>();
                d111.Add("Zis place isn't as bad as I thought it would be, I suppose...");
                napoleon = new Napoleon(game.NPCSprites["Napoleon"], d111, new Rectangle(266, -849, 516, 388), player, game.Font, game, "Limbo", "Napoleon", false);
                napoleon.FacingRight = false;
                napoleon.PositionY = -849;
                AddNPC("Napoleon", napoleon, resetting);
            }

            // All three guards are added under a single check of "Pharaoh Guard 1"; the first and
            // third share the "Pharaoh Guard" sprite and name.
            if (!NPCs.ContainsKey("Pharaoh Guard 1"))
            {
                List<string> d111 = new List<string>();
                d111.Add("Holy Ra, it's hot out. I'm glad we're not wrapped in chains anymore, though. No thanks to you.");
                pharaohGuardOne = new NPC(game.NPCSprites["Pharaoh Guard"], d111, new Rectangle(2440, 273, 516, 388), player, game.Font, game, "Egypt", "Pharaoh Guard", false, "student_male");
                pharaohGuardOne.FacingRight = false;
                AddNPC("Pharaoh Guard 1", pharaohGuardOne, resetting);

                List<string> d69 = new List<string>();
                d69.Add("I decided to keep my chains. They're empowering.");
                pharaohGuardTwo = new NPC(game.NPCSprites["Chained Pharaoh Guard"], d69, new Rectangle(2947, 287, 516, 388), player, game.Font, game, "Egypt", "Chained Pharaoh Guard", false, "student_male");
                pharaohGuardTwo.FacingRight = true;
                AddNPC("Pharaoh Guard 2", pharaohGuardTwo, resetting);

                List<string> d420 = new List<string>();
                d420.Add("As the saviour of our Pharaoh you are free to enter the Pyramid of Bavarius.");
                d420.Add("No flash photography.");
                pharaohGuardThree = new NPC(game.NPCSprites["Pharaoh Guard"], d420, new Rectangle(3653, 286, 516, 388), player, game.Font, game, "Egypt", "Pharaoh Guard", false, "student_male");
                pharaohGuardThree.FacingRight = true;
                AddNPC("Pharaoh Guard 3", pharaohGuardThree, resetting);
            }
        }

        /// <summary>
        /// Builds the chapter's state from scratch: a new flag dictionary with every key false, the
        /// two quests, one instance of each cutscene and an empty synopsis.
        /// </summary>
        public void InitializeChapter()
        {
            // Every key that Update or other code reads must be added here, because the Dictionary
            // indexer throws KeyNotFoundException for a missing key.
            chapterBooleans = new Dictionary<string, bool>();
            chapterBooleans.Add("princessVisited", false);
            chapterBooleans.Add("janitorVisited", false);
            chapterBooleans.Add("paulVisited", false);
            chapterBooleans.Add("returnedRealPaulAndAlan", false);
            chapterBooleans.Add("completedFirstQuest", false);
            chapterBooleans.Add("announcementPlayed", false);
            chapterBooleans.Add("movedToDetention", false);
            chapterBooleans.Add("movedToOffice", false);
            chapterBooleans.Add("detetionPortalOpened", false);
            chapterBooleans.Add("startedOfficeScene", false);
            chapterBooleans.Add("enteredDetention", false);
            chapterBooleans.Add("machineTurnedOff", false);
            chapterBooleans.Add("jpAppearsScenePlayed", false);
            chapterBooleans.Add("janitorQuadSpoke", false);
            chapterBooleans.Add("janitorFarSideSpoke", false);
            chapterBooleans.Add("reachedLeftSide", false);
            chapterBooleans.Add("startedRobattoDialogue", false);
            chapterBooleans.Add("robattoDialogueFinished", false);
            chapterBooleans.Add("robattoSpawned", false);
            chapterBooleans.Add("robattoDefeated", false);
            chapterBooleans.Add("libraryUnlocked", false);
            chapterBooleans.Add("kentDiesPlayed", false);
            chapterBooleans.Add("pickedUpCard", false);
            chapterBooleans.Add("scroogeAppeared", false);
            chapterBooleans.Add("princessPortalOpened", false);
            chapterBooleans.Add("princessActivated", false);
            chapterBooleans.Add("princessDefeated", false);
            chapterBooleans.Add("libraryThreeEntered", false);
            chapterBooleans.Add("libraryFourEntered", false);
            chapterBooleans.Add("princessDiesPlayed", false);
            chapterBooleans.Add("gameEndPlayed", false);
            chapterBooleans.Add("eliDefeated", false);

            makingTheRounds = new MakingTheRounds(true);
            uhOh = new UhOh(true);
            // Registers both quests under their QuestName so save wrappers naming them can be
            // resolved in AddNPC; ResetChapter removes these same names before calling back in
            // here.
            game.AllQuests.Add(makingTheRounds.QuestName, makingTheRounds);
            game.AllQuests.Add(uhOh.QuestName, uhOh);

            // All scenes get game.Camera and the chapter's player, not the cam argument given to
            // the constructor.
            CH5Opening2 = new ChapterFiveOpening2(game, game.Camera, player);
            CheckingInPaulAndAlan = new CheckingInPaulAndAlan(game, game.Camera, player);
            CheckingTheJanitor = new CheckingTheJanitor(game, game.Camera, player);
            CheckingInPrincess = new CheckingInPrincess(game, game.Camera, player);
            DarylToMainOffice = new DarylToMainOffice(game, game.Camera, player);
            GettingDetention1 = new GettingDetention1(game, game.Camera, player);
            GettingDetention2 = new GettingDetention2(game, game.Camera, player);
            GettingDetention3 = new GettingDetention3(game, game.Camera, player);
            RobattoDefeated = new RobattoDefeated(game, game.Camera, player);
            RobattoSpawned = new RobattoSpawned(game, game.Camera, player);
            KentDies = new KentDies(game, game.Camera, player);
            RestartChapterFive = new RestartChapterFive(game, game.Camera, player);
            CrownDestroyed = new CrownDestroyed(game, game.Camera, player);
            FinalBossStart = new FinalBossStart(game, game.Camera, player);
            PrincessDefeated = new PrincessDefeated(game, game.Camera, player);
            PrincessDefeated2 = new PrincessDefeated2(game, game.Camera, player);
            LibraryThreeScene = new LibraryThreeScene(game, game.Camera, player);
            JpAxisScene = new JpAxisScene(game, game.Camera, player);
            ScroogeAppears = new ScroogeAppears(game, game.Camera, player);
            DarylThrownOffMap = new DarylThrownOffMap(game, game.Camera, player);
            PrincessDies = new PrincessDies(game, game.Camera, player);
            GameEnd = new GameEnd(game, game.Camera, player);
            synopsis = string.Empty;
        }

        /// <summary>
        /// Order matters here. The quests are removed before InitializeChapter adds new instances
        /// under the same names, and NPCs are cleared before AddCH5NPCs, whose ContainsKey checks
        /// would otherwise find the old entries and create nothing.
        /// </summary>
        public void ResetChapter()
        {
            CompletedStoryQuests.Clear();
            NPCs.Clear();
            game.AllQuests.Remove(makingTheRounds.QuestName);
            game.AllQuests.Remove(uhOh.QuestName);
            InitializeChapter();
            preAnnouncementTimer = 180;
            // resetting is true so the new NPCs keep their constructor state instead of being
            // reloaded from the save.
            AddCH5NPCs(true);
            // The locker room's door to South Hall is closed after the reset; unlike ToJanitor,
            // Update does not reopen it every frame.
            PrincessLockerRoom.toSouthHall.IsUseable = false;
        }

    }
}
