/*
 * Runs a four-stage boss level. It starts as a library room with a machine and animated monitors.
 * It then becomes a timed fight in which pairs of rock platforms rise while corrupted flying
 * enemies respawn, then a quieter stage where the player triggers a cutscene at the princess, and
 * finally a rebuilt second arena for the last fight. Update drives gameplay for the current
 * mapPhase, UpdateMapAnimations steers the camera offset and zoom from where the player stands,
 * and the two draw overrides pick their textures by the same phase. Counters such as bossTime,
 * laserFrame, laserDelay and phase3State, and the rock positions, are read and written by both
 * update and draw code, so a change on one side shows up on the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Threading;
namespace CynoNix
{
    /// <summary>
    /// A single map whose behaviour switches on mapPhase and, after StartPhase2, on isPhaseTwo.
    /// Most values are laid out relative to mapRec.Y, so the constructor must set mapRec before
    /// deriving any other rectangle or position.
    /// </summary>
    public class LibraryThree : MapClass
    {
        /// <summary>
        /// Static, so one instance is shared by every LibraryThree. SetPortals creates it unusable
        /// on the first platform, and SetDestinationPortals pairs it with LibraryTwo.toLibrary3.
        /// </summary>
        public static Portal toLibrary2;

        /// <summary>
        /// The switches in this class use these stages as follows: one draws the library room and
        /// runs the monitor and machine animations; two runs the rising-platform fight; three
        /// clears those platforms and waits for the princess interaction; four is the second arena
        /// that StartPhase2 builds. Phases two and four stop all ambience.
        /// </summary>
        public enum MapPhase
        {
            one,
            two,
            three,
            four
        }
        #region Textures
        Texture2D farBack;
        Texture2D farBack2;

        Texture2D foreground1;
        Texture2D foreground2;
        Texture2D foreground3;

        Texture2D groundPatch;
        Texture2D groundPatch3;

        Texture2D parallax;
        Texture2D parallax2;
        Texture2D parallax3;

        Texture2D back11;
        Texture2D back12;
        Texture2D back21;
        Texture2D back22;
        Texture2D back31;
        Texture2D back32;

        Texture2D machine;

        Texture2D overlay3;

        Texture2D princessFloat;

        Texture2D wirePatch;

        Texture2D rockPhase31;
        Texture2D rockPhase32;
        Texture2D rockPhase33;

        Texture2D p2Sky;
        Texture2D p2Back;
        Texture2D p2Parallax1;
        Texture2D p2Parallax2;
        Texture2D p2Parallax3;
        Texture2D p2Plats;
        #region DictionaryTextures
        Dictionary<string, Texture2D> monitors;
        Dictionary<string, Texture2D> goldBeam;
        Dictionary<string, Texture2D> rocks;
        Dictionary<string, Texture2D> table;
        #endregion
        #endregion

        #region Phase One variables

        /// <summary>
        /// Monitor static frames, cycled from 0 to 5 every three updates in phase one. staticFrame2
        /// starts at 2, so the two skull monitors always run two frames apart.
        /// </summary>
        int staticFrame;
        int staticFrame2 = 2;
        int staticDelay;

        /// <summary>
        /// Shared laser and gold-beam frame. DrawLaser, DrawGoldBeam,
        /// UpdatePrincessPhaseTwoTransition and the phase three reset all read or write it, and
        /// phase three draw code keys the collapsed princess sprite and the camera framing off it.
        /// </summary>
        int laserFrame;
        int orbFrame;

        int orbDelay;
        /// <summary>
        /// Countdown between laser frames. The rock shake offsets are re-rolled only on draws where
        /// it equals 4, so they change at the laser's pace.
        /// </summary>
        int laserDelay = 5;

        /// <summary>
        /// Vertical bob of the floating princess, added to her draw Y. Each frame it moves 0.3
        /// toward princessHoverTarget. On arrival the target flips about 15 pixels the other way,
        /// so she swings over a 15-pixel band in roughly 50 frames per direction.
        /// </summary>
        float princessPosY;
        float princessHoverTarget;


        /// <summary>
        /// Frame range for the next flying-enemy respawn delay. Each time another platform pair
        /// rises, the Update code lowers both bounds by 50, from 600–800 down to 400–600.
        /// Random.Next excludes the upper bound.
        /// </summary>
        int minHamSpawn = 600;
        int maxHamSpawn = 800;
        int hamSpawnTimer = 600;

        int lightTime;
        /// <summary>
        /// flickAmount counts laser loops in the phase three transition. Once it reaches 2 + (2 -
        /// phase3State), phase3State goes up by one, so the three states last 4, 3 and 2 loops.
        /// </summary>
        int flickAmount;
        int maxFlick;
        bool lightOn;
        /// <summary>
        /// Phase three escalation stage, from 0 to 2. It picks which rock sprite is drawn, how far
        /// above the player the cutscene camera centres (220 pixels per stage), and the cutscene
        /// zoom.
        /// </summary>
        int phase3State = 0;

        public int princessCutsceneY;

        ThePrincessPhaseOne phaseOne;

        /// <summary>
        /// Rising platforms for phase two, built in the constructor but kept out of the platforms
        /// list until their time in platformAppearTimes passes. The Update code tests each pair
        /// through its first member (lower1, mid1, top1, crown1), and phase three removes all
        /// eight.
        /// </summary>
        Platform lower1;
        Platform lower2;
        Platform mid1;
        Platform mid2;
        Platform top1;
        Platform top2;
        Platform crown1;
        Platform crown2;

        /// <summary>
        /// Frames elapsed in phase two. It is compared with platformAppearTimes both to raise
        /// platforms and to decide which rock sprites still tremble.
        /// </summary>
        int bossTime = 0;
        /// <summary>
        /// Thresholds in frames for the four platform pairs, in rising order. The else-if chain in
        /// Update reads indexes 0 to 3, so the list needs at least four entries.
        /// </summary>
        List<int> platformAppearTimes;

        /// <summary>
        /// Set only by StartPhase2. It switches UpdateMapAnimations from the player-driven camera
        /// to the fixed boss-fight framing.
        /// </summary>
        bool isPhaseTwo = false;

        /// <summary>
        /// Trigger areas for the camera logic in UpdateMapAnimations: rise lifts and zooms out, pan
        /// shifts sideways toward the player's half, and crown zooms back in to 1.
        /// </summary>
        Rectangle middleCameraRiseRec;
        Rectangle middlePanRec;
        Rectangle cameraCrownZoomRec;

        /// <summary>
        /// Placed in SetSoundEmittersOnEnter. machineSound sits at the machine's draw position and
        /// princessOrbSound at the map's horizontal centre.
        /// </summary>
        public SoundEmitter machineSound;
        public SoundEmitter princessOrbSound;
        #endregion
        public MapPhase mapPhase;

        /// <summary>
        /// Animation state for the princess on the table. It runs only while machineOn, and frame 0
        /// is skipped once running, so the table's "princess0" image appears only before the
        /// machine starts.
        /// </summary>
        int princessDelay = 5;
        int princessFrame;
        
        Vector2 machineShake = new Vector2();
        /// <summary>
        /// Random jitter offsets added to rock sprites in phases two and three, each from -3 to 2
        /// on each axis.
        /// </summary>
        Vector2 rockShake1 = new Vector2();
        Vector2 rockShake2 = new Vector2();
        Vector2 rockShake3 = new Vector2();
        /// <summary>
        /// When true, the machine sprite jitters by -1 or 0 pixels on each axis and the table
        /// princess animates.
        /// </summary>
        public bool machineOn;
        /// <summary>
        /// Raised by UpdatePrincessPhaseTwoTransition once phase3State has reached 2 and its last
        /// set of laser loops is done.
        /// </summary>
        public bool finalBossStart;

        /// <summary>
        /// Per-frame step for the pair of rock sprites currently rising, shared by all four pairs.
        /// Update resets it to zero when a pair appears, and the first position block whose sprites
        /// are not yet at their targets then fills it. This works because an earlier pair has
        /// already snapped exactly to its target, so its own recompute gives zero and leaves the
        /// vector for the newer pair.
        /// </summary>
        Vector2 rockMoveAmount1;
        Vector2 rockMoveAmount2;

        /// <summary>
        /// Draw positions of the rising rock sprites. Each starts near the ground and, once its
        /// platform pair is added, glides to a fixed target in about 60 frames.
        /// </summary>
        Vector2 lowerLeftPos;
        Vector2 lowerRightPos;

        Vector2 midLowerLeftPos;
        Vector2 midLowerRightPos;

        Vector2 topLeftPos;
        Vector2 topRightPos;

        Vector2 crownLeftPos;
        Vector2 crownRightPos;

        /// <summary>
        /// Position of the interact-button prompt over the princess in phase three.
        /// princessInteractBox is the area the player's VitalRec must overlap, both for the prompt
        /// and for the interact press.
        /// </summary>
        Rectangle princessFRec; 
        Rectangle princessInteractBox;
        /// <summary>
        /// When true, the phase one background also draws the laser.
        /// </summary>
        public bool princessAscended;

        public LibraryThree(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {

            // mapRec below works out to (0, -2170, 5000, 2950): its top is -3250 + 1080 and its
            // bottom is at 780. Many later offsets are measured from this Y, for example the rise
            // area's top at -2170 + 2390 = 220.
            mapWidth = 5000;
            mapHeight = 3250;
            mapName = "Library Three";
            displayName = "The Axis";
            yScroll = true;
            zoomLevel = 0.9f;
            mapRec = new Rectangle(0, -mapHeight + (1080), mapWidth, 3250 - 300);
            enemyAmount = 3;

            // AddPlatforms must run before SetPortals, because SetPortals anchors toLibrary2 on
            // platforms[0].
            AddPlatforms();

            AddBounds();

            SetPortals();

            // These eight platforms are only built here. Update adds them in pairs as bossTime
            // passes each threshold.
            lower1 = new Platform(Game1.whiteFilter, new Rectangle(1568, 136, 300, 50), true, false, false, Platform.PlatformType.Room);
            mid1 = new Platform(Game1.whiteFilter, new Rectangle(1478, -370, 200, 50), true, false, false, Platform.PlatformType.Room);
            top1 = new Platform(Game1.whiteFilter, new Rectangle(1809, -884, 200, 50), true, false, false, Platform.PlatformType.Room);
            crown1 = new Platform(Game1.whiteFilter, new Rectangle(2233, -1186, 150, 50), true, false, false, Platform.PlatformType.Room);


            lower2 = new Platform(Game1.whiteFilter, new Rectangle(3133, 153, 250, 50), true, false, false, Platform.PlatformType.Room);
            mid2 = new Platform(Game1.whiteFilter, new Rectangle(3336, -336, 200, 50), true, false, false, Platform.PlatformType.Room);
            top2 = new Platform(Game1.whiteFilter, new Rectangle(2994, -852, 130, 50), true, false, false, Platform.PlatformType.Room);
            crown2 = new Platform(Game1.whiteFilter, new Rectangle(2672, -1187, 150, 50), true, false, false, Platform.PlatformType.Room);

            // 1200, 2100, 2700 and 3600 frames are the thresholds for the lower, mid, top and
            // crown pairs.
            platformAppearTimes = new List<int>() { 1200, 2100, 2700, 3600 };

            middleCameraRiseRec = new Rectangle( 2137,   mapRec.Y+1990 + 400, 789 , 457 );
            middlePanRec = new Rectangle( 1376,  mapRec.Y+983 + 400,   2375 ,    550 );
            cameraCrownZoomRec = new Rectangle(2161, mapRec.Y, 735, 1120);

            // Starting positions of the rock sprites. Update moves each one toward a target near
            // its platform once the pair is added.
            lowerLeftPos = new Vector2(1599, mapRec.Y + 2634);
            lowerRightPos = new Vector2(2815, mapRec.Y + 2592);

            midLowerLeftPos = new Vector2(1437, mapRec.Y + 2592);
            midLowerRightPos = new Vector2(3196, mapRec.Y + 2639);

            topLeftPos = new Vector2(1852, mapRec.Y + 2603);
            topRightPos = new Vector2(3028, mapRec.Y + 2649);

            crownLeftPos = new Vector2(1936, mapRec.Y + 2636);
            crownRightPos = new Vector2(2720, mapRec.Y + 2646);

            // The princess's interaction area, at Y = -2170 + 2486 = 316 in world coordinates.
            princessInteractBox = new Rectangle(2284, mapRec.Y + 2486, 424, 310);
        }

        public override void LoadContent()
        {
            // The vertical camera offset is set after the base load so that it replaces any base
            // value; UpdateMapAnimations then eases it.
            base.LoadContent();
            cameraOffset.Y = -220;
            SetSoundEmittersOnEnter();
        }
        public override void SetSoundEmittersOnEnter()
        {
            // Anything the base method added is cleared right away, so only this map's two
            // emitters remain.
            base.SetSoundEmittersOnEnter();
            soundEmitters.Clear();

            SetUpSoundEmitter(ref machineSound, 2272, mapRec.Y + 1620);
            SetUpSoundEmitter(ref princessOrbSound, MapWidth / 2, mapRec.Y + 1808);
        }

        public override void LoadEnemyData()
        {
            // Phase one assets load as enemy data. Phase two assets load separately, from
            // StartPhase2.
            base.LoadEnemyData();

            LoadPhaseOne();
        }

        public void LoadPhaseOne()
        {
            // Loads everything phases one to three draw, plus the NPC and the assets for the first
            // princess form and the flying enemy. Phase four art is left to LoadPhaseTwo.
            farBack = content.Load<Texture2D>("Maps\\School\\Library3\\farBack");
            farBack2 = content.Load<Texture2D>("Maps\\School\\Library3\\farBack2");

            foreground1 = content.Load<Texture2D>("Maps\\School\\Library3\\foreground1");
            foreground2 = content.Load<Texture2D>("Maps\\School\\Library3\\foreground2");
            foreground3 = content.Load<Texture2D>("Maps\\School\\Library3\\foreground3");

            groundPatch = content.Load<Texture2D>("Maps\\School\\Library3\\groundPatch");
            groundPatch3 = content.Load<Texture2D>("Maps\\School\\Library3\\groundPatch3");

            parallax = content.Load<Texture2D>("Maps\\School\\Library3\\parallax1");
            parallax2 = content.Load<Texture2D>("Maps\\School\\Library3\\parallax2");
            parallax3 = content.Load<Texture2D>("Maps\\School\\Library3\\parallax3");

            back11 = content.Load<Texture2D>("Maps\\School\\Library3\\back11");
            back12 = content.Load<Texture2D>("Maps\\School\\Library3\\back12");

            back21 = content.Load<Texture2D>("Maps\\School\\Library3\\back21");
            back22 = content.Load<Texture2D>("Maps\\School\\Library3\\back22");

            back31 = content.Load<Texture2D>("Maps\\School\\Library3\\back31");
            back32 = content.Load<Texture2D>("Maps\\School\\Library3\\back32");

            machine = content.Load<Texture2D>("Maps\\School\\Library3\\machine");
            overlay3 = content.Load<Texture2D>("Maps\\School\\Library3\\overlay3");

            princessFloat = content.Load<Texture2D>("Maps\\School\\Library3\\princessFloat");
        
            wirePatch = content.Load<Texture2D>("Maps\\School\\Library3\\wirePatch");

            rockPhase31 = content.Load<Texture2D>("Maps\\School\\Library3\\rocksPhase31");
            rockPhase32 = content.Load<Texture2D>("Maps\\School\\Library3\\rocksPhase32");
            rockPhase33 = content.Load<Texture2D>("Maps\\School\\Library3\\rocksPhase33");

            // The monitor loop comes from the Library1 folder; the other animated sets come from
            // this map's folder. Draw code looks frames up in these dictionaries by name plus a
            // frame number.
            monitors = ContentLoader.LoadContent(content, "Maps\\School\\Library1\\Skull Monitor Loop");
            table = ContentLoader.LoadContent(content, "Maps\\School\\Library3\\table");
            goldBeam = ContentLoader.LoadContent(content, "Maps\\School\\Library3\\Gold Beam");
            rocks = ContentLoader.LoadContent(content, "Maps\\School\\Library3\\Rocks");

            LoadNPC("JP", new List<string>() { "Smirk", "Sad" });

            EnemyContentLoader.PrincessPhaseOne(content);
            EnemyContentLoader.HammeltEnemy(content);
        }

        public void LoadPhaseTwo()
        {
                // Called only from StartPhase2, before mapPhase becomes four, because the phase
                // four branch of DrawBackgroundAndParallax draws these textures.
                EnemyContentLoader.PrincessPhaseTwo(content);

                p2Sky = content.Load<Texture2D>("Maps\\School\\Library3\\Phase2\\sky");
                p2Back = content.Load<Texture2D>("Maps\\School\\Library3\\Phase2\\background");
                p2Parallax1 = content.Load<Texture2D>("Maps\\School\\Library3\\Phase2\\parallax1");
                p2Parallax2 = content.Load<Texture2D>("Maps\\School\\Library3\\Phase2\\parallax2");
                p2Parallax3 = content.Load<Texture2D>("Maps\\School\\Library3\\Phase2\\parallax3");
                p2Plats = content.Load<Texture2D>("Maps\\School\\Library3\\Phase2\\plats");


        }

        public override void PlayAmbience()
        {
            //Library ambience
            if (mapPhase == MapPhase.one)
            {
                Sound.PlayAmbience("ambience_elis_office");
            }
            //Dungeon ambience
            else if (mapPhase == MapPhase.three)
            {
                Sound.PlayAmbience("ambience_haunted_mansion_cellar");
            }
            else
            {
                Sound.StopAllAmbience();
            }
        }
        public override void PlayBackgroundMusic()
        {
            // Runs every Update and plays whichever track currentBackgroundMusic names.
            // UpdatePrincessPhaseTwoTransition switches that name to change the music.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // The same NPC name and expression list as LoadNPC in LoadPhaseOne, so the loaded
            // content is released.
            UnloadNPC("JP", new List<string>() { "Smirk", "Sad" });
        }
        public override void RespawnFlyingEnemies(Rectangle bounds)
        {
            // While fewer than enemyAmount enemies are alive, the base respawn runs and then one
            // more flying enemy is added. Update changes enemyAmount between 2 and 3 as platforms
            // rise.
            if (enemiesInMap.Count < enemyAmount)
            {
                base.RespawnFlyingEnemies(bounds);
                CorruptedHAMMELT miranda = new CorruptedHAMMELT(pos, "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.high, CorruptedHAMMELT.RandomMoveType.fly, bounds);
                // Reads the inherited platformNum and monsterX after the base call. The enemy is
                // placed 10 pixels above the top of that platform, less its own height.
                monsterY = platforms[platformNum].Rec.Y - miranda.Rec.Height - 10;
                miranda.Position = new Vector2(monsterX, monsterY);
                // A 60-frame delay before the enemy becomes active.
                miranda.TimeBeforeSpawn = 60;
                miranda.Hostile = true;
                miranda.UpdateRectangles();
                AddEnemyToEnemyList(miranda);
            }
        }

        public override void Update()
        {
            // The base update runs first, then ambience and music are re-applied every frame
            // before the phase logic.
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();
            switch (mapPhase)
            {
                case MapPhase.two:
                    {
                        // The same bobbing as UpdatePrincessPhaseTwoTransition: 0.3 pixels per
                        // frame, with the target flipping 15 pixels at each end.
                        if (princessPosY < princessHoverTarget)
                        {
                            princessPosY += .3f;
                            if (princessPosY >= princessHoverTarget)
                            {
                                princessHoverTarget = princessPosY - 15;
                            }
                        }
                        else
                        {
                            princessPosY -= .3f;
                            if (princessPosY <= princessHoverTarget)
                            {
                                princessHoverTarget = princessPosY + 15;
                            }
                        }

                        // Counts down each frame. At zero, an enemy respawns inside a band near
                        // the arena floor and the timer is re-rolled from the current range, which
                        // shrinks as the fight goes on.
                        hamSpawnTimer--;
                        if (hamSpawnTimer <= 0)
                        {
                            RespawnFlyingEnemies(new Rectangle(972, mapRec.Y + 2090, 2956, 581));
                            hamSpawnTimer = Game1.randomNumberGen.Next(minHamSpawn, maxHamSpawn);
                        }

                        // Each pair is tested through its first platform's presence in the list,
                        // and the else-if chain adds at most one pair per frame. For example, at
                        // bossTime 1201 the lower pair is added; from then on the first condition
                        // fails, and the mid pair waits until bossTime passes 2100.
                        bossTime++;
                        if (bossTime > platformAppearTimes[0] && !platforms.Contains(lower1))
                        {
                            platforms.Add(lower1);
                            platforms.Add(lower2);
                            game.Camera.ShakeCamera(10, 15);
                            Sound.PlaySoundEvent(game.CurrentChapter.CurrentBoss.soundObject, "platform_raise_1");
                            // Resetting the shared step vectors lets the new pair's position block
                            // compute fresh steps on its first frame.
                            rockMoveAmount1 = Vector2.Zero;
                            rockMoveAmount2 = Vector2.Zero;

                            minHamSpawn = 550;
                            maxHamSpawn = 750;

                            enemyAmount = 2;
                        }

                        else if (bossTime > platformAppearTimes[1] && !platforms.Contains(mid1))
                        {
                            platforms.Add(mid1);
                            platforms.Add(mid2);
                            game.Camera.ShakeCamera(10, 15);
                            Sound.PlaySoundEvent(game.CurrentChapter.CurrentBoss.soundObject, "platform_raise_2");
                            rockMoveAmount1 = Vector2.Zero;
                            rockMoveAmount2 = Vector2.Zero;

                            minHamSpawn = 500;
                            maxHamSpawn = 700;

                            enemyAmount = 2;
                        }

                        else if (bossTime > platformAppearTimes[2] && !platforms.Contains(top1))
                        {
                            platforms.Add(top1);
                            platforms.Add(top2);
                            // The boss can take damage only from the third rise on.
                            game.CurrentChapter.CurrentBoss.CanBeHurt = true;
                            game.Camera.ShakeCamera(10, 15);
                            Sound.PlaySoundEvent(game.CurrentChapter.CurrentBoss.soundObject, "platform_raise_3");
                            rockMoveAmount1 = Vector2.Zero;
                            rockMoveAmount2 = Vector2.Zero;

                            minHamSpawn = 450;
                            maxHamSpawn = 650;

                            enemyAmount = 3;
                        }

                        else if (bossTime > platformAppearTimes[3] && !platforms.Contains(crown1))
                        {
                            platforms.Add(crown1);
                            platforms.Add(crown2);
                            game.Camera.ShakeCamera(10, 15);
                            Sound.PlaySoundEvent(game.CurrentChapter.CurrentBoss.soundObject, "platform_raise_4");
                            rockMoveAmount1 = Vector2.Zero;
                            rockMoveAmount2 = Vector2.Zero;

                            minHamSpawn = 400;
                            maxHamSpawn = 600;
                            enemyAmount = 3;
                        }



                        // Each present pair glides toward its target. The step is the
                        // start-to-target difference divided by 60, taken away each frame, and an
                        // axis snaps to its target once within 3 pixels. Example: lowerLeftPos
                        // goes from (1599, mapRec.Y + 2634) to (1544, mapRec.Y + 2280), a step of
                        // about (0.92, 5.9) per frame, so it arrives in about 60 frames.
                        if (platforms.Contains(lower1))
                        {
                            if (rockMoveAmount1 == Vector2.Zero)
                            {
                                rockMoveAmount1 = (lowerLeftPos - new Vector2(1544, mapRec.Y + 2280)) / 60;
                                rockMoveAmount2 = (lowerRightPos - new Vector2(2933, mapRec.Y + 2288)) / 60;
                            }
                            // Once both axes have snapped, this inequality is false, so a finished
                            // pair stops moving even after the step vector is reused by the next
                            // pair.
                            if (lowerLeftPos != new Vector2(1544, mapRec.Y + 2280))
                            {
                                if (Math.Abs(lowerLeftPos.X - 1544) > 3)
                                    lowerLeftPos.X -= rockMoveAmount1.X;
                                else
                                    lowerLeftPos.X = 1544;

                                if (Math.Abs(lowerLeftPos.Y - (mapRec.Y + 2280)) > 3)
                                    lowerLeftPos.Y -= rockMoveAmount1.Y;
                                else
                                    lowerLeftPos.Y = mapRec.Y + 2280;
                            }
                            if (lowerRightPos != new Vector2(2933, mapRec.Y + 2288))
                            {
                                if (Math.Abs(lowerRightPos.X - 2933) > 3)
                                    lowerRightPos.X -= rockMoveAmount2.X;
                                else
                                    lowerRightPos.X = 2933;

                                if (Math.Abs(lowerRightPos.Y - (mapRec.Y + 2288)) > 3)
                                    lowerRightPos.Y -= rockMoveAmount2.Y;
                                else
                                    lowerRightPos.Y = mapRec.Y + 2288;
                            }

                        }
                        if (platforms.Contains(mid1))
                        {
                            if (rockMoveAmount1 == Vector2.Zero)
                            {
                                rockMoveAmount1 = (midLowerLeftPos - new Vector2(1431, mapRec.Y + 1770)) / 60;
                                rockMoveAmount2 = (midLowerRightPos - new Vector2(3327, mapRec.Y + 1798)) / 60;
                            }
                            if (midLowerLeftPos != new Vector2(1431, mapRec.Y + 1770))
                            {
                                if (Math.Abs(midLowerLeftPos.X - 1431) > 3)
                                    midLowerLeftPos.X -= rockMoveAmount1.X;
                                else
                                    midLowerLeftPos.X = 1431;

                                if (Math.Abs(midLowerLeftPos.Y - (mapRec.Y + 1770)) > 3)
                                    midLowerLeftPos.Y -= rockMoveAmount1.Y;
                                else
                                    midLowerLeftPos.Y = mapRec.Y + 1770;
                            }
                            if (midLowerRightPos != new Vector2(3327, mapRec.Y + 1798))
                            {
                                if (Math.Abs(midLowerRightPos.X - 3327) > 3)
                                    midLowerRightPos.X -= rockMoveAmount2.X;
                                else
                                    midLowerRightPos.X = 3327;

                                if (Math.Abs(midLowerRightPos.Y - (mapRec.Y + 1798)) > 3)
                                    midLowerRightPos.Y -= rockMoveAmount2.Y;
                                else
                                    midLowerRightPos.Y = mapRec.Y + 1798;
                            }
                        }
                        if (platforms.Contains(top1))
                        {
                            if (rockMoveAmount1 == Vector2.Zero)
                            {
                                rockMoveAmount1 = (topLeftPos - new Vector2(1786, mapRec.Y + 1261)) / 60;
                                rockMoveAmount2 = (topRightPos - new Vector2(2980, mapRec.Y + 1302)) / 60;
                            }
                            if (topLeftPos != new Vector2(1786, mapRec.Y + 1261))
                            {
                                if (Math.Abs(topLeftPos.X - 1786) > 3)
                                    topLeftPos.X -= rockMoveAmount1.X;
                                else
                                    topLeftPos.X = 1786;

                                if (Math.Abs(topLeftPos.Y - (mapRec.Y + 1261)) > 3)
                                    topLeftPos.Y -= rockMoveAmount1.Y;
                                else
                                    topLeftPos.Y = mapRec.Y + 1261;
                            }
                            if (topRightPos != new Vector2(2980, mapRec.Y + 1302))
                            {
                                if (Math.Abs(topRightPos.X - 2980) > 3)
                                    topRightPos.X -= rockMoveAmount2.X;
                                else
                                    topRightPos.X = 2980;

                                if (Math.Abs(topRightPos.Y - (mapRec.Y + 1302)) > 3)
                                    topRightPos.Y -= rockMoveAmount2.Y;
                                else
                                    topRightPos.Y = mapRec.Y + 1302;
                            }
                        }
                        if (platforms.Contains(crown1))
                        {
                            if (rockMoveAmount1 == Vector2.Zero)
                            {
                                rockMoveAmount1 = (crownLeftPos - new Vector2(2206, mapRec.Y + 951)) / 60;
                                rockMoveAmount2 = (crownRightPos - new Vector2(2670, mapRec.Y + 959)) / 60;
                            }
                            if (crownLeftPos != new Vector2(2206, mapRec.Y + 951))
                            {
                                if (Math.Abs(crownLeftPos.X - 2206) > 3)
                                    crownLeftPos.X -= rockMoveAmount1.X;
                                else
                                    crownLeftPos.X = 2206;

                                if (Math.Abs(crownLeftPos.Y - (mapRec.Y + 951)) > 3)
                                    crownLeftPos.Y -= rockMoveAmount1.Y;
                                else
                                    crownLeftPos.Y = mapRec.Y + 951;
                            }
                            if (crownRightPos != new Vector2(2670, mapRec.Y + 959))
                            {
                                if (Math.Abs(crownRightPos.X - 2670) > 3)
                                    crownRightPos.X -= rockMoveAmount2.X;
                                else
                                    crownRightPos.X = 2670;

                                if (Math.Abs(crownRightPos.Y - (mapRec.Y + 959)) > 3)
                                    crownRightPos.Y -= rockMoveAmount2.Y;
                                else
                                    crownRightPos.Y = mapRec.Y + 959;
                            }
                        }




                        // Constant camera rumble that grows near a point 200 pixels below the map
                        // centre, (2500, -495). Force is 1850 divided by the player's distance:
                        // 925 pixels away gives 2, more than 1850 away gives zero, and 462 or
                        // closer is capped at 4. At zero distance the division gives infinity,
                        // which the cap turns into 4.
                        float force = 1850 / Vector2.Distance(new Vector2(mapRec.Center.X, mapRec.Center.Y + 200), new Vector2(player.Rec.Center.X, player.Rec.Center.Y));
                        if (force < 1f)
                            force = 0f;
                        if (force > 4f)
                            force = 4f;

                        Game1.camera.ShakeCamera(1, force, true);
                    }
                    break;

                case (MapPhase.three):
                    {

                        // Guarded by lower1, so the eight phase two platforms are removed once on
                        // entering phase three, and the laser animation restarts from frame 0.
                        if (platforms.Contains(lower1))
                        {
                            platforms.Remove(lower1);
                            platforms.Remove(lower2);
                            platforms.Remove(mid1);
                            platforms.Remove(mid2);
                            platforms.Remove(top1);
                            platforms.Remove(top2);
                            platforms.Remove(crown1);
                            platforms.Remove(crown2);
                            laserFrame = 0;
                            laserDelay = 5;
                        }

                        if (player.VitalRec.Intersects(princessInteractBox))
                        {
                            // Either the interact key or the left bumper works, but only while the
                            // player overlaps the princess box. The chapter flag makes the trigger
                            // fire once and starts the final-boss cutscene.
                            if (HelperMethods.KeyPressed(Controls.interact.key) || MyGamePad.LeftBumperPressed())
                            {
                                if (!game.ChapterFive.ChapterBooleans["princessActivated"])
                                {
                                    Sound.PlayGlobalSoundEvent("princess_transform");
                                    game.ChapterFive.ChapterBooleans["princessActivated"] = true;
                                    game.CurrentChapter.state = Chapter.GameState.Cutscene;
                                    game.ChapterFive.chapterFiveScenes = ChapterFive.ChapterFiveScenes.FinalBossStart;
                                }
                            }
                        }
                    }
                    break;
            }
        }

        public void StartPhase2()
        {
            // The phase two textures must be loaded before mapPhase becomes four, because the next
            // background draw reads them. Clearing the platforms drops every phase one platform
            // before the new ground is added.
            LoadPhaseTwo();
            isPhaseTwo = true;
            platforms.Clear();
            mapPhase = MapPhase.four;
            //first ground level
            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(3866, -207, 650, 50), true, false, false, Platform.PlatformType.Room));
            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(2890, -302, 750, 50), true, false, false, Platform.PlatformType.Room));
            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(2120, -44, 650, 50), true, false, false, Platform.PlatformType.Room));

            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(4936, -651, 500, 50), true, false, false, Platform.PlatformType.Room));
            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(1899, -488, 550, 50), true, false, false, Platform.PlatformType.Room));
            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(4859, -105, 350, 50), true, false, false, Platform.PlatformType.Room));

            // The player is placed on the new arena, and the chapter's starting portal moves to
            // the top of the 2890 platform so that respawns land there.
            player.Position = new Vector2(3027, -664);
            player.UpdatePosition();
            game.CurrentChapter.StartingPortal = new Portal(2890, -302 - (int)game.portalSize.Y, MapName, Portal.DoorType.none);
            game.CurrentChapter.BossFight = true;
            // The boss spawns at Y = -2170 + 1186 = -984. Its health is set to 5 after the health
            // bar is filled.
            game.CurrentChapter.CurrentBoss = new ThePrincessPhaseTwo(new Vector2(3429, mapRec.Y + 1186), "The Princess", game, ref player, this);
            {
                game.CurrentChapter.CurrentBoss.SetHealthBarAtMax();
                game.CurrentChapter.CurrentBoss.faceTexture = game.EnemySpriteSheets["PrincessFace"];
                game.CurrentChapter.CurrentBoss.health = 5;
            }
        }

        /// <summary>
        /// Cutscene step for the princess's change, meant to be called once per frame. It bobs her,
        /// advances laserFrame every 5 frames, switches the music and shakes the camera when frame
        /// 15 is reached, and then loops frames 15 to 19.
        /// </summary>
        public void UpdatePrincessPhaseTwoTransition()
        {
            if (princessPosY < princessHoverTarget)
            {
                princessPosY += .3f;
                if (princessPosY >= princessHoverTarget)
                {
                    princessHoverTarget = princessPosY - 15;
                }
            }
            else
            {
                princessPosY -= .3f;
                if (princessPosY <= princessHoverTarget)
                {
                    princessHoverTarget = princessPosY + 15;
                }
            }

            laserDelay--;
            if (laserDelay <= 0)
            {
                laserDelay = 5;
                laserFrame++;

                // Frame 15 is reached once per run. After that, looping resets to 15 from 20, so
                // the == 15 test never fires again.
                if (laserFrame == 15)
                {
                    game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.princess_phase_02;
                    game.CurrentChapter.CurrentMap.PlayBackgroundMusic();

                    game.Camera.ShakeCamera(15, 20);
                }

                // One loop is 5 frame steps, which is 25 updates. Stage 0 needs 4 loops (100
                // updates), stage 1 needs 3 and stage 2 needs 2. After that, finalBossStart is set
                // and flickAmount starts counting again.
                if (laserFrame > 19)
                {
                    laserFrame = 15;

                    flickAmount++;
                    // phase3State only rises to 2, so the phase3State < 3 test always passes here.
                    if (flickAmount >= 2 + (2 - phase3State) && phase3State < 3)
                    {
                        flickAmount = 0;

                        if (phase3State < 2)
                        {
                            phase3State++;
                        }
                        else
                        {
                            finalBossStart = true;
                        }
                    }
                }
            }
        }

        public void DrawGoldBeam(SpriteBatch s)
        {
            // Drawn over the same rectangle as the laser. The frame name comes from the shared
            // laserFrame, so it follows whatever the transition has advanced it to.
            s.Draw(goldBeam["goldBeam" + laserFrame], new Rectangle(2066, mapRec.Y, 867, 2950), Color.White);
        }

        public void TurnMachineOn()
        {
            machineOn = true;
            // The camera shake and the machine sound start together, and the sound plays from the
            // emitter at the machine.
            game.Camera.ShakeCamera(5, 15f);
            Sound.PlaySoundEvent(machineSound.soundObject, "princess_machine_on");
        }
        public void TurnMachineOff()
        {
            machineOn = false;
        }
        public override void UpdateMapAnimations()
        {
            // Runs phase animations first and then the camera logic. Before StartPhase2 the camera
            // follows the player's location through the trigger areas. Afterward it uses a fixed
            // offset and a zoom that depends on the boss's movement.
            base.UpdateMapAnimations();

            switch (mapPhase)
            {
                case MapPhase.one:
                    {
                        staticDelay--;
                        if (staticDelay <= 0)
                        {
                            // Every 3 updates both monitor frames advance and wrap from 5 back to
                            // 0.
                            staticDelay = 3;
                            staticFrame++;
                            staticFrame2++;
                            if (staticFrame > 5)
                            {
                                staticFrame = 0;
                            }
                            if (staticFrame2 > 5)
                            {
                                staticFrame2 = 0;
                            }
                        }

                        if (machineOn)
                        {
                            // Advances with a delay of 5 up to frame 6. Frame 0 is then bumped to
                            // 1, so once running the table never shows its idle image again.
                            HelperMethods.UpdateAnimation(ref princessDelay, 5, ref princessFrame, 6);
                            if (princessFrame == 0)
                            {
                                princessFrame = 1;
                            }
                        }
                    }
                    break;

                case (MapPhase.two):
                    {
                    }
                    break;

                case (MapPhase.three):
                    {
                    }
                    break;
            }
            if (!isPhaseTwo)
            {
                // In the rise area outside phase three, the view lifts by 2.7 pixels per frame
                // toward about -375. Any offset above -210 jumps straight to -210. Zoom drops by
                // 0.0015 per frame and is floored at 0.7.
                if (player.VitalRec.Intersects(middleCameraRiseRec) && mapPhase != MapPhase.three)
                {
                    if (cameraOffset.Y > -375)
                        cameraOffset.Y -= 2.7f;
                    if (cameraOffset.Y > -210)
                        cameraOffset.Y = -210;

                    // The field zoomLevel decides whether to zoom, but the write goes to the map's
                    // ZoomLevel property and is copied into the camera.
                    if (zoomLevel > .7f)
                    {
                        game.CurrentChapter.CurrentMap.ZoomLevel -= .0015f;
                        game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                    }
                    if (game.CurrentChapter.CurrentMap.ZoomLevel < .7f)
                    {
                        game.CurrentChapter.CurrentMap.ZoomLevel = .7f;
                        game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                    }
                }
                else
                {
                    
                        // Outside the rise area the vertical offset eases back by 2.7 per frame to
                        // a level that depends on how far below the pan area's bottom (Y -237) the
                        // player's VitalRec top is: below 3 (that is, -237 + 230 = -7) it heads
                        // for -210, below -237 for -120, and otherwise for 0.
                        if (player.VitalRec.Y > middlePanRec.Y + middlePanRec.Height + 230)
                        {
                            if (cameraOffset.Y < -210)
                            {
                                cameraOffset.Y += 2.7f;
                            }
                        }
                        else if (player.VitalRec.Y > middlePanRec.Y + middlePanRec.Height)
                        {
                            if (cameraOffset.Y < -120)
                            {
                                cameraOffset.Y += 2.7f;
                            }
                        }
                        else if (cameraOffset.Y < 0)
                        {
                            cameraOffset.Y += 2.7f;
                        }
                    





                    // In the pan area, zoom eases down to 0.75. The view shifts up to 125 pixels
                    // toward the player's side when the player is more than 200 pixels from the
                    // map centre at X 2500. Near the centre the offset walks back by 2 and snaps
                    // to 0 within 4.
                    if (player.VitalRec.Intersects(middlePanRec))
                    {
                        if (zoomLevel > .75f)
                        {
                            game.CurrentChapter.CurrentMap.ZoomLevel -= .0015f;
                            game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                        }
                        if (game.CurrentChapter.CurrentMap.ZoomLevel < .75f)
                        {
                            game.CurrentChapter.CurrentMap.ZoomLevel = .75f;
                            game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                        }
                        if (player.VitalRec.Center.X < mapWidth / 2 - 200)
                        {
                            if (cameraOffset.X < 125)
                            {
                                cameraOffset.X += 2;
                            }
                        }
                        else if (player.VitalRec.Center.X > mapWidth / 2 + 200)
                        {
                            if (cameraOffset.X > -125)
                            {
                                cameraOffset.X -= 2;
                            }
                        }
                        else
                        {
                            if (cameraOffset.X != 0)
                            {
                                if (cameraOffset.X < -4)
                                {
                                    cameraOffset.X += 2;
                                }
                                else if (cameraOffset.X > 4)
                                {
                                    cameraOffset.X -= 2;
                                }
                                else
                                {
                                    cameraOffset.X = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside the pan area the horizontal offset always recentres, again in
                        // steps of 2 with a snap to 0.
                        if (cameraOffset.X != 0)
                        {
                            if (cameraOffset.X < -4)
                            {
                                cameraOffset.X += 2;
                            }
                            else if (cameraOffset.X > 4)
                            {
                                cameraOffset.X -= 2;
                            }
                            else
                            {
                                cameraOffset.X = 0;
                            }
                        }
                        // In the crown area zoom climbs to 1. Elsewhere it settles at 0.85 from
                        // either side, and the vertical offset is forced to -210 once VitalRecY is
                        // past 300.
                        if (player.VitalRec.Intersects(cameraCrownZoomRec))
                        {
                            if (zoomLevel < 1)
                            {
                                game.CurrentChapter.CurrentMap.ZoomLevel += .0015f;
                                if (game.CurrentChapter.CurrentMap.ZoomLevel > 1)
                                {
                                    game.CurrentChapter.CurrentMap.ZoomLevel = 1;
                                }
                            }
                        }
                        else
                        {
                            if (cameraOffset.Y > -210 && player.VitalRecY > 300)
                            {
                                cameraOffset.Y = -210;
                            }

                            if (zoomLevel < .85f)
                            {
                                game.CurrentChapter.CurrentMap.ZoomLevel += .0015f;
                                if (game.CurrentChapter.CurrentMap.ZoomLevel > .85f)
                                {
                                    game.CurrentChapter.CurrentMap.ZoomLevel = .85f;
                                }
                            }
                            else if (zoomLevel > .85f)
                            {
                                game.CurrentChapter.CurrentMap.ZoomLevel -= .0015f;
                                if (game.CurrentChapter.CurrentMap.ZoomLevel < .85f)
                                {
                                    game.CurrentChapter.CurrentMap.ZoomLevel = .85f;
                                }
                            }
                        }
                    }
                }

                SetCameraLockY(360);

                // Phase three overrides all of the above. The offset is fixed at -220, and during
                // the princess cutscene the camera is placed directly. It follows the player until
                // the laser reaches frame 15, then centres on X 2500, and from stage 1 on it rises
                // 220 pixels per stage above the player.
                if (mapPhase == MapPhase.three)
                {
                    cameraOffset.Y = -220;
                    if (game.CurrentChapter.state == Chapter.GameState.Cutscene)
                    {
                        if (game.ChapterFive.ChapterBooleans["princessActivated"] )
                        {
                            if (phase3State > 0)
                            {
                                game.Camera.SetCenterInstantly(2500, player.VitalRec.Center.Y - 220 * phase3State);
                            }
                            else if (laserFrame >= 15)
                            {
                                game.Camera.SetCenterInstantly(2500, player.VitalRec.Center.Y - 220);

                            }
                            else
                            {
                                game.Camera.SetCenterInstantly(player.VitalRec.Center.X, player.VitalRec.Center.Y - 220);

                            }
                            // Cutscene zoom falls with the square of the stage: 0.85 at stage 0,
                            // 0.80 at stage 1 and 0.65 at stage 2.
                            zoomLevel = .85f - (.05f * (phase3State * phase3State));
                            game.Camera.SetZoomInstantly(zoomLevel);

                        }
                    }
                }
            }
            else
            {
                // After StartPhase2, the boss must be a ThePrincessPhaseTwo whenever BossFight is
                // true, or the as-cast gives null and reading movementState throws. Zoom is 0.9
                // while she strangles and 0.7 otherwise, and mapWidth is set to 8000 every frame.
                if (game.CurrentChapter.BossFight)
                {
                    if ((game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).movementState == ThePrincessPhaseTwo.Movestate.strangle)
                    {
                        zoomLevel = .9f;
                    }
                    else
                        zoomLevel = .7f;
                    cameraOffset.X = 0;
                    cameraOffset.Y = -30;
                    mapWidth = 8000;

                }
            }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            // Foreground layers are drawn over the base output. A parallax factor of 1 moves with
            // the world, and 1.1 moves slightly faster than it.
            base.DrawParallaxAndForeground(s, camera);

            switch (mapPhase)
            {
                case (MapPhase.one):
                    {
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
                        s.Draw(foreground1, mapRec, Color.White);
                        s.End();
                    }
                    break;

                case (MapPhase.two):
                    {
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1.1f, this, game));
                        s.Draw(foreground2, new Vector2(0, mapRec.Y), Color.White);
                        s.End();

                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1.1f, this, game));
                        // The same foreground art, flipped horizontally, covers the right edge. It
                        // starts at mapWidth minus its width plus 350.
                        s.Draw(foreground2, new Vector2(mapWidth - foreground2.Width + 350, mapRec.Y), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                        s.End();
                    }
                    break;
                case (MapPhase.three):
                    {
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1.1f, this, game));
                        s.Draw(foreground3, new Vector2(0, mapRec.Y + 1827), Color.White);
                        s.End();

                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1.1f, this, game));
                        s.Draw(foreground3, new Vector2(mapWidth - foreground3.Width + 350, mapRec.Y + 1827), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                        s.End();

                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
                        // The gold beam appears only after the princess is activated, and it is
                        // drawn in the same batch before the phase three overlay so that the
                        // overlay lies on top.
                        if(game.ChapterFive.ChapterBooleans["princessActivated"])
                        {
                            DrawGoldBeam(s);
                        }
                        s.Draw(overlay3, mapRec, null, Color.White);
                        s.End();
                    }
                    break;
                default:
                    {
                        
                    }
                    break;
            }


        }

        public void DrawLaser(SpriteBatch s)
        {
            // Draw-time animation: each call advances laserDelay and laserFrame through the
            // helper. Frames below 14 are raised to 14, so only frame 14 and above are drawn. The
            // counters are the same ones UpdatePrincessPhaseTwoTransition uses, so calling both in
            // one frame advances the laser twice.
            HelperMethods.UpdateAnimation(ref laserDelay, 5, ref laserFrame, 19);
            if (laserFrame < 14)
            {
                laserFrame = 14;
            }
            s.Draw(Game1.g.EnemySpriteSheets["laser" + laserFrame], new Rectangle(2066, mapRec.Y, 867, 2950), Color.White);
        }

        public void DrawOrbPrincess(SpriteBatch s, Camera camera)
        {
            // The orb advances one frame every 5 draws, up to frame 15. The orb's back layer, the
            // half-transparent floating princess and the orb's front layer are drawn in that
            // order, so she appears inside the orb.
            HelperMethods.UpdateAnimation(ref orbDelay, 5, ref orbFrame, 15);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(game.EnemySpriteSheets["orb2" + orbFrame], new Rectangle(1645, mapRec.Y + 948, 1710, 1710), Color.White);
            s.End();
            

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(1, .95f, this, game));
            // She is centred on the map's horizontal middle, with the hover bob added to her Y.
            // Vertical parallax of 0.95 makes her drift slightly against the orb.
            s.Draw(princessFloat, new Vector2(MapWidth / 2, mapRec.Y + 1808 + princessPosY), null, Color.White * .5f, 0, new Vector2(princessFloat.Width / 2, princessFloat.Height / 2), 1, SpriteEffects.None, 0);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(game.EnemySpriteSheets["orb1" + orbFrame], new Rectangle(1645, mapRec.Y + 948, 1710, 1710), Color.White);
            s.End();
        }
        /// <summary>
        /// Background layers for each phase. Each batch's camera transform sets its parallax depth,
        /// and within the batch later draws cover earlier ones.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            switch (mapPhase)
            {
                case (MapPhase.one):
                    {
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
                        s.Draw(farBack, new Rectangle(0, mapRec.Y + 2000, mapWidth, farBack.Height), Color.White);
                        s.End();
                        // Three parallax strips at 0.4, 0.5 and 0.6, drawn farthest first.
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.4f, this, game));
                        s.Draw(parallax3, new Vector2(0, mapRec.Y + 1632), Color.White);
                        s.End();
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.5f, this, game));
                        s.Draw(parallax2, new Vector2(0, mapRec.Y + 1632), Color.White);
                        s.End();
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.6f, this, game));
                        s.Draw(parallax, new Vector2(0, mapRec.Y + 1632), Color.White);
                        s.End();

                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
                        // The back art comes in two pieces, the second starting at X 4000. Both
                        // are bottom-aligned to mapRec.Y + 2950, which is mapRec.Bottom (780).
                        s.Draw(back11, new Vector2(0, mapRec.Y + 2950 - back11.Height), Color.White);
                        s.Draw(back12, new Vector2(4000, mapRec.Y + 2950 - back11.Height), Color.White);
                        s.Draw(monitors["skullStatic" + staticFrame], new Vector2(2163, mapRec.Y + 2370), null, Color.White, 0, Vector2.Zero, .9f, SpriteEffects.FlipHorizontally, 0);
                        s.Draw(monitors["skullStatic" + staticFrame2], new Vector2(2655, mapRec.Y + 2370), null, Color.White, 0, Vector2.Zero, .9f, SpriteEffects.None, 0);
                        s.Draw(wirePatch, new Vector2(2308, mapRec.Y + 2355), Color.White);
                        s.Draw(table["princess" + princessFrame], new Vector2(2285, mapRec.Y + 2287), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
                        // While the machine runs, Random.Next(-1, 1) returns -1 or 0, so the
                        // jitter only ever shifts it left or up.
                        s.Draw(machine, new Vector2(2272, mapRec.Y + 1620) + (machineOn ? new Vector2(Game1.randomNumberGen.Next(-1, 1), Game1.randomNumberGen.Next(-1, 1)) : Vector2.Zero), Color.White);

                        if (princessAscended)
                        {
                            DrawLaser(s);
                        }
                        s.End();
                        
                    }
                    break;

                case (MapPhase.two):
                    {
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
                        s.Draw(Game1.whiteFilter, mapRec, Game1.backgroundBlack);
                        s.End();

                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.4f, this, game));
                        s.Draw(parallax3, new Vector2(0, mapRec.Y + 1632), Color.White);
                        s.End();
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.5f, this, game));
                        s.Draw(parallax2, new Vector2(0, mapRec.Y + 1632), Color.White);
                        s.End();
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.6f, this, game));
                        s.Draw(parallax, new Vector2(0, mapRec.Y + 1632), Color.White);
                        s.End();
                        
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
                        s.Draw(farBack2, mapRec, Color.White);
                        DrawLaser(s);
                        s.End();

                        DrawOrbPrincess(s, camera);

                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
                        s.Draw(back21, new Vector2(0, mapRec.Y + 2950 - back21.Height), Color.White);
                        s.Draw(back22, new Vector2(4000, mapRec.Y + 2950 - back22.Height), Color.White);
                        // The shake offsets are re-rolled only on draws where DrawLaser has just
                        // left laserDelay at 4, so the rocks jump once per laser frame rather than
                        // every draw.
                        if (laserDelay == 4)
                        {
                            rockShake1.X = Game1.randomNumberGen.Next(-3, 3);
                            rockShake1.Y = Game1.randomNumberGen.Next(-3, 3);
                            rockShake2.X = Game1.randomNumberGen.Next(-3, 3);
                            rockShake2.Y = Game1.randomNumberGen.Next(-3, 3);
                            rockShake3.X = Game1.randomNumberGen.Next(-3, 3);
                            rockShake3.Y = Game1.randomNumberGen.Next(-3, 3);
                        }

                        // A rising rock trembles only while bossTime is still below its pair's
                        // threshold. Once risen it is drawn still at its gliding position. The
                        // unnamed rocks tremble for the whole phase.
                        s.Draw(rocks["lowerRight"], lowerRightPos +( bossTime<platformAppearTimes[0]? rockShake1 : Vector2.Zero), Color.White);
                        s.Draw(rocks["midLowerLeft"], midLowerLeftPos + (bossTime < platformAppearTimes[1] ? rockShake2 : Vector2.Zero), Color.White);
                        s.Draw(rocks["rocks"], new Vector2(1691, mapRec.Y + 2592) +rockShake3, Color.White);
                        s.Draw(rocks["midLowerRight"], midLowerRightPos + (bossTime < platformAppearTimes[1] ? rockShake1 : Vector2.Zero), Color.White);
                        s.Draw(rocks["midTopRight"], topRightPos + (bossTime < platformAppearTimes[2] ? rockShake2 : Vector2.Zero), Color.White);
                        s.Draw(rocks["midTopLeft"], topLeftPos + (bossTime < platformAppearTimes[2] ? rockShake3 : Vector2.Zero), Color.White);
                        s.Draw(rocks["lowerLeft"], lowerLeftPos + (bossTime < platformAppearTimes[0] ? rockShake1 : Vector2.Zero), Color.White);
                        s.Draw(rocks["rocks2"], new Vector2(2082, mapRec.Y + 2609) + rockShake1 , Color.White);
                        s.Draw(rocks["rocks3"], new Vector2(2258, mapRec.Y + 2643) + rockShake2, Color.White);
                        s.Draw(rocks["topRight"], crownRightPos + (bossTime < platformAppearTimes[3] ? rockShake3 : Vector2.Zero), Color.White);
                        s.Draw(rocks["topLeft"], crownLeftPos + (bossTime < platformAppearTimes[3] ? rockShake2 : Vector2.Zero), Color.White);
                        s.Draw(rocks["rocks4"], new Vector2(2382, mapRec.Y + 2672) + rockShake1, Color.White);
                        s.Draw(rocks["rocks5"], new Vector2(2135, mapRec.Y + 2643) + rockShake2, Color.White);
                        s.Draw(rocks["rocks6"], new Vector2(1422, mapRec.Y + 2653) + rockShake3, Color.White);
                        s.Draw(rocks["rocks7"], new Vector2(1412, mapRec.Y + 2659) + rockShake1, Color.White);
                        s.Draw(rocks["rocks8"], new Vector2(1608, mapRec.Y + 2681) + rockShake2, Color.White);
                        s.Draw(rocks["rocks9"], new Vector2(1437, mapRec.Y + 2740) + rockShake3, Color.White);
                        s.Draw(rocks["rocks10"], new Vector2(1468, mapRec.Y + 2730) + rockShake1, Color.White);
                        s.Draw(rocks["rocks11"], new Vector2(1606, mapRec.Y + 2753) + rockShake2, Color.White);
                        s.Draw(rocks["rocks12"], new Vector2(1872, mapRec.Y + 2831) + rockShake3, Color.White);

                        

                        s.Draw(groundPatch, new Vector2(959, mapRec.Y + 2644), Color.White);
                        s.End();

                    }
                    break;

                case (MapPhase.three):
                    {
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
                        s.Draw(back31, new Vector2(0, mapRec.Y + 2950 - back21.Height), Color.White);
                        s.Draw(back32, new Vector2(4000, mapRec.Y + 2950 - back22.Height), Color.White);
                        // In phase three only rockShake1 is refreshed. Stage 0's rock is drawn
                        // without shake, and stages 1 and 2 shake.
                        if (laserDelay == 4)
                        {
                            rockShake1.X = Game1.randomNumberGen.Next(-3, 3);
                            rockShake1.Y = Game1.randomNumberGen.Next(-3, 3);
                        }
                        switch (phase3State)
                        {
                            case (0):
                                {
                                    s.Draw(rockPhase31, new Vector2(1424, mapRec.Bottom - rockPhase31.Height - 45), Color.White);
                                }
                                break;
                            case (1):
                                {
                                    s.Draw(rockPhase32, new Vector2(1424, mapRec.Bottom - rockPhase32.Height - 45) + rockShake1, Color.White);
                                }
                                break;
                            case (2):
                                {
                                    s.Draw(rockPhase33, new Vector2(1424, mapRec.Bottom - rockPhase33.Height - 45) + rockShake1, Color.White);
                                }
                                break;
                        }
                        // The collapsed princess shows until the transition laser reaches frame
                        // 15.
                        if (laserFrame < 15)
                        {
                            s.Draw(game.EnemySpriteSheets["princess_collapsed"], new Vector2(2248, mapRec.Y + 2355), Color.White);
                        }


                        s.Draw(groundPatch3, new Vector2(959, mapRec.Y + 2644), Color.White);
                        // The prompt rectangle is rebuilt with the same values on every draw, so
                        // the Contains checks find the copy added earlier. The prompt is added
                        // once while the player overlaps the box before activation, and removed
                        // when either condition ends.
                        princessFRec = new Rectangle(2476, mapRec.Y + 2540, 43, 65);

                        if (player.VitalRec.Intersects(princessInteractBox) && !game.ChapterFive.ChapterBooleans["princessActivated"])
                        {
                            if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(princessFRec))
                            {
                                Chapter.effectsManager.AddForeroundFButton(princessFRec);
                            }
                        }
                        else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(princessFRec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(princessFRec);
                        }
                        
                        s.End();

                    }
                    break;

                case (MapPhase.four):
                    {
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
                        // The sky is stretched across mapWidth, which is 8000 once the phase two
                        // camera code has run. The three parallax strips at 0.2, 0.4 and 0.7
                        // follow, then the ground art and platforms at full depth.
                        s.Draw(p2Sky, new Rectangle(0, mapRec.Y, mapWidth, 3600), Color.White);

                        s.End();
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.2f, this, game));
                        s.Draw(p2Parallax3, new Rectangle(754, mapRec.Y + 719, 4511, 1535), Color.White);
                        s.End();
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.4f, this, game));
                        s.Draw(p2Parallax2, new Rectangle(392, mapRec.Y + 707, 4984, 1749), Color.White);
                        s.End();
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.7f, this, game));
                        s.Draw(p2Parallax1, new Rectangle(101, mapRec.Y + 721, 6017, 2047), Color.White);
                        s.End();

                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
                        s.Draw(p2Back, new Rectangle(0, mapRec.Y, mapWidth, p2Back.Height), Color.White);
                        s.Draw(p2Plats, new Vector2(1882, mapRec.Y + 1421), Color.White);
                        s.End();

                    }
                    break;

                default:
                    {
                    }
                    break;

            }


        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Anchored on the first platform from AddPlatforms and kept unusable. The static field
            // is replaced whenever a new LibraryThree sets its portals.
            toLibrary2 = new Portal(10, platforms[0], mapName, Portal.DoorType.none);
            toLibrary2.IsUseable = false;
        }
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Links this map's portal to LibraryTwo's matching static portal, which must already
            // be set when this runs.
            portals.Add(toLibrary2, LibraryTwo.toLibrary3);
        }
    }
}
