/*
 * Runs one scrolling room: a hall that ends in a sliding stone door, with a candle-lit shrine area
 * and a readable journal behind it. Each Update, story flags in game.ChapterFour.ChapterBooleans
 * widen the map, raise the door and its blocking wall, hide or show the boss gate, and fire a
 * one-time dialogue and cutscene. The gate's token type and finished state decide which of four
 * stacked portals at x 1220 is usable, and LeaveMap resets those portals. Drawing happens in three
 * passes: the background with the sliding door, the map layer with candles and gate, and a
 * foreground pass with a fading black cover over the shrine.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace CynoNix
{
    class RealmofTheBetaBoss : MapClass
    {
        #region Variables
        /// <summary>
        /// These are static so other maps can link to them by name. SetPortals replaces all five
        /// whenever an instance is built, so the most recently constructed room owns them.
        /// </summary>
        public static Portal toDDRoom, toGlockenspiel, toAsp, toAntivirus, toTimeKnight;
        bool showBetaBossProgress;

        /// <summary>
        /// Opacity of the black cover over the shrine. It stays between 0 and 1 and moves 0.05 per
        /// frame in DrawParallaxAndForeground, so a full fade takes 20 frames.
        /// </summary>
        float forealpha = 1;

        /// <summary>
        /// Countdown passed by reference to HelperMethods.UpdateAnimation together with
        /// candleFrame.
        /// </summary>
        int candleDelay = 3;

        /// <summary>
        /// Vertical offset shared by the door sprite and doorWall: 0 means shut and -door.Height
        /// means fully raised.
        /// </summary>
        int doorY = 0;

        Rectangle betaBossProgressBoardRec;

        Texture2D farBack, door, doorFront, candles, foreground;

        Dictionary<string, Texture2D> bossFaces;

        public BetaBossGate betaBossGate;

        /// <summary>
        /// Stone platform, 100 wide and 620 tall, at x 1918 that blocks the way to the shrine.
        /// Update sets its Y to doorY so it rises with the door.
        /// </summary>
        Platform doorWall;

        /// <summary>
        /// Selects a 335-pixel column of the candle sheet and is shared by all seven candles.
        /// </summary>
        int candleFrame = 0;

        /// <summary>
        /// Top-left corners of the candle sprites; each one draws a full 335×335 frame.
        /// </summary>
        List<Vector2> candlePos;

        /// <summary>
        /// Journal stand. Update hides it during in-game dialogue and watches hasBeenRead to start
        /// the side-quest scene.
        /// </summary>
        NoteStand diary;
        #endregion

        #region Initialization
        public RealmofTheBetaBoss(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            // 2576 is the width including the shrine; Update narrows it to 2000 until the club
            // scene has played.
            mapHeight = 720; mapWidth = 2576;
            mapName = "Realm of the Beta Boss";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0;
            yScroll = false;

            currentBackgroundMusic = Sound.MusicNames.noirhalls;

            // SetPortals reads platforms[0], so AddPlatforms must run first. doorWall is added
            // later and is never that first platform.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            betaBossProgressBoardRec = new Rectangle(1222, 400, 52, 76);
            bossFaces = new Dictionary<string, Texture2D>();

            // Starts on the Glockenspiel token; Update enables the portal that matches whatever
            // tokenType the gate currently holds.
            betaBossGate = new BetaBossGate(game, 1054, 245, BetaBossGate.TokenType.Glockenspiel, true);
            // Keys in interactiveObjects must stay unique within the map; the diary uses "2".
            interactiveObjects.Add("1", betaBossGate);

            // Stays hidden until the engine quest flag is set, after which Update recomputes this
            // every frame.
            betaBossGate.IsHidden = true;

            doorWall = new Platform(Game1.whiteFilter, new Rectangle(1918, mapRec.Y, 100, 620), false, false, false, Platform.PlatformType.Stone, false);
            platforms.Add(doorWall);

            candlePos = new List<Vector2>
            {
                new Vector2(2028, mapRec.Y + 353),
                new Vector2(2040, mapRec.Y + 363),
                new Vector2(2098, mapRec.Y + 320),
                new Vector2(2169, mapRec.Y + 320),
                new Vector2(2179, mapRec.Y + 328),
                new Vector2(2209, mapRec.Y + 371),
                new Vector2(2223, mapRec.Y + 383),
            };

            diary = new NoteStand(2248, 450, player, false, "I don't know what's going on. I feel like I'm fighting somethi" +
                "ng, but I don't know what or whom. I'm scared and confused, living life between two states:\n\nOne, " +
                "a nightmare, populated with flashing scenes of electricity, test tubes, laboratories, skulls, axis, a" +
                " new world order, a device strapped to my head. Here I am a monster.  \n\nThe other, a dream, where in " +
                "brief moments like this one I remember a person named Monica, and that she had a life before the day s" +
                "he was taken by the men in lab coats. Before she was an Honor Student.  \n\nI remember that she liked " +
                "costumes and games and had friends, but not much else. If it wasn't for this journal, I wouldn't have " +
                "remembered her last name was Gribble. \n\nThese moments of clarity are brief, and come and go without " +
                "warning. I have no idea how much time passes between them. I've come to several times in the past scrib" +
                "bling absurd quests into my D&D book, of all things, in an unfamiliar white room. Oftentimes I'm clutch" +
                "ing a key to my chest, a key to where? I don't know. Maybe there's another version of me that inhabits" +
                " the nightmare, that tries in her own way to fight off the compulsion to submit and obey, clinging on t" +
                "o whatever faint echoes of Monica remain.\n\nI hope that there are costumes and games for her even in " +
                "the nightmare. Maybe even friends. \n\nI'm fading. Can't write anymore.", true, true, DarylHoldingSomethingMenu.HoldingThing.Journal, 60, 0.025f);
            interactiveObjects.Add("2", diary);
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_school_empty");
        }

        public override void LoadContent()
        {
            // Base content loads first. The door texture must be loaded before the shrine check
            // below reads door.Height.
            base.LoadContent();

            farBack = content.Load<Texture2D>("Maps\\School\\Realm of the beta boss\\farBack");
            door = content.Load<Texture2D>("Maps\\School\\Realm of the beta boss\\door");
            doorFront = content.Load<Texture2D>("Maps\\School\\Realm of the beta boss\\doorFront");
            foreground = content.Load<Texture2D>("Maps\\School\\Realm of the beta boss\\foreground");
            candles = content.Load<Texture2D>("Maps\\School\\Realm of the beta boss\\candles");

            // The gate's textures are assigned here, so betaBossGate must already exist from the
            // constructor.
            betaBossGate.Sprite = content.Load<Texture2D>("InteractiveObjects\\Engine");
            betaBossGate.gateSheet = content.Load<Texture2D>("InteractiveObjects\\BetaBossGateSheet");
            betaBossGate.portal = ContentLoader.LoadContent(content, "Maps\\Beta Boss\\Beta Boss Portal");

            Sound.LoadSoundBank("beta_boss");

            // UnloadNPCContent unloads these eight names with the same arguments; keep both lists
            // in step.
            LoadNPC("Weapons Master", null, "student_male", false);
            LoadNPC("Skill Sorceress", null, "student_male", false);
            LoadNPC("Keeper of the Quests", null, "student_male", false);
            LoadNPC("Saving Instructor", null, "student_male", false);
            LoadNPC("Popularity Shaman", null, "student_male", false);
            LoadNPC("The Magister of Maps", null, "student_male", false);
            LoadNPC("Dr. Watson", null, "student_male", false);
            LoadNPC("The Janitor", null, "student_male", false);

            //loading faces
            Game1.npcFaces["Trenchcoat Employee"].faces["D&D"] = content.Load<Texture2D>("NPCFaces\\Trenchcoat Employee D&D");
     
            // If the shrine was opened on an earlier visit, the door starts fully raised instead
            // of sliding again. doorWall picks this up on the next Update.
            if (game.ChapterFour.ChapterBooleans["openedMonicaShrine"])
            {
                doorY = -door.Height;
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Weapons Master", null, "student_male", false);
            UnloadNPC("Skill Sorceress", null, "student_male", false);
            UnloadNPC("Keeper of the Quests", null, "student_male", false);
            UnloadNPC("Saving Instructor", null, "student_male", false);
            UnloadNPC("Popularity Shaman", null, "student_male", false);
            UnloadNPC("The Magister of Maps", null, "student_male", false);
            UnloadNPC("Dr. Watson", null, "student_male", false);
            UnloadNPC("The Janitor", null, "student_male", false);

            //unloading faces
            Game1.npcFaces["Trenchcoat Employee"].faces["D&D"] = Game1.whiteFilter;
        }

        public override void LeaveMap()
        {
            base.LeaveMap();

            // Runs only when the gate was shown. It closes the gate and restores the portals so
            // that only the exit to the club room works, the same state Update sets once the gate
            // is finished.
            if (!betaBossGate.IsHidden)
            {
                betaBossGate.DeactivateGate();

                toGlockenspiel.IsUseable = false;
                toAsp.IsUseable = false;
                toAntivirus.IsUseable = false;
                toTimeKnight.IsUseable = false;
                toDDRoom.IsUseable = true;
            }
        }
        #endregion

        #region Update
        public override void Update()
        {
            base.Update();
            // Ambience is requested every frame, not only on entry.
            PlayAmbience();

            // Until the club scene has played, the map ends at 2000, just past doorWall at
            // 1918–2018, which keeps the shrine out of reach. After the scene the map widens to
            // 2576.
            if (game.ChapterFour.ChapterBooleans["watsonDDScenePlayed"])
            {
                mapWidth = 2576;
            }
            else
            {
                mapWidth = 2000;
            }

            // One-time trigger past x 1755. The flag is set before the dialogue is queued, so
            // later frames skip this block.
            if (player.RecX > 1755 && !game.ChapterFour.ChapterBooleans["foundMonicasDiary"])
            {
                game.ChapterFour.ChapterBooleans["foundMonicasDiary"] = true;
                Chapter.effectsManager.AddInGameDialogue("{italics}在 这 里 ！ {normal} 那 个 蓝 魔 女 ！ … … 不 过 没 有 照 片 上 那 么 蓝 。 ", "Dr. Watson", "Normal", 300);
            }

            // Hides the journal while any in-game dialogue is queued, so it cannot be opened over
            // speech.
            if (!Chapter.effectsManager.IsInGameDialogueEmpty())
            {
                diary.IsHidden = true;
            }
            else
            {
                diary.IsHidden = false;
            }

            // Once the club scene has played, walking past x 990 opens the shrine. The flag stays
            // true, and LoadContent reads it on later visits.
            if (player.RecX > 990)
            {
                if (game.ChapterFour.ChapterBooleans["watsonDDScenePlayed"])
                {
                    game.ChapterFour.ChapterBooleans["openedMonicaShrine"] = true;
                }
            }

            // Runs once, and only during normal play. The readMonicasDiary flag blocks repeats,
            // and the state check keeps a cutscene from starting while one is already running.
            if (diary.hasBeenRead && !game.ChapterFour.ChapterBooleans["readMonicasDiary"] && game.CurrentChapter.state == Chapter.GameState.Game)
            {
                game.ChapterFour.ChapterBooleans["readMonicasDiary"] = true;
                // Clears pending F-button prompts so none stay on screen during the cutscene.
                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                Chapter.effectsManager.fButtonRecs.Clear();
                game.CurrentChapter.state = Chapter.GameState.Cutscene;
                game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.findingMonicasDiaryScene;
                Chapter.effectsManager.notificationQueue.Enqueue(new QuestUpdatedNotification(false, game.SideQuestManager.aStudyInBluePart4.QuestName));
            }

            #region Beta Boss Gate Updates
            // After the engine quest, the gate hides while the club scene is in effect (played but
            // the club not yet left) and shows otherwise. Before the quest, this block leaves
            // IsHidden unchanged.
            if (game.betaBossManager.betaBossBooleans["betaBossEngineQuestCompleted"])
            {
                if (game.ChapterFour.ChapterBooleans["watsonDDScenePlayed"] && !game.ChapterFour.ChapterBooleans["leftDDClub"])
                {
                    betaBossGate.IsHidden = true;
                }
                else
                {
                    betaBossGate.IsHidden = false;
                }
            }

            // While the gate is unfinished, the way back is closed and the portal for its current
            // token opens. All four token portals stand at x 1220, so IsUseable alone decides
            // which one the player takes. Once the gate is finished, only the exit back works.
            if (!betaBossGate.finished)
            {
                toDDRoom.IsUseable = false;
                switch (betaBossGate.tokenType)
                {
                    case BetaBossGate.TokenType.Glockenspiel:
                        toGlockenspiel.IsUseable = true;
                        break;
                    case BetaBossGate.TokenType.Asp:
                        toAsp.IsUseable = true;
                        break;
                    case BetaBossGate.TokenType.Antivirus:
                        toAntivirus.IsUseable = true;
                        break;
                    case BetaBossGate.TokenType.TimeKnight:
                        toTimeKnight.IsUseable = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                toGlockenspiel.IsUseable = false;
                toAsp.IsUseable = false;
                toTimeKnight.IsUseable = false;
                toAntivirus.IsUseable = false;
                toDDRoom.IsUseable = true;
            }
            #endregion

            // Raises the door 6 pixels per frame, and the last step can overshoot. For example,
            // with a 400-pixel door, doorY is -396 after 66 steps, the 67th step reaches -402, and
            // then the check stops it.
            if (game.ChapterFour.ChapterBooleans["openedMonicaShrine"] && doorY > -door.Height)
            {
                doorY -= 6;
            }

            // Runs every frame so the blocking wall always matches the door, including the raised
            // starting position set in LoadContent.
            doorWall.SetPosition(null, doorY);
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            HelperMethods.UpdateAnimation(ref candleDelay, 3, ref candleFrame, 2);
        }
        #endregion

        #region Drawing
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            foreach (Vector2 v in candlePos)
            {
                // Every candle uses the same frame, so they flicker in sync.
                s.Draw(candles, v, new Rectangle(335 * candleFrame, 0, 335, 335), Color.White);
            }

            // Drawn after the candles so the gate appears on top.
            betaBossGate.Draw(s);
        }

        public override void DrawMapOverlay(SpriteBatch s)
        {
            base.DrawMapOverlay(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            // This pass begins and ends its own SpriteBatch with the camera transform.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, game.Camera.Transform);

            // During the club-scene window, two NPCs are drawn here as static first-frame art in
            // the foreground layer, not as live NPCs.
            if (game.ChapterFour.ChapterBooleans["watsonDDScenePlayed"] && !game.ChapterFour.ChapterBooleans["leftDDClub"])
            {
                s.Draw(game.NPCSprites["Saving Instructor"], new Vector2(1262, 372), new Rectangle(0, 0, 516, 388), Color.White);
                s.Draw(game.NPCSprites["Popularity Shaman"], new Vector2(1455, 362), new Rectangle(0, 0, 516, 388), Color.White);
            }

            s.Draw(foreground, new Vector2(1954, 0), Color.White);

            // While the player's right edge is left of 1955, the cover fades in to hide the
            // shrine; once the player is past it, the cover fades out.
            if (player.VitalRec.Right < 1955)
            {
                if (forealpha < 1)
                {
                    forealpha += 0.05f;
                }
            }
            else
            {
                if (forealpha > 0)
                {
                    forealpha -= 0.05f;
                }
            }

            // The cover spans x 2000–2600, past the 2576 map edge, and its darkness is
            // Game1.backgroundBlack scaled by forealpha.
            s.Draw(Game1.whiteFilter, new Rectangle(2000, 0, 600, 750), Game1.backgroundBlack * forealpha);

            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, game.Camera.Transform);
            s.Draw(farBack, new Vector2(0, 0), Color.White);
            // The door moves with doorY. doorFront is drawn afterward so its frame overlaps the
            // moving door.
            s.Draw(door, new Vector2(1889, mapRec.Y + 129 + doorY), Color.White);
            s.Draw(doorFront, new Vector2(1866, 0), Color.White);

            s.End();
        }
        #endregion

        #region Misc
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // The exit back sits at x 0 on the first platform.
            toDDRoom = new Portal(0, platforms[0], "Realm of the Beta Boss", Portal.DoorType.Door);
            toDDRoom.FButtonYOffset = -35;
            toDDRoom.PortalNameYOffset = -35;

            // Four portals share x 1220; which one works depends on the IsUseable values set in
            // Update and LeaveMap.
            toGlockenspiel = new Portal(1220, platforms[0], "Realm of the Beta Boss", Portal.DoorType.Portal);
            toAsp = new Portal(1220, platforms[0], "Realm of the Beta Boss", Portal.DoorType.Portal);
            toAntivirus = new Portal(1220, platforms[0], "Realm of the Beta Boss", Portal.DoorType.Portal);
            toTimeKnight = new Portal(1220, platforms[0], "Realm of the Beta Boss", Portal.DoorType.Portal);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Pairs each portal here with the static arrival portal of another map.
            portals.Add(toDDRoom, DwarvesAndDruidsRoom.toBetaBoss);
            portals.Add(toGlockenspiel, AxisOfMusicalRealityBeta.enterFromAxis);
            portals.Add(toAsp, AxisLairOfTheAsp.enterFromOtherMap);
            portals.Add(toAntivirus, AdvancedComputerScienceBeta.enterFromOtherMap);
            portals.Add(toTimeKnight, EndlessDesertBeta.enterFromOtherMap);
        }

        public override void AddNPCs()
        {
            base.AddNPCs();
        }
        #endregion
    }
}
