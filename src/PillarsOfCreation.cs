/*
 * Builds and runs one large scrolling level. The constructor fixes the map size and places a
 * two-task bounty sign, platforms, portals and interactive objects. After that, Update tops up the
 * enemy population each frame and checks the bounty. LoadEnemyData (on entry) and Update
 * (afterwards) both spawn through the two respawn methods. Those methods share per-type counters
 * in enemyNamesAndNumberInMap, which cap Ferocactus, buzzard and troll numbers. LoadContent loads
 * two frames of every map, background and foreground texture and starts four positioned ambience
 * emitters; backgroundTimer, advanced in UpdateMapAnimations, chooses which frame each draw pass
 * uses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using WwiseSharp;

namespace CynoNix 
{
    /// <summary>
    /// Derives from MapClass and overrides its load, update and draw hooks. The two respawn methods
    /// take extra parameters, so they sit beside the base versions rather than overriding them.
    /// </summary>
    class PillarsOfCreation : MapClass
    {
        #region Portal Calls
        /// <summary>
        /// These are static so other maps can name them as destinations; each one is replaced
        /// whenever SetPortals runs.
        /// </summary>
        public static Portal toOasis;
        public static Portal toRoadsEnd;
        public static Portal toCrashSite;
        /// <summary>
        /// Built with a reference to doorLock, so passing through depends on the Silver Key lock.
        /// </summary>
        public static Portal toTreasureRoom;
        public static Portal toBathroom;
        #endregion

        #region Textures
        /// <summary>
        /// Each layer has two frames. map1 to map4 and the back and fore textures ending in 1 form
        /// the first frame; map12 to map42 and those ending in 2 form the second.
        /// </summary>
        Texture2D map1, map2, map3, map4, map12, map22, map32, map42, back11, back12, back21, back22, back31, back32, fore11, fore12, fore21, fore22, fore32, fore31, treasureDoor, outhouse;
        #endregion

        #region Objects
        DoorLock cactusLock;
        #endregion

        #region Ints
        /// <summary>
        /// Counts from 0 to 10 and wraps, driving an 11-tick cycle that swaps between the two
        /// texture frames.
        /// </summary>
        int backgroundTimer;
        #endregion

        #region Rectangles
        /// <summary>
        /// Flight area given to the buzzards. Its y is -715 + 879 - 705 = -541, and it spans x 550
        /// to 11750 and is 550 pixels high.
        /// </summary>
        Rectangle skySpawnRec;
        #endregion

        #region DoorLocks
        /// <summary>
        /// Registered in doorLocks under key "1" and passed by reference to the treasure room
        /// portal.
        /// </summary>
        DoorLock doorLock;
        #endregion

        #region SoundEmitter
        /// <summary>
        /// One emitter per ambience zone; SetSoundEmittersOnEnter gives each one several positions.
        /// </summary>
        SoundEmitter amb1, amb2, amb3, amb4;
        #endregion
       
        #region Class Implementations
        /// <summary>
        /// Order matters here: mapRec is set first because later placements add to mapRec.Y, and
        /// platforms come before portals.
        /// </summary>
        public PillarsOfCreation(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 1795;
            mapWidth = 12077;
            mapName = "Pillars of Creation";
            // Y = 1080 - 1795 = -715, so the map rises above the screen height and every
            // mapRec.Y-relative coordinate below is negative or small.
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, 1597);
            mapWithMapQuest = true;
            // The sign sits at x 9150, y -715 + 111 = -604. Its tasks count 25 Ferocacti and 10
            // buzzards, and its reward list holds a FirePendant, 77500 experience and 10 karma.
            MapQuestSign mapQuestSignn = new MapQuestSign(
                9150, mapRec.Y + 111, "Chase off unwanted pests",
                new List<MapQuestTask>
                {
                    new MapQuestTask("Furious Ferocactus", 25),
                    new MapQuestTask("Burnie Buzzard", 10)

                },
                player, new List<Object> { (Object)new FirePendant(), (Object)new Experience(77500), (Object)new Karma(10) }, false
            );
            // Update reads the first entry of mapQuestSigns, which is this sign while it stays the
            // only one.
            mapQuestSigns.Add("1", mapQuestSignn);
            zoomLevel = 0.7f;
            enemyAmount = 15;
            yScroll = true;

            // Platforms must exist before SetPortals runs, because it anchors three portals to
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            // The respawn methods read and increment these entries by key, so they must be added
            // before any spawn runs; all three start at zero.
            enemyNamesAndNumberInMap.Add("Furious Ferocactus", 0);
            enemyNamesAndNumberInMap.Add("Burnie Buzzard", 0);
            enemyNamesAndNumberInMap.Add("Field Troll", 0);
            currentBackgroundMusic = Sound.MusicNames.egypt;

            //Environment
            skySpawnRec = new Rectangle(
                550, (mapRec.Y + 879 - 705), 11200, 550
            );

            //Interactive Objects
            interactiveObjects.Add("1", new FloatingTV(game, 11196, (mapRec.Y + 864), Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            // Each FloatingTV takes its image from Game1.interactiveObjects["Barrel"] and shares
            // the same size arguments; only position and facingRight differ.
            interactiveObjects.Add("2", new FloatingTV(game, 3554, (mapRec.Y + 654), Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("3", new FloatingTV(game, 8497, (mapRec.Y + 471), Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("4", new FloatingTV(game, 711, (mapRec.Y + 1001), Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("5", new FloatingTV(game, 5521 , (mapRec.Y + 88), Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            // The locker rectangle covers x 5894 to 6897 and starts at the map's top edge,
            // mapRec.Y.
            interactiveObjects.Add("6", new LivingLocker(game, new Rectangle(5894, mapRec.Y, 1003, 306)));
        }
        #endregion

    
        #region Content Loading

        /// <summary>
        /// Loads both flicker frames of every layer plus the door and outhouse sprites, then starts
        /// the ambience emitters and loads the NPC.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            back11 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\background11");
            back21 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\background21");
            back31 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\background31");
            back12 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\background12");
            back22 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\background22");
            back32 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\background32");
            fore11 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\fore11");
            fore21 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\fore21");
            fore31 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\fore31");
            fore12 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\fore12");
            fore22 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\fore22");
            fore32 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\fore32");
            map1 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\map11");
            map2 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\map21");
            map3 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\map31");
            map4 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\map41");
            map12 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\map12");
            map22 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\map22");
            map32 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\map32");
            map42 = content.Load<Texture2D>("Maps\\History\\Glitches\\PillarsOfCreation\\map42");
            treasureDoor = content.Load<Texture2D>("TreasureDoor");
            outhouse = content.Load<Texture2D>("Maps\\Outhouse");

            // Emitter positions are built from mapRec.Y, which the constructor has already set.
            SetSoundEmittersOnEnter();

            // Paired with the identical UnloadNPC call in UnloadNPCContent.
            LoadNPC("Portal Repair Specialist", null, "student_male", false);
        }

        /// <summary>
        /// Each of the four blocks follows the same steps: create an emitter at its first point,
        /// update it, hand its sound object a list of points, then start its event. The lists hold
        /// 7, 7, 12 and 9 points.
        /// </summary>
        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            //biology

            //Set up the Sound Emitters
            SetUpSoundEmitter(ref amb1, 3211, mapRec.Y + 1225, true);
            amb1.Update();

            // Reused by all four blocks; each block rebuilds trans and converts it into this
            // array.
            WwiseSharpTransform[] pos;

            // All points have z = 0, and the first point repeats the emitter's own set-up
            // position.
            List<WwiseSharpTransform> trans = new List<WwiseSharpTransform>
            {
                new WwiseSharpTransform(
                    3211, mapRec.Y + 1225, 0
                ),
                new WwiseSharpTransform(
                    2632, mapRec.Y + 1225, 0
                ),
                new WwiseSharpTransform(
                    3301, mapRec.Y + 904, 0
                ),
                new WwiseSharpTransform(
                    2191, mapRec.Y + 904, 0
                ),
                new WwiseSharpTransform(
                    2722, mapRec.Y + 904, 0
                ),
                new WwiseSharpTransform(
                    3067, mapRec.Y + 509, 0
                ),
                new WwiseSharpTransform(
                    2488, mapRec.Y + 509, 0
                )
            };
            pos = trans.ToArray();
            // The point count is cast to UInt16, so each list must stay below 65536 entries.
            Sound.SetMultiplePositions(amb1.soundObject, pos, (UInt16)pos.Count());
            Sound.PlaySoundEvent(amb1.soundObject, "tear_ambience_science_biology_play");

            //ocean
            //Set up the Sound Emitters
            SetUpSoundEmitter(ref amb2, 1870, mapRec.Y + 1199, true);
            amb2.Update();

            trans = new List<WwiseSharpTransform>
            {
                new WwiseSharpTransform(
                    1870, mapRec.Y + 1199, 0
                ),
                new WwiseSharpTransform(
                    1291, mapRec.Y + 1199, 0
                ),
                new WwiseSharpTransform(
                    1960, mapRec.Y + 878, 0
                ),
                new WwiseSharpTransform(
                    850, mapRec.Y + 878, 0
                ),
                new WwiseSharpTransform(
                    1381, mapRec.Y + 878, 0
                ),
                new WwiseSharpTransform(
                    1726, mapRec.Y + 483, 0
                ),
                new WwiseSharpTransform(
                    1147, mapRec.Y + 483, 0
                )
            };
            pos = trans.ToArray();
            Sound.SetMultiplePositions(amb2.soundObject, pos, (UInt16)pos.Count());
            Sound.PlaySoundEvent(amb2.soundObject, "tear_ambience_ocean_play");

            //cubism
            SetUpSoundEmitter(ref amb3, 8384, mapRec.Y + 1225, true);
            amb3.Update();

            // This zone has the most points (12), including three high ones at y offsets 322, 312
            // and 306.
            trans = new List<WwiseSharpTransform>
            {
                new WwiseSharpTransform(
                    8384, mapRec.Y + 1225, 0
                ),
                new WwiseSharpTransform(
                    7274, mapRec.Y + 1225, 0
                ),
                new WwiseSharpTransform(
                    7805, mapRec.Y + 1225, 0
                ),
                new WwiseSharpTransform(
                    8474, mapRec.Y + 904, 0
                ),
                new WwiseSharpTransform(
                    7364, mapRec.Y + 904, 0
                ),
                new WwiseSharpTransform(
                    7895, mapRec.Y + 904, 0
                ),
                new WwiseSharpTransform(
                    8240, mapRec.Y + 509, 0
                ),
                new WwiseSharpTransform(
                    7130, mapRec.Y + 509, 0
                ),
                new WwiseSharpTransform(
                    7661, mapRec.Y + 509, 0
                ),
                new WwiseSharpTransform(
                    6809, mapRec.Y + 322, 0
                ),
                new WwiseSharpTransform(
                    6407, mapRec.Y + 312, 0
                ),
                new WwiseSharpTransform(
                    5903, mapRec.Y + 306, 0
                )
            };
            pos = trans.ToArray();
            Sound.SetMultiplePositions(amb3.soundObject, pos, (UInt16)pos.Count());
            Sound.PlaySoundEvent(amb3.soundObject, "tear_ambience_cubism_play");

            //ent forest
            //Set up the Sound Emitters
            SetUpSoundEmitter(ref amb4, 10557, mapRec.Y + 1225, true);
            amb4.Update();

            trans = new List<WwiseSharpTransform>
            {
                new WwiseSharpTransform(
                    10557, mapRec.Y + 1225, 0
                ),
                new WwiseSharpTransform(
                    9447, mapRec.Y + 1225, 0
                ),
                new WwiseSharpTransform(
                    9978, mapRec.Y + 1225, 0
                ),
                new WwiseSharpTransform(
                    10647, mapRec.Y + 904, 0
                ),
                new WwiseSharpTransform(
                    9537, mapRec.Y + 904, 0
                ),
                new WwiseSharpTransform(
                    10068, mapRec.Y + 904, 0
                ),
                new WwiseSharpTransform(
                    10413, mapRec.Y + 509, 0
                ),
                new WwiseSharpTransform(
                    9303, mapRec.Y + 509, 0
                ),
                new WwiseSharpTransform(
                    9834, mapRec.Y + 509, 0
                )
            };
            pos = trans.ToArray();
            Sound.SetMultiplePositions(amb4.soundObject, pos, (UInt16)pos.Count());
            Sound.PlaySoundEvent(amb4.soundObject, "tear_ambience_ent_forest_play");
        }
        #endregion


        /// <summary>
        /// Loads content for all three enemy types before any of them is spawned.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.TrollEnemy(content, false);
            EnemyContentLoader.FuriousFerocactusEnemy(content);
            EnemyContentLoader.BurnieBuzzardEnemy(content);

            //spawn in enemies if the intial enemies arent satifsfied
            if (enemiesInMap.Count == 0)
            {
                // Runs only when the map starts with no enemies. The caps of 7 Ferocacti, 6
                // buzzards and 2 trolls add up to 15, equal to enemyAmount, so the loop ends only
                // once every type reaches its cap. Ground spawns pass true and appear at once;
                // buzzards pass false and keep their delay.
                while (enemiesInMap.Count < enemyAmount)
                {
                    RespawnFlyingEnemies(skySpawnRec, false);
                    RespawnGroundEnemies(true);
                }
            }
        }
        #region Unload Content

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Portal Repair Specialist", null, "student_male", false);
        }

        /// <summary>
        /// Adds at most one Ferocactus and, when entering, one troll per call. It reads pos,
        /// monsterX and platformNum after the base call has run.
        /// </summary>
        public void RespawnGroundEnemies(bool enteringMap)
        {
            base.RespawnGroundEnemies();
            if (enemyNamesAndNumberInMap["Furious Ferocactus"] < 7)
            {
                FuriousFerocactus FuriousFerocactus = new FuriousFerocactus(pos, "Furious Ferocactus", game, ref player, this, Enemy.EnemyLevel.ch4Tier3);
                // Places the enemy with its bottom 10 pixels above the chosen platform's top. For
                // example, a platform top of 500 and an enemy height of 120 give y = 500 - 120 -
                // 10 = 370.
                monsterY = platforms[platformNum].Rec.Y - FuriousFerocactus.Rec.Height - 10;
                FuriousFerocactus.Position = new Vector2(monsterX, monsterY);
                // Random.Next excludes its upper bound, so the delay falls between 160 and 239
                // ticks.
                FuriousFerocactus.TimeBeforeSpawn = Game1.randomNumberGen.Next(160, 240);
                if (enteringMap) { FuriousFerocactus.TimeBeforeSpawn = 0; FuriousFerocactus.SpawnWithPoof = false; }
                Rectangle FuriousFerocactusRec = new Rectangle(FuriousFerocactus.RecX, monsterY, FuriousFerocactus.Rec.Width, FuriousFerocactus.Rec.Height);
                // A spawn that would overlap the player is dropped without being counted, so a
                // later call tries again at a new spot.
                if (!FuriousFerocactusRec.Intersects(player.Rec))
                {
                    FuriousFerocactus.UpdateRectangles();
                    enemyNamesAndNumberInMap["Furious Ferocactus"]++;

                    AddEnemyToEnemyList(FuriousFerocactus);
                }
            }
            // Trolls are added only on entry, so Update, which passes false, never replaces a
            // troll that is lost.
            if (enemyNamesAndNumberInMap["Field Troll"] < 2 && enteringMap)
            {
                // Unlike the Ferocactus, the troll is added without a check against the player's
                // rectangle and always appears at once.
                Troll trollEnemy = new Troll(pos, "Field Troll", game, ref player, this, null, Enemy.EnemyLevel.ch4Tier3, Enemy.EnemyLevel.ch4Tier3);
                trollEnemy.goblinSpitAmmo = 0;
                monsterY = platforms[platformNum].Rec.Y - trollEnemy.Rec.Height - 10;
                trollEnemy.Position = new Vector2(monsterX, monsterY);
                trollEnemy.TimeBeforeSpawn = 0;
                trollEnemy.SpawnWithPoof = false;
                trollEnemy.Hostile = true;
                trollEnemy.UpdateRectangles();
                enemyNamesAndNumberInMap["Field Troll"]++;
                AddEnemyToEnemyList(trollEnemy);
            }
        }

        /// <summary>
        /// The parameter mapRec hides the field of the same name, so inside this method it is the
        /// flight area passed in (skySpawnRec from both callers), not the map bounds.
        /// </summary>
        public void RespawnFlyingEnemies(Rectangle mapRec, bool enteringMap)
        {
            base.RespawnFlyingEnemies(mapRec);

            // Adds one buzzard per call until six are counted, with no overlap check against the
            // player.
            if (enemyNamesAndNumberInMap["Burnie Buzzard"] < 6)
            {
                #region Burnie Buzzard
                BurnieBuzzard BurnieBuzzard = new BurnieBuzzard(pos, "Burnie Buzzard", game, ref player, this, mapRec, Enemy.EnemyLevel.ch4Tier3);
                // The delay is 300 to 399 ticks unless the buzzard spawns on entry.
                BurnieBuzzard.TimeBeforeSpawn = Game1.randomNumberGen.Next(300, 400);
                if (enteringMap) { BurnieBuzzard.TimeBeforeSpawn = 0; BurnieBuzzard.SpawnWithPoof = false; }
                enemyNamesAndNumberInMap["Burnie Buzzard"]++;

                AddEnemyToEnemyList(BurnieBuzzard);
                #endregion
            }
        }
        #endregion

        #region Playing Music
        /// <summary>
        /// Called every frame from Update, together with PlayAmbience.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_desert");
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            // Makes at most one attempt of each kind per frame while below enemyAmount. A cleared
            // map therefore refills gradually, and each new enemy also waits out its
            // TimeBeforeSpawn.
            if (enemiesInMap.Count < enemyAmount)
            {
                RespawnFlyingEnemies(skySpawnRec, false);
                RespawnGroundEnemies(false);
            }
            // Completion is tested through both tasks of the first sign, the Ferocactus and buzzard counts.
            // CompletedQuest is set again on every frame the check holds.
            if (CheckMapQuestTask(mapQuestSigns.ElementAt(0).Value.mapQuestTasks[0])
                && CheckMapQuestTask(mapQuestSigns.ElementAt(0).Value.mapQuestTasks[1]))
            {
                mapQuestSigns.ElementAt(0).Value.CompletedQuest = true;
            }

        }     
        #endregion
        
        #region Map Animations
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Reapplies the camera's vertical lock at 310 on every frame.
            SetCameraLockY(310);
            // Ticks 0 to 4 show the first frame (5 ticks) and ticks 5 to 10 the second (6 ticks).
            // Resetting once the timer exceeds 10 keeps the cycle at 11 ticks.
            backgroundTimer++;
            if (backgroundTimer > 10) { backgroundTimer = 0; }
        }
        #endregion

        #region Portals
        /// <summary>
        /// Runs from the constructor after AddPlatforms, so platforms[0] and mapRec are already
        /// set.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();
            // The lock is created before toTreasureRoom, which takes it by reference, and is
            // stored in doorLocks.
            doorLock = new DoorLock("Silver Key");
            doorLocks.Add("1", doorLock);

            toRoadsEnd = new Portal(270, platforms[0], "Pillars of Creation", Portal.DoorType.none);
            toOasis = new Portal(8850, platforms[0], "Pillars of Creation", Portal.DoorType.none);
            // The name label and F button prompt of this door are both raised by 30 pixels.
            toCrashSite = new Portal(11720, platforms[0], "Pillars of Creation", Portal.DoorType.Door);
            toCrashSite.PortalNameYOffset = -30;
            toCrashSite.FButtonYOffset = -30;
            // y = mapRec.Y + 141 + game.portalSize.Y. For example, a portal height of 200 gives
            // -715 + 141 + 200 = -374.
            toTreasureRoom = new Portal(2660, mapRec.Y + 66 + 75 + (int)game.portalSize.Y, "Pillars of Creation", ref doorLock, Portal.DoorType.Door);
            toBathroom = new Portal(7031, mapRec.Y + 416, MapName, Portal.DoorType.Door);
        }
        #endregion

        #region Draw Methods
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Draws the treasure door sprite at the locked portal after the base map art, so it
            // appears over it.
            DrawTreasurePortal(s, this.treasureDoor, toTreasureRoom);
            // The outhouse sprite's corner is 110 pixels left of and 20 pixels above the bathroom
            // portal rectangle's corner.
            s.Draw(outhouse, new Vector2(toBathroom.PortalRecX - 110, toBathroom.PortalRecY - 20), Color.White);
        }
        #endregion

        #region Destination Portals
        /// <summary>
        /// Pairs each exit with the static portal of the map it leads to; those fields must already
        /// hold portals when this runs.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toCrashSite, CrashSite.toPillarsOfCreation);
            portals.Add(toOasis, Oasis.toPillars);
            portals.Add(toRoadsEnd, RoadsEnd.toPillars);
            portals.Add(toTreasureRoom, PillarTreasureRoom.toLastMap);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
        #endregion

        #region Draw Methods

        /// <summary>
        /// Foreground pass using the plain camera transform. The art is drawn before
        /// DrawForegroundObjects in the same deferred batch, so foreground objects land on top of
        /// it.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            if (backgroundTimer < 5)
            {
                // The three foreground strips start at x 0, 4096 and 8192 and share one scale
                // factor.
                s.Draw(fore11, new Vector2(0, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(fore21, new Vector2(4096, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(fore31, new Vector2(8192, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
            }
            else
            {
                s.Draw(fore12, new Vector2(0, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(fore22, new Vector2(4096, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(fore32, new Vector2(8192, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
            }
            DrawForegroundObjects(s);
            s.End();
        }

        /// <summary>
        /// Uses two batches: the map layers with a 0.85 vertical parallax transform, then the back
        /// layers with GetTransform(1, ...). Because the back layers are drawn second, they cover
        /// the map layers.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
         {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(0.85f, 1, this, game));

            if (backgroundTimer < 5)
            {
                // Deferred sorting draws in call order, so the second texture covers the first
                // where they overlap. map2 is on top when the player is right of x 1770, and map1
                // is on top otherwise.
                if (player.RecX > 1770)
                {
                    s.Draw(map1, new Vector2(0, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                    s.Draw(map2, new Vector2(1810, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                }
                else
                {
                    s.Draw(map2, new Vector2(1810, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                    s.Draw(map1, new Vector2(0, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                }
                // map3 and map4 start at x 5780 and 7923 and are drawn after the first two
                // textures.
                s.Draw(map3, new Vector2(5780, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(map4, new Vector2(7923, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
            }
            else
            {
                // Same ordering rule as the first frame, applied to the second-frame textures.
                if (player.RecX > 1770)
                {
                    s.Draw(map12, new Vector2(0, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                    s.Draw(map22, new Vector2(1810, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                }
                else
                {
                    s.Draw(map22, new Vector2(1810, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                    s.Draw(map12, new Vector2(0, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                }
                s.Draw(map32, new Vector2(5780, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(map42, new Vector2(7923, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
            }
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            if (backgroundTimer < 5)
            {
                // The back layers are drawn unscaled at x 0, 4096 and 8192, unlike the scaled map
                // and fore layers.
                s.Draw(back11, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back21, new Vector2(4096, mapRec.Y), Color.White);
                s.Draw(back31, new Vector2(8192, mapRec.Y), Color.White);
            }
            else
            {
                s.Draw(back12, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back22, new Vector2(4096, mapRec.Y), Color.White);
                s.Draw(back32, new Vector2(8192, mapRec.Y), Color.White);
            }
            s.End();
        }
        #endregion
    }
}
