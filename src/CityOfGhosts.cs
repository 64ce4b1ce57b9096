/*
 * Runs one map: the constructor lays out geometry, chests, floating objects and portals, and
 * LoadContent loads paired art and starts three ambient emitters, each heard from many points.
 * Each frame, Update keeps spawning walking and flying enemies until the cap is reached. It also
 * runs a one-time trap driven by the chapter flags "spawnedGhostCityTrap" and
 * "finishedGhostCityTrap": crossing into the lower right area adds two walls and a wave of
 * enemies. Once every trap enemy is dead, the walls leave and five step platforms appear.
 * UpdateMapAnimations eases zoom and camera offset in two zones and cycles backgroundTimer, which
 * both draw passes read to alternate their art for a flicker.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using WwiseSharp;
using Steamworks;

namespace CynoNix
{
    class CityOfGhosts : MapClass
    {
        #region Fields
        /// <summary>
        /// Cycles through 0..10 in UpdateMapAnimations: it increments, then drops to 0 once it
        /// passes 10. Values below 5 draw the first texture of each pair, and 5 and above draw the
        /// second. Starting at 5, the sequence is 6,7,8,9,10,0,1,2,3,4,5, so each cycle shows 6
        /// updates of the second set and 5 of the first.
        /// </summary>
        int backgroundTimer = 5;

        /// <summary>
        /// Static so they can be paired with other maps' portals; this map does the same when it
        /// reads ForestOfTrenches.toCity and the others in SetDestinationPortals.
        /// </summary>
        public static Portal toForest;
        public static Portal toEdgeOfExistence;
        public static Portal toCymbal;

        Texture2D foreground;
        Texture2D housePatch;
        Texture2D foreground2;
        Texture2D housePatch2;
        Texture2D lasers;
        Texture2D steps;

        Texture2D back11;
        Texture2D back12;

        Texture2D back21;
        Texture2D back22;

        Texture2D back31;
        Texture2D back32;

        Rectangle cameraRaiseRec;
        /// <summary>
        /// While the player's vital rectangle overlaps either of these, UpdateMapAnimations eases
        /// the zoom toward 0.9 and raises the camera offset; elsewhere both drift back.
        /// </summary>
        Rectangle zoomRec1;
        Rectangle zoomRec2;

        /// <summary>
        /// Areas passed to RespawnGroundEnemies_ByArea. The city strip is 500 wide along the left
        /// edge and feeds Castle Creeps; the vent area feeds Future Frogs.
        /// </summary>
        Rectangle citySpawnRec;
        Rectangle ventSpawnRec;

        /// <summary>
        /// Platform index of the previous spawn of each kind. A spawn happens only when the area
        /// helper picks a different platformNum than last time, so two spawns in a row of one kind
        /// never share a platform. The -1 start lets the first spawn always pass.
        /// </summary>
        int lastPlat = -1;
        int creepLastPlat = -1;

        /// <summary>
        /// Opacity of the house patch overlay, kept near the 0..1 range by Update's 0.05 steps;
        /// DrawParallaxAndForeground multiplies the patch colour by it.
        /// </summary>
        float wallAlpha;

        /// <summary>
        /// Staircase platforms, each 100x50 and climbing from y 222 to -1612; they are added to
        /// platforms only after the trap is finished.
        /// </summary>
        Platform step1;
        Platform step2;
        Platform step3;
        Platform step4;
        Platform step5;

        /// <summary>
        /// Barriers that close the trap arena. Update adds them when the trap fires and removes
        /// them when it is cleared, and the background pass draws lasers while leftWall is in
        /// platforms.
        /// </summary>
        Platform leftWall;
        Platform rightWall;

        /// <summary>
        /// Kept as fields so LoadEnemyData can reset the previous set before making new ones.
        /// </summary>
        CeilingCannon can1;
        CeilingCannon can2;
        CeilingCannon can3;

        /// <summary>
        /// Every enemy from RespawnTrapEnemies. The trap counts as cleared only when all of them
        /// are dead; on an empty list the check in Update finds nothing alive and treats the trap
        /// as cleared.
        /// </summary>
        List<Enemy> trapEnemy;

        /// <summary>
        /// Lock needing "City Key"; it is stored in doorLocks and passed by ref to the portal to
        /// EdgeOfExistence.
        /// </summary>
        DoorLock flagLock;

        /// <summary>
        /// Each emitter's one sound object is given many positions in SetSoundEmittersOnEnter, so
        /// one sound is heard across a whole region.
        /// </summary>
        SoundEmitter amb1;
        SoundEmitter amb2;
        SoundEmitter amb3;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the fixed layout. AddPlatforms runs before SetPortals because the portals read
        /// platforms[0].
        /// </summary>
        public CityOfGhosts(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {

            mapHeight = 3848;
            mapWidth = 9952;
            mapName = "City of Ghosts";
            // The top edge sits at -3848 + 1080 = -2768. Every "mapRec.Y + n" position below
            // counts n down from that edge; for example, mapRec.Y + 2695 is -73.
            mapRec = new Rectangle(0, (-mapHeight + 1080), mapWidth, 3448);
            enemyAmount = 22;
            zoomLevel = 0.8f;
            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();

     
            SetPortals();
            // Live counts per enemy name, starting at 0; the respawn methods compare them to their
            // caps and increment them on each spawn.
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);
            enemyNamesAndNumberInMap.Add("Future Frog", 0);
            enemyNamesAndNumberInMap.Add("Sky Patroll", 0);

            cameraRaiseRec = new Rectangle(857, mapRec.Y + 3042, 4050, 230);

            zoomRec1 = new Rectangle(3809, mapRec.Y + 161, 3480, 1400);
            zoomRec2 = new Rectangle(7205, mapRec.Y + 125, 2750, 850);


            // Both walls use absolute y, not mapRec.Y offsets. They are built now but stay out of
            // platforms until the trap fires.
            rightWall = new Platform(Game1.whiteFilter, new Rectangle(9078, -169, 50, 800), false, false, false, Platform.PlatformType.Stone, false);
            leftWall = new Platform(Game1.whiteFilter, new Rectangle(5900, -122, 50, 800), false, false, false, Platform.PlatformType.Stone, false);

            // Steps alternate between x near 7470 and near 7620 while rising about 400 to 500
            // units each, giving a zigzag climb.
            step1 = new Platform(Game1.whiteFilter, new Rectangle(7472, 222, 100, 50), true, false, false, Platform.PlatformType.Science, false);
            step2 = new Platform(Game1.whiteFilter, new Rectangle(7603, -244, 100, 50), true, false, false, Platform.PlatformType.Science, false);
            step3 = new Platform(Game1.whiteFilter, new Rectangle(7487, -638, 100, 50), true, false, false, Platform.PlatformType.Science, false);
            step4 = new Platform(Game1.whiteFilter, new Rectangle(7633, -1147, 100, 50), true, false, false, Platform.PlatformType.Science, false);
            step5 = new Platform(Game1.whiteFilter, new Rectangle(7467, -1612, 100, 50), true, false, false, Platform.PlatformType.Science, false);

            trapEnemy = new List<Enemy>();

            // Starts at the map's top edge and spans its full height, so any platform in the left
            // 500 units can host a creep.
            citySpawnRec = new Rectangle(0,mapRec.Y, 500, MapHeight);
            ventSpawnRec = new Rectangle(4300, mapRec.Y + 50, 4000, 1680);

            // Positions use mapRec.Y offsets so they follow the map's vertical placement; the
            // chest holds a WeaselCageKey.
            treasureChests.Add("1", new TreasureChest(2611, mapRec.Y + 1383 + 190, player, 0, new WeaselCageKey(0, 0), this, false));
            interactiveObjects.Add("1", new FloatingTV(game, 684, mapRec.Y + 2876, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("2", new FloatingTV(game, 4082, mapRec.Y + 1106, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("3", new FloatingTV(game, 6013, mapRec.Y + 790, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("4", new FloatingTV(game, 9332, mapRec.Y + 418, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });

            // This group and the first group differ only in the last constructor flag and their
            // facing.
            interactiveObjects.Add("5", new FloatingTV(game, 249, mapRec.Y + 1770, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("6", new FloatingTV(game, 3599, mapRec.Y + 2986, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("7", new FloatingTV(game, 4151, mapRec.Y + 2883, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("8", new FloatingTV(game, 4826, mapRec.Y + 3048, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });

            interactiveObjects.Add("9", new FloatingTV(game, 1400, mapRec.Y + 1975, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("10", new FloatingTV(game, 8929, mapRec.Y + 418, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
        }
        #endregion

        /// <summary>
        /// Used for loading the Map's Songs and loading map specific Content
        /// </summary>
        public override void LoadContent()
        {
            // Textures come in pairs (11/12, 21/22, 31/32, foreground/foreground2,
            // housePatch/housePatch2); the draw passes choose between the two of each pair by
            // backgroundTimer.
            base.LoadContent();
            back11 = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\background11");
            back21 = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\background21");
            back31 = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\background31");

            back12 = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\background12");
            back22 = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\background22");
            back32 = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\background32");

            foreground = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\foreground1");
            foreground2 = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\foreground2");
            housePatch = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\housePatch1");
            housePatch2 = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\housePatch2");
            lasers = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\lasers");
            steps = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\plats");

            // Ambience starts as part of loading, so entering the map begins its audio.
            SetSoundEmittersOnEnter();
        }

        /// <summary>
        /// Clears soundEmitters, then rebuilds three emitters. Each is set up at a point, updated
        /// once, and given a full position list through SetMultiplePositions before its events
        /// play, so the sound starts already spread over the list.
        /// </summary>
        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            soundEmitters.Clear();

            SetUpSoundEmitter(ref amb1, 6680, mapRec.Y + 3162, true);
            amb1.Update();
            // 27 positions, in rows of four spaced about 430 to 470 apart, plus a vertical run of
            // three at x 7642.
            List<WwiseSharpTransform> p = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(6680, mapRec.Y + 3162, 0),
                new WwiseSharpTransform(7142, mapRec.Y + 3162, 0),
                new WwiseSharpTransform(7575, mapRec.Y + 3162, 0),
                 new WwiseSharpTransform(8008, mapRec.Y + 3162, 0),
                new WwiseSharpTransform(5890, mapRec.Y + 2698, 0),
                 new WwiseSharpTransform(6352, mapRec.Y + 2698, 0),
                 new WwiseSharpTransform(6785, mapRec.Y + 2698, 0),
                 new WwiseSharpTransform(7218, mapRec.Y + 2698, 0),
                 new WwiseSharpTransform(7741, mapRec.Y + 2691, 0),
                 new WwiseSharpTransform(8203, mapRec.Y + 2691, 0),
                 new WwiseSharpTransform(8636, mapRec.Y + 2691, 0),
                 new WwiseSharpTransform(9069, mapRec.Y + 2691, 0),
                 new WwiseSharpTransform(7642, mapRec.Y + 2225, 0),
                 new WwiseSharpTransform(7642, mapRec.Y + 1837, 0),
                 new WwiseSharpTransform(7642, mapRec.Y + 1415, 0),
            new WwiseSharpTransform(4939, mapRec.Y + 3158, 0),
                 new WwiseSharpTransform(5401, mapRec.Y + 3158, 0),
                 new WwiseSharpTransform(5834, mapRec.Y + 3158, 0),
                 new WwiseSharpTransform(6267, mapRec.Y + 3158, 0),
            new WwiseSharpTransform(3209, mapRec.Y + 3163, 0),
                 new WwiseSharpTransform(3671, mapRec.Y + 3163, 0),
                 new WwiseSharpTransform( 4104, mapRec.Y + 3163, 0),
                 new WwiseSharpTransform(4537, mapRec.Y + 3163, 0),
            new WwiseSharpTransform(8478, mapRec.Y + 3163, 0),
                 new WwiseSharpTransform( 8902, mapRec.Y + 3158, 0),
                 new WwiseSharpTransform(9310, mapRec.Y + 3163, 0),
                 new WwiseSharpTransform(9774, mapRec.Y + 3158, 0)
            };
            // The count is cast to ushort to match the call; here it is 27.
            Sound.SetMultiplePositions(amb1.soundObject, p.ToArray(), (ushort)p.Count);

            // Starts an ambience event and a music event on the same object. The music name is
            // built from the enum, giving "doingsciencehigh_tear_play"; UnloadNPCContent sends the
            // matching "_tear_stop".
            Sound.PlaySoundEvent(amb1.soundObject, "tear_ambience_comp_sci_on_001_play");
            Sound.PlaySoundEvent(amb1.soundObject, Sound.MusicNames.doingsciencehigh.ToString() + "_tear_play");

            SetUpSoundEmitter(ref amb2, 5024, mapRec.Y + 966, true);
            amb2.Update();
            // 17 positions covering the upper middle and right of the map.
            List<WwiseSharpTransform> j = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(5024, mapRec.Y + 966, 0),
                 new WwiseSharpTransform(5486, mapRec.Y + 966, 0),
                 new WwiseSharpTransform(5919, mapRec.Y + 966, 0),
                 new WwiseSharpTransform(6352, mapRec.Y + 966, 0),

                 new WwiseSharpTransform(6673, mapRec.Y + 645, 0),
                 new WwiseSharpTransform(7135, mapRec.Y + 645, 0),
                 new WwiseSharpTransform(7568, mapRec.Y + 645, 0),

                 new WwiseSharpTransform(4844, mapRec.Y + 1343, 0),
                 new WwiseSharpTransform(4382, mapRec.Y + 1393, 0),
                 new WwiseSharpTransform(3992, mapRec.Y + 1393, 0),
                 new WwiseSharpTransform(4382, mapRec.Y + 1022, 0),

                 new WwiseSharpTransform(7642, mapRec.Y + 966, 0),

                 new WwiseSharpTransform(8001, mapRec.Y + 645, 0),

                 new WwiseSharpTransform(8524, mapRec.Y + 638, 0),
                 new WwiseSharpTransform(8986, mapRec.Y + 638, 0),
                 new WwiseSharpTransform(9419, mapRec.Y + 638, 0),
                 new WwiseSharpTransform(9852, mapRec.Y + 638, 0),
            };
            Sound.SetMultiplePositions(amb2.soundObject, j.ToArray(), (ushort)j.Count);


            Sound.PlaySoundEvent(amb2.soundObject, "tear_ambience_haunted_mansion_play");
            // Builds "scrooge_tear_play"; its "_tear_stop" is also sent in UnloadNPCContent.
            Sound.PlaySoundEvent(amb2.soundObject, Sound.MusicNames.scrooge.ToString() + "_tear_play");

            SetUpSoundEmitter(ref amb3, 1096, mapRec.Y + 1244, true);
            amb3.Update();
            // 27 positions: three rows of six on the left side, then three rows of three stepping
            // up at x 2570 to 3511.
            List<WwiseSharpTransform> z = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(318, mapRec.Y + 3129, 0),
                 new WwiseSharpTransform(780, mapRec.Y + 3129, 0),
                 new WwiseSharpTransform(1213, mapRec.Y + 3129, 0),
                 new WwiseSharpTransform(1646, mapRec.Y + 3129, 0),
                 new WwiseSharpTransform(2116, mapRec.Y + 3129, 0),
                 new WwiseSharpTransform(2567, mapRec.Y + 3129, 0),

                new WwiseSharpTransform(318, mapRec.Y + 2698, 0),
                 new WwiseSharpTransform(780, mapRec.Y + 2698, 0),
                 new WwiseSharpTransform(1213, mapRec.Y + 2698, 0),
                 new WwiseSharpTransform(1646, mapRec.Y + 2698, 0),
                 new WwiseSharpTransform(2116, mapRec.Y + 2698, 0),
                 new WwiseSharpTransform(2567, mapRec.Y + 2698, 0),

                 new WwiseSharpTransform(321, mapRec.Y + 2253, 0),
                 new WwiseSharpTransform(783, mapRec.Y + 2253, 0),
                 new WwiseSharpTransform(1216, mapRec.Y + 2253, 0),
                 new WwiseSharpTransform(1649, mapRec.Y + 2253, 0),
                 new WwiseSharpTransform(2119, mapRec.Y + 2253, 0),
                 new WwiseSharpTransform(2570, mapRec.Y + 2253, 0),

                 new WwiseSharpTransform(2570, mapRec.Y + 1902, 0),
                 new WwiseSharpTransform(3040, mapRec.Y + 1902, 0),
                 new WwiseSharpTransform(3491, mapRec.Y + 1902, 0),

                 new WwiseSharpTransform(2580, mapRec.Y + 1485, 0),
                 new WwiseSharpTransform(3050, mapRec.Y + 1485, 0),
                 new WwiseSharpTransform(3501, mapRec.Y + 1485, 0),

                 new WwiseSharpTransform(2590, mapRec.Y + 1117, 0),
                 new WwiseSharpTransform(3060, mapRec.Y + 1117, 0),
                 new WwiseSharpTransform(3511, mapRec.Y + 1117, 0),
            };
            Sound.SetMultiplePositions(amb3.soundObject, z.ToArray(), (ushort)z.Count);


            Sound.PlaySoundEvent(amb3.soundObject, "tear_ambience_music_room_play");
        }

        /// <summary>
        /// Loads content for every enemy type that this map and its trap create. Old cannons are
        /// reset before being replaced, so re-running this on a later load does not leave the
        /// previous three active alongside the new ones.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.SkyPatrollEnemy(content);       
            EnemyContentLoader.TrollEnemy(content, false);        
            EnemyContentLoader.CitizenEnemy(content);      
            EnemyContentLoader.MovingCannonEnemy(content);      
            EnemyContentLoader.Frog(content);    
            EnemyContentLoader.MikeChipEnemy(content);          
            EnemyContentLoader.DeathDriveEnemy(content);

            if (can1 != null)
            {
                can1.ResetEnemy();
            }
            if (can2 != null)
            {
                can2.ResetEnemy();
            }
            if (can3 != null)
            {
                can3.ResetEnemy();
            }
            // All three use ShotType.random; they are added straight to EnemiesInMap and are not
            // counted in enemyNamesAndNumberInMap.
            can1 = new CeilingCannon(new Vector2(5761, mapRec.Y + 731), "Ceiling Defense System",game, ref player, this, 600, Enemy.EnemyLevel.ch4Tier1, CeilingCannon.ShotType.random);
            can2 = new CeilingCannon(new Vector2(7021, mapRec.Y + 387), "Ceiling Defense System",game, ref player, this, 600, Enemy.EnemyLevel.ch4Tier1, CeilingCannon.ShotType.random);
            can3 = new CeilingCannon(new Vector2(7800, mapRec.Y + 387), "Ceiling Defense System", game, ref player, this, 600, Enemy.EnemyLevel.ch4Tier1, CeilingCannon.ShotType.random);
            EnemiesInMap.Add(can1);
            EnemiesInMap.Add(can2);
            EnemiesInMap.Add(can3);
        }

        /// <summary>
        /// Adds at most one Castle Creep (cap 6) and one Future Frog (cap 12) per call. Each helper
        /// call sets platformNum and monsterX, which the code reads right after, and pos, which is
        /// read by each new enemy's constructor.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            if (enemyNamesAndNumberInMap["Castle Creep"] < 6)
            {
                RespawnGroundEnemies_ByArea(citySpawnRec);

                // If the helper chose the platform used last time, nothing spawns this call;
                // Update calls again next frame.
                if (creepLastPlat != platformNum)
                {
                    creepLastPlat = platformNum;
                    CastleCreep monster = new CastleCreep(pos, "Castle Creep",game, ref player, this, Enemy.EnemyLevel.ch4Tier1);
                    // Places the bottom of the enemy 10 above the platform top; for example, a
                    // platform at y 500 and an enemy 120 tall give y 370.
                    monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 10;
                    monster.Position = new Vector2(monsterX, monsterY); // sets the monsters co-ordinates
                    monster.SpawnWithPoof = false;
                    // On map entry, enemies appear at once and without the poof, so the map starts
                    // populated.
                    if (enteringMap)
                    {
                        monster.TimeBeforeSpawn = 0;
                        monster.SpawnWithPoof = false;

                    }
                    monster.UpdateRectangles();
                    enemyNamesAndNumberInMap["Castle Creep"]++;
                    AddEnemyToEnemyList(monster);
                }
            }
            // Runs independently of the creep block; both may spawn in the same call, each using
            // its own area pick.
            if (enemyNamesAndNumberInMap["Future Frog"] < 12)
            {
                RespawnGroundEnemies_ByArea(ventSpawnRec);

                if (lastPlat != platformNum)
                {
                    lastPlat = platformNum;
                    FutureFrog monster = new FutureFrog(pos, "Future Frog", game, ref player, this, 250, Enemy.EnemyLevel.ch4Tier1);
                    monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 10; // if it is a ground enemy, spawns the monster on the platform
                    monster.Position = new Vector2(monsterX, monsterY); // sets the monsters co-ordinates
                    monster.Hostile = true;
                    if (enteringMap)
                    {
                        monster.TimeBeforeSpawn = 0;
                        monster.SpawnWithPoof = false;
                    }
                    monster.UpdateRectangles();
                    enemyNamesAndNumberInMap["Future Frog"]++;

                    AddEnemyToEnemyList(monster);
                }
            }
        }

        /// <summary>
        /// Keeps at most one Sky Patroll alive. It is placed with the platformNum and monsterX left
        /// by the base call, and given the bounds rectangle that Update passes in.
        /// </summary>
        public override void RespawnFlyingEnemies(Rectangle bounds)
        {

            base.RespawnFlyingEnemies(bounds);
            if (enemyNamesAndNumberInMap["Sky Patroll"] < 1)
            {


                JetpackTroll monster = new JetpackTroll(pos, "Sky Patroll",game, ref player, this, bounds, Enemy.EnemyLevel.basic);
               
                // Same sit-on-platform formula as the ground enemies, 10 above the platform top.
                monsterY = (platforms[platformNum].Rec.Y - monster.Rec.Height) - 10;
                monster.Position = new Vector2(monsterX, monsterY);
                monster.UpdateRectangles();
                monster.SpawnWithPoof = false;
                AddEnemyToEnemyList(monster);
                enemyNamesAndNumberInMap["Sky Patroll"]++;

            }
        }

        /// <summary>
        /// Builds the trap wave of six enemies: one troll, two creeps, one Death Drive and two
        /// exploding cannons, all kept in trapEnemy. Ground enemies get a random x in 6000..8474
        /// (the upper bound of Next is exclusive), which lies between the walls' inner edges at
        /// 5950 and 9078, and sit on platforms[0].
        /// </summary>
        public void RespawnTrapEnemies()
        {
         Troll troll = new Troll(Vector2.Zero, "Field Troll", game, ref player, this, null, Enemy.EnemyLevel.ch4Tier1, Enemy.EnemyLevel.ch4Tier2);
            // The troll gets zero goblin spit ammo.
            troll.goblinSpitAmmo = 0;
            troll.Position = new Vector2(Game1.randomNumberGen.Next(6000, 8475), platforms[0].Rec.Y - troll.Rec.Height - 10);
            troll.Hostile = true;
            troll.UpdateRectangles();
            // Spawn delays are staggered: creeps at 0 and 30, the Death Drive at 120 and the troll
            // at 400, so the wave arrives over time.
            troll.TimeBeforeSpawn = 400;
            AddEnemyToEnemyList(troll); 
            trapEnemy.Add(troll);

            for (int i = 0; i < 2; i++)
            {

                CastleCreep monster = new CastleCreep(pos, "Castle Creep", game, ref player, this, Enemy.EnemyLevel.ch4Tier1);
                monster.Position = new Vector2(Game1.randomNumberGen.Next(6000, 8475), platforms[0].Rec.Y - monster.Rec.Height - 10);      
                monster.Hostile = true;
                monster.UpdateRectangles();
                monster.TimeBeforeSpawn = 30 * i;

                AddEnemyToEnemyList(monster);
                trapEnemy.Add(monster);

                // Only the first loop pass adds a Death Drive, so exactly one is made.
                if (i == 0)
                {                       
                    DeathDrive dd = new DeathDrive(pos, "Death Drive",game, ref player, this, Enemy.EnemyLevel.ch4Tier1, 3);
                    dd.Position = new Vector2(Game1.randomNumberGen.Next(6000, 8475), platforms[0].Rec.Y - dd.Rec.Height - 10);       
                    dd.Hostile = true;
                    dd.UpdateRectangles();
                    dd.TimeBeforeSpawn = 120;

                    trapEnemy.Add(dd);
                    AddEnemyToEnemyList(dd);
                } 
            }

                // These are local cannons, separate from the can1..can3 fields. They are added
                // directly to EnemiesInMap and trapEnemy, so they must be destroyed before the
                // trap counts as cleared.
                CeilingCannon can1 = new CeilingCannon(new Vector2(8415, mapRec.Y + 2709), "Ceiling Defense System",game, ref player, this, 800, Enemy.EnemyLevel.ch4Tier1, CeilingCannon.ShotType.exploding);
                CeilingCannon can2 = new CeilingCannon(new Vector2(7896, mapRec.Y + 2709), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.ch4Tier1, CeilingCannon.ShotType.exploding);
            EnemiesInMap.Add(can1);
            EnemiesInMap.Add(can2);
            trapEnemy.Add(can1);
            trapEnemy.Add(can2);
        }

        /// <summary>
        /// Unloads map specific assets when the Player leaves the map. Must be overridden in every map, or the game will use up a large amount of memory.
        /// </summary>
        public override void UnloadNPCContent()
        {
            // Stops the two music events started in SetSoundEmittersOnEnter; the ambience events
            // are not stopped here.
            base.UnloadNPCContent();
           
            Sound.PlaySoundEvent(amb2.soundObject, Sound.MusicNames.scrooge.ToString() + "_tear_stop");
            Sound.PlaySoundEvent(amb1.soundObject, Sound.MusicNames.doingsciencehigh.ToString() + "_tear_stop");
        }
        #region AudioMethods
        /// <summary>
        /// Both overrides are empty, replacing the base behaviour with nothing; Update still calls
        /// them each frame, and this map's audio comes from the emitters.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
        }
        public override void PlayAmbience()
        {
        }

        /// <summary>
        /// Re-enables spawning on every entry. Update turns it off once the cap is reached, so
        /// killed enemies are not replaced until the player re-enters.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            spawnEnemies = true;
        }
        #endregion

        /// <summary>
        /// Carries out any actions that this map may require (Moving platforms, enemy-spawning by distance, and so on)
        /// </summary>
        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();
            // With enemyAmount 22, each frame tries to add enemies until the list reaches 22, and
            // then the next check stops spawning.
            if (enemiesInMap.Count < enemyAmount && spawnEnemies)
            {
                RespawnFlyingEnemies(new Rectangle(67, mapRec.Y+ 2016, 2000, 1060));
                RespawnGroundEnemies();
            }
            if (enemiesInMap.Count >= enemyAmount && spawnEnemies)
            {
                spawnEnemies = false;
            }

            // After the trap is done, every frame lands here. The Contains checks make the step
            // additions and wall removals happen once, including when the map is entered with the
            // flag already set.
            if (game.ChapterFour.ChapterBooleans["finishedGhostCityTrap"])
            {
                if (!platforms.Contains(step1))
                {
                    platforms.Add(step1);
                    platforms.Add(step2);
                    platforms.Add(step3);
                    platforms.Add(step4);
                    platforms.Add(step5);
                }

                if (platforms.Contains(leftWall))
                {
                   
                    platforms.Remove(leftWall);
                    platforms.Remove(rightWall);
                }
            }
            else
            {

                // Fires once: x past 6000 and y below mapRec.Y + 2695, that is -73. The spawned
                // flag is set before the walls and enemies are added, so the next frame skips this
                // block.
                if (!game.ChapterFour.ChapterBooleans["spawnedGhostCityTrap"] && player.PositionX > 6000 && player.PositionY > mapRec.Y + 2695)
                {
                    Sound.PlayGlobalSoundEvent("door_bars_close");
                    game.ChapterFour.ChapterBooleans["spawnedGhostCityTrap"] = true;
                    game.Camera.ShakeCamera(5, 15);
                    platforms.Add(leftWall);
                    platforms.Add(rightWall);
                    RespawnTrapEnemies();
                }

                // Polled every frame, including the frame the trap fires, when trapEnemy has just
                // been filled.
                if (game.ChapterFour.ChapterBooleans["spawnedGhostCityTrap"])
                {
                    bool deadTrap = true;
                    foreach (Enemy p in trapEnemy)
                    {
                        if (!p.dead)
                        {
                            deadTrap = false;
                            break;
                        }
                    }

                    // Setting the finished flag sends the next frame into the branch above, which
                    // swaps the walls for the steps; Draw starts showing the steps image at the
                    // same time.
                    if (deadTrap)
                    {
                        Sound.PlayGlobalSoundEvent("door_bars_open");
                        game.ChapterFour.ChapterBooleans["finishedGhostCityTrap"]= true;
                    }
                }
            }



            // Fades the house patch while the player is between x 2450 and 3800 and above mapRec.Y
            // + 1990. At 0.05 per frame, a full fade from 1 to 0 takes 20 frames.
            if (player.VitalRec.X > 2450 && player.VitalRecY < mapRec.Y+1990 && player.VitalRec.X < 3800)
            {
                if(wallAlpha > 0)
                {
                    wallAlpha -= 0.05f;
                }
            }
            else
            {
                if(wallAlpha< 1)
                {
                    wallAlpha += 0.05f;
                }
            }
        }

        /// <summary>
        /// Eases the camera instead of snapping it. Zoom changes by 0.003 per frame, so 0.8 to 0.9
        /// takes about 34 frames, and each direction then clamps to its limit; the offset moves 2
        /// per frame, reaching -90 in 45 frames.
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            if (player.VitalRec.Intersects(zoomRec1) || player.VitalRec.Intersects(zoomRec2))
            {
                // Both the map's ZoomLevel and the camera zoom are written, so the two stay equal.
                if (game.CurrentChapter.CurrentMap.ZoomLevel < 0.9f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel += 0.003f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }

                if (game.CurrentChapter.CurrentMap.ZoomLevel > 0.9f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 0.9f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }

              
                if(cameraOffset.Y > -90)
                {
                    cameraOffset.Y -= 2;
                }
            }
            else
            {
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 0.8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel -= 0.003f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }

                if (game.CurrentChapter.CurrentMap.ZoomLevel < 0.8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 0.8f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }

                if (cameraOffset.Y < 0)
                {
                    cameraOffset.Y+= 2;
                }
            }

            // Advanced once per animation update; both draw passes read it to pick a texture set.
            backgroundTimer++;

            if(backgroundTimer > 10)
            {
                backgroundTimer = 0;
            }

        

            SetCameraLockY(240);
        }

        /// <summary>
        /// Needs platforms to exist, since two portals sit on platforms[0].
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();

            flagLock = new DoorLock("City Key");
            doorLocks.Add("1", flagLock);

            toForest = new Portal(755, platforms[0], "City of Ghosts", Portal.DoorType.Door);
            toCymbal = new Portal(9170, platforms[0], "City of Ghosts", Portal.DoorType.none);
            // Placed at an absolute height on the map's upper right and locked by flagLock.
            toEdgeOfExistence = new Portal(9776, mapRec.Y + 875, "City of Ghosts", ref flagLock, Portal.DoorType.Door);
        }

        /// <summary>
        /// Draws the steps image only after the trap is finished, the same condition that adds the
        /// step platforms.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if(game.ChapterFour.ChapterBooleans["finishedGhostCityTrap"])
            s.Draw(steps, new Vector2(7404, mapRec.Y + 1117), Color.White);           
        }

        /// <summary>
        /// Pairs each portal here with its matching static portal on the neighbouring map.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toForest, ForestOfTrenches.toCity);
            portals.Add(toCymbal, LairOfCymbals.toCity);
            portals.Add(toEdgeOfExistence, EdgeOfExistence.toCity);
        }

        /// <summary>
        /// Runs its own Begin/End after the base pass, so this art draws over the base layers. It
        /// uses the same backgroundTimer test as the background, so the foreground and the
        /// background flicker together.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            if (backgroundTimer < 5)
            {
                s.Draw(foreground, new Vector2(2437, mapRec.Y + 1094), null, Color.White, 0, new Vector2(0, 0), 3.030303f, SpriteEffects.None, 0);
                // The house patch is tinted by wallAlpha, so it fades while the player stands in
                // the area that Update checks.
                s.Draw(housePatch, new Vector2(2518, mapRec.Y + 1164), null, Color.White * wallAlpha, 0, new Vector2(0, 0), 3.030303f, SpriteEffects.None, 0);
            }
            else
            {
                s.Draw(foreground2, new Vector2(2437, mapRec.Y + 1094), null, Color.White, 0, new Vector2(0, 0), 3.030303f, SpriteEffects.None, 0);
                s.Draw(housePatch2, new Vector2(2518, mapRec.Y + 1164), null, Color.White * wallAlpha, 0, new Vector2(0, 0), 3.030303f, SpriteEffects.None, 0);
            }
            s.End();
        }

        /// <summary>
        /// Fills mapRec with the white texture first, so gaps between panels are not left blank. It
        /// then draws three background panels at x 0, 4096 and 8192, each scaled by 3.030303.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {           
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(Game1.whiteFilter, mapRec, Color.White);
            if (backgroundTimer < 5)
            {
                s.Draw(back11, new Vector2(0, mapRec.Y), null, Color.White, 0, new Vector2(0, 0), 3.030303f, SpriteEffects.None, 0);
                s.Draw(back21, new Vector2(0 + 4096, mapRec.Y), null, Color.White, 0, new Vector2(0, 0), 3.030303f, SpriteEffects.None, 0);
                s.Draw(back31, new Vector2(8192, mapRec.Y), null, Color.White, 0, new Vector2(0, 0), 3.030303f, SpriteEffects.None, 0);
            }
            else
            {
                s.Draw(back12, new Vector2(0, mapRec.Y), null, Color.White, 0, new Vector2(0, 0), 3.030303f, SpriteEffects.None, 0);
                s.Draw(back22, new Vector2(0 + 4096, mapRec.Y), null, Color.White, 0, new Vector2(0, 0), 3.030303f, SpriteEffects.None, 0);
                s.Draw(back32, new Vector2(8192, mapRec.Y), null, Color.White, 0, new Vector2(0, 0), 3.030303f, SpriteEffects.None, 0);
            }
            
            // The lasers are drawn at the two wall x positions only while the walls are in
            // platforms, so they vanish when the trap is cleared.
            if(platforms.Contains(leftWall))
            {
                s.Draw(lasers, new Vector2(9078, mapRec.Y + 1664), Color.White); 
                s.Draw(lasers, new Vector2(5900, mapRec.Y + 1664), Color.White); 
            }
            s.End();
        }
    }
}
