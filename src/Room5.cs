/*
 * Builds and runs one large, vertically scrolling castle map. The constructor lays out torches,
 * breakable props, a gated wall, portals, a shared fire and a quest sign. Every frame, Update
 * raises the unlocked gate, respawns ground cannons and handles two one-time pickups, while
 * UpdateMapAnimations eases zoom and vertical camera offset by the player's position. Music
 * switches by the player's X position, and ambience is started on entry and stopped when NPC
 * content is unloaded. Drawing is split into passes: background layers behind the world, props and
 * gate in Draw, then foreground art and a black cover on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// A map whose coordinates are all given relative to mapRec.Y, so the whole layout hangs from
    /// the map's top edge.
    /// </summary>
    class Room5 : MapClass
    {
        /// <summary>
        /// Textures are all loaded in LoadContent, so every draw method relies on LoadContent
        /// having run first.
        /// </summary>
        Texture2D back1, back2, back3, leftGate, sky, torch, foreground, foreground2, foreground3,
            moon, rock, glow, excalibur, parallax, parallax2, foregroundGarden;
        /// <summary>
        /// These portals are static so other maps can name them as destinations, the same way
        /// SetDestinationPortals reads FrankensteinsCastle.toRoom5 and its peers.
        /// </summary>
        public static Portal toFrankensteinsCastle, toChapel, toTrollHall;
        /// <summary>
        /// Collision wall under the left gate; Update moves it vertically in step with leftGateY,
        /// so the gate's art and its collision stay together.
        /// </summary>
        Platform leftWall;
        IndependentDoorLock leftLock;
        /// <summary>
        /// Opacity of the glow sprite. It starts at 1 and only falls once the sword flag is set.
        /// </summary>
        float glowAlpha = 1f;
        /// <summary>
        /// Trigger zones for the camera. UpdateMapAnimations tests them against the player's
        /// VitalRec to pick the zoom and vertical offset.
        /// </summary>
        Rectangle cameraLowerRec3, normalZoomRecTop, cameraLowerRec2, cameraLowerRec, normalOffsetRec;
        /// <summary>
        /// Vertical offset of the left gate and its wall. 0 is closed, and it falls toward
        /// -leftGate.Height while the gate rises.
        /// </summary>
        int leftGateY;
        /// <summary>
        /// Rebuilt on every Draw from excaliburRec. Rectangle equality compares values, so the
        /// Contains and Remove calls still match the copy added on an earlier frame.
        /// </summary>
        Rectangle frec;
        /// <summary>
        /// Draw positions of the torch sprites, listed in the same order as the PyramidTorch
        /// objects they dress.
        /// </summary>
        List<Vector2> torchPositions;
        Rectangle excaliburRec;
        SoundEmitter gateSound, gardenSound;
        DoorLock doorLock, silverLock;
        /// <summary>
        /// Fire object that is also registered in the castle map's fires list, so both maps hold
        /// the same instance.
        /// </summary>
        FrankensteinFire fire;
        Sparkles carrotSparkles;
        /// <summary>
        /// Ceiling cannons, rebuilt on each LoadEnemyData. The old instances are reset before being
        /// replaced.
        /// </summary>
        CeilingCannon can1,can2,can3,can4,
            can5, can6,
            can7, can8;

        public Room5(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg,g,ref play)
        {
            // With mapHeight 4096, the map spans Y from -3016 to 1080. mapRec.Y is -3016, so an
            // offset such as +2316 lands at Y -700.
            mapHeight = 4096;
            mapWidth = 12228;
            mapName = "Room 5";
            displayName = "Gallery & Garden";

            // The base call has already run, but everything after this line reads mapRec.Y, so
            // this assignment must come before any placement.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 4096);
            // Cap on live Ground Defense System enemies; RespawnGroundEnemies spawns only while
            // the counter is below it.
            enemyAmount = 4;

            yScroll = true;

            zoomLevel = 1f;

            AddPlatforms();
            AddBounds();
            AddNPCs();

            // SetPortals reads mapRec.Y, so it runs after mapRec is set.
            SetPortals();

            // The zoom and offset zones are resolved to world coordinates once here. For example,
            // normalOffsetRec covers Y from -519 to -380.
            cameraLowerRec3 = new Rectangle(11050, mapRec.Y + 1372, 936, 700);
            normalZoomRecTop = new Rectangle(10332, mapRec.Y + 580, 1896, 580 - 52);
            cameraLowerRec2 = new Rectangle(2964, mapRec.Y + 1436, 1256, 1064);
            normalOffsetRec = new Rectangle(3000, mapRec.Y + 2497, 726, 139);
            cameraLowerRec = new Rectangle(3780, mapRec.Y + 552, 6536, 788);


            #region Level 1
            // Upper row of torches. Keys are the numeric strings under which each object is stored
            // in interactiveObjects.
            interactiveObjects.Add("1", new PyramidTorch(4667, mapRec.Y + 782, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("2", new PyramidTorch(5776, mapRec.Y + 783, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("3", new PyramidTorch(6253, mapRec.Y + 988, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("4", new PyramidTorch(6977, mapRec.Y + 843, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("5", new PyramidTorch(7524, mapRec.Y + 647, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("6", new PyramidTorch(8162, mapRec.Y + 647, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("7", new PyramidTorch(9059, mapRec.Y + 977, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("8", new PyramidTorch(9394, mapRec.Y + 974, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("9", new PyramidTorch(10152, mapRec.Y + 714, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("10", new PyramidTorch(11516, mapRec.Y + 715, PyramidTorch.FireColor.orange, true, 0.7f));
            #endregion

            #region Level 2
            // Lower row of torches. These continue the numbering from the upper row.
            interactiveObjects.Add("11", new PyramidTorch(4206, mapRec.Y + 1346, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("12", new PyramidTorch(5055, mapRec.Y + 1344, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("13", new PyramidTorch(5391, mapRec.Y + 1344, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("14", new PyramidTorch(7065, mapRec.Y + 1344, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("15", new PyramidTorch(8532, mapRec.Y + 1345, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("16", new PyramidTorch(9950, mapRec.Y + 1345, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("17", new PyramidTorch(10774, mapRec.Y + 1546, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("18", new PyramidTorch(11673, mapRec.Y + 1936, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("19", new PyramidTorch(11013, mapRec.Y + 2293, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("20", new PyramidTorch(9765, mapRec.Y + 2291, PyramidTorch.FireColor.orange, true, 0.7f));
            #endregion

            // Gate lock at (3800, -1328) that needs the "Garden Key". Its Finished state drives
            // the gate raise in LoadContent and Update.
            leftLock = new IndependentDoorLock(3800, mapRec.Y + 1493 + 195, game, "Garden Key", true);
            interactiveObjects.Add("21", leftLock);

            // Breakable props come in groups by BarrelType: candelabra, frankenBarrel, armor,
            // chair and table. Each group shares the same array and float arguments.
            interactiveObjects.Add("22", new Barrel(game, 7802, mapRec.Y + 1421, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("23", new Barrel(game, 10707, mapRec.Y + 759, Game1.interactiveObjects["Barrel"], true, 2,
               new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("24", new Barrel(game, 10927, mapRec.Y + 759, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("25", new Barrel(game, 11335, mapRec.Y + 1705, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("26", new Barrel(game, 4580, mapRec.Y + 1421, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("27", new Barrel(game, 4837, mapRec.Y + 1421, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));

            interactiveObjects.Add("28", new Barrel(game, 9138, mapRec.Y + 1153, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("29", new Barrel(game, 9309, mapRec.Y + 1153, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("30", new Barrel(game, 8086, mapRec.Y + 812, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("31", new Barrel(game, 7339, mapRec.Y + 813, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("33", new Barrel(game, 9021, mapRec.Y + 2536, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("34", new Barrel(game, 9021, mapRec.Y + 2411, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("35", new Barrel(game, 10896, mapRec.Y + 2531, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("36", new Barrel(game, 10896, mapRec.Y + 2411, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("37", new Barrel(game, 10791, mapRec.Y + 2536, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("38", new Barrel(game, 9844, mapRec.Y + 1572, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("39", new Barrel(game, 9944, mapRec.Y + 1572, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("40", new Barrel(game, 9890, mapRec.Y + 1589, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("41", new Barrel(game, 10005, mapRec.Y + 1589, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("42", new Barrel(game, 10115, mapRec.Y + 1576, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("43", new Barrel(game, 7448, mapRec.Y + 813, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("44", new Barrel(game, 6168, mapRec.Y + 1153, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("45", new Barrel(game, 6978, mapRec.Y + 1021, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("46", new Barrel(game, 6840, mapRec.Y + 1576, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("47", new Barrel(game, 6949, mapRec.Y + 1576, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("48", new Barrel(game, 7068, mapRec.Y + 1572, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("49", new Barrel(game, 7010, mapRec.Y + 1593, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("50", new Barrel(game, 6949, mapRec.Y + 1451, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("51", new Barrel(game, 9411, mapRec.Y + 2326, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 5, 4 }, 2.36f, false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("52", new Barrel(game, 9622, mapRec.Y + 2327, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 5, 4 }, 2.36f, false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("53", new Barrel(game, 5026, mapRec.Y + 746, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 5, 4 }, 2.36f, false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("54 ", new Barrel(game, 5362, mapRec.Y + 744, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 5, 4 }, 2.36f, false, Barrel.BarrelType.armor, true));


            interactiveObjects.Add("55", new Barrel(game, 2406, mapRec.Y + 2268, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("56", new Barrel(game, 8540, mapRec.Y + 1476, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.chair, true));


            interactiveObjects.Add("58", new Barrel(game, 8666, mapRec.Y + 1602, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("59", new Barrel(game, 11760, mapRec.Y + 940, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("60", new Barrel(game, 11934, mapRec.Y + 2164, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("61", new Barrel(game, 5813, mapRec.Y + 1602, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("62", new Barrel(game, 5957, mapRec.Y + 1602, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("63", new Barrel(game, 3543, mapRec.Y + 2518, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("64", new Barrel(game, 2490, mapRec.Y + 2411, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            // These two frankenBarrels differ from the others only in the boolean that follows the
            // float argument.
            interactiveObjects.Add("65", new Barrel(game, 1635, mapRec.Y + 2499, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("66", new Barrel(game, 1749, mapRec.Y + 2531, Game1.interactiveObjects["Barrel"], true, 2,
                new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            // The wall sits at the gate's drawn X (3733) and base Y (mapRec.Y + 1527). It is 90
            // wide and 500 tall and is added to platforms so it blocks movement until raised.
            leftWall = new Platform(Game1.whiteFilter, new Rectangle(3733, mapRec.Y + 1527, 90, 500 - 0),
                false, false, false, Platform.PlatformType.Stone, false);
            platforms.Add(leftWall);

            // Each sprite sits about 17 to 18 px right and 83 to 85 px below its PyramidTorch. For
            // example, torch "1" at (4667, +782) is drawn at (4685, +867).
            torchPositions = new List<Vector2>()
            {
                #region Level 1
                new Vector2(4685,mapRec.Y+867),
                new Vector2(5794,mapRec.Y+867),
                new Vector2(6270,mapRec.Y+1071),
                new Vector2(6995,mapRec.Y+927),
                new Vector2(7541,mapRec.Y+731),
                new Vector2(8179,mapRec.Y+731),
                new Vector2(9076,mapRec.Y+1060),
                new Vector2(9411,mapRec.Y+1059),
                new Vector2(10170,mapRec.Y+798),
                new Vector2(11534,mapRec.Y+798),
                #endregion

                #region Level 2
                new Vector2(4223,mapRec.Y+1429),
                new Vector2(5073,mapRec.Y+1429),
                new Vector2(5409,mapRec.Y+1429),
                new Vector2(7083,mapRec.Y+1429),
                new Vector2(8549,mapRec.Y+1429),
                new Vector2(9967,mapRec.Y+1429),
                new Vector2(10791,mapRec.Y+1629),
                new Vector2(11691,mapRec.Y+2021),
                new Vector2(11030,mapRec.Y+2377),
                new Vector2(9782,mapRec.Y+2377)
                #endregion
            };

            // Interaction zone for the sword. Update tests it for the pickup, and Draw derives the
            // prompt rectangle frec from it.
            excaliburRec = new Rectangle(1323, mapRec.Y + 2281, 66, 200);
            // The fire hangs at (8043, -2741). It is stored both as local object "67" and in the
            // castle map's list.
            fire = new FrankensteinFire(g, 8043, mapRec.Y + 275, true);

            interactiveObjects.Add("67", fire);
            ((FrankensteinsCastle)Game1.mapManager.maps["Frankenstein's Castle"]).fires.Add(fire);
            // Sparkle marker at (2257, -500). Its rec is also the pickup zone for the carrot in
            // Update.
            carrotSparkles = new Sparkles(2257, mapRec.Y + 2516);

            mapWithMapQuest = true;
            // Quest with two tasks, 15 ground kills and 8 ceiling kills, matching the eight
            // CeilingCannon instances. The SilverKey reward opens silverLock, which guards
            // toTrollHall.
            MapQuestSign mapQuest1 = new MapQuestSign(9955,mapRec.Y+2266,"Disable rogue defenses",new List<MapQuestTask>()
            {
                new MapQuestTask("Ground Defense System",15),
                new MapQuestTask("Ceiling Defense System",8)
            },play,new List<object>()
            {
                new SilverKey(),
                new Experience(27800),
                new Karma(7)
            },false);
            mapQuestSigns.Add("1",mapQuest1);

            currentBackgroundMusic = Sound.MusicNames.frankenstein;
            // Starts the live-count entry that RespawnGroundEnemies reads and increments. Without
            // it, that indexer lookup would have no key on the first update.
            enemyNamesAndNumberInMap.Add("Ground Defense System", 0);
        }

        public override void LoadContent()
        {
            // Base content loads first; the sound bank then has to be loaded before the garden
            // ambience event fires in SetSoundEmittersOnEnter.
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            back1 = content.Load<Texture2D>("Maps/Literature/Room5/background");
            back2 = content.Load<Texture2D>("Maps/Literature/Room5/background2");
            back3 = content.Load<Texture2D>("Maps/Literature/Room5/background3");
            leftGate = content.Load<Texture2D>("Maps/Literature/Chapel/singleGate");
            torch = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");

            sky = content.Load<Texture2D>("Maps/Literature/Room5/sky");
            moon = content.Load<Texture2D>("Maps/Literature/Room5/moon");
            parallax = content.Load<Texture2D>("Maps/Literature/Room5/parallax");
            parallax2 = content.Load<Texture2D>("Maps/Literature/Room5/parallax2");
            foreground = content.Load<Texture2D>("Maps/Literature/Room5/foreground");
            foreground2 = content.Load<Texture2D>("Maps/Literature/Room5/foreground2");
            foreground3 = content.Load<Texture2D>("Maps/Literature/Room5/foreground3");
            rock = content.Load<Texture2D>("Maps/Literature/Room5/rock");
            glow = content.Load<Texture2D>("Maps/Literature/Room5/glow");
            excalibur = content.Load<Texture2D>("Maps/Literature/Room5/excalibur");
            foregroundGarden = content.Load<Texture2D>("Maps/Literature/Room5/foregroundGarden");

            // Resets the vertical camera offset to the map's resting value. UpdateMapAnimations
            // then eases it between -200 and about 101.
            cameraOffset.Y = -130f;

            // On re-entry after the lock is done, the gate jumps straight to fully raised instead
            // of animating again.
            if (leftLock.Finished && leftGateY > -leftGate.Height)
            {
                leftGateY = -leftGate.Height;
            }

            // If the sword was already taken, the glow starts hidden rather than fading again.
            if(game.ChapterThree.ChapterBooleans["pulledExcalibur"])
            {
                glowAlpha = 0f;
            }

            LoadNPC("Wicked Witch", null, "student_male", false);
            LoadNPC("Lennie", new List<string>() { "Sad" }, "student_male", false);
            LoadNPC("The Gardener", null, "student_male", false);

            // Must run before SetCompletionSound below, because gateSound is only set up inside
            // SetSoundEmittersOnEnter.
            SetSoundEmittersOnEnter();

            leftLock.SetCompletionSound(ref gateSound, "frankenstein_gate_raise");
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            // Clears emitters left over from the base call so only this map's two emitters remain.
            soundEmitters.Clear();

            // The gate sound is placed at the wall's current position, which reflects the gate's
            // raise state at entry.
            SetUpSoundEmitter(ref gateSound, (int)leftWall.RecX, (int)leftWall.RecY);
            // Garden ambience is anchored at (2257, -700), near the carrot. UnloadNPCContent sends
            // the matching stop event.
            SetUpSoundEmitter(ref gardenSound, 2257, mapRec.Y + 2316);
            Sound.PlaySoundEvent(gardenSound.soundObject, "ambience_frankenstein_outside_garden_play");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.MovingCannonEnemy(content);
            // Resets the previous cannons before the references are overwritten. On the first load
            // the fields are still null, so these checks skip.
            if (can1 != null) can1.ResetEnemy();
            if (can2 != null) can2.ResetEnemy();
            if (can3 != null) can3.ResetEnemy();
            if (can4 != null) can4.ResetEnemy();
            if (can5 != null) can5.ResetEnemy();
            if (can6 != null) can6.ResetEnemy();
            if (can7 != null) can7.ResetEnemy();
            if (can8 != null) can8.ResetEnemy();
            // Eight cannons at fixed points, all named "Ceiling Defense System" so kills count
            // toward the quest's second task.
            can1 = new CeilingCannon(new Vector2(4674, mapRec.Y + 1165), "Ceiling Defense System", game, ref player, this);
            can2 = new CeilingCannon(new Vector2(5532, mapRec.Y + 1165), "Ceiling Defense System", game, ref player, this);
            can3 = new CeilingCannon(new Vector2(6139, mapRec.Y + 1369), "Ceiling Defense System", game, ref player, this);
            can4 = new CeilingCannon(new Vector2(6864, mapRec.Y + 1230), "Ceiling Defense System", game, ref player, this);
            can5 = new CeilingCannon(new Vector2(8170, mapRec.Y + 1026), "Ceiling Defense System", game, ref player, this);
            can6 = new CeilingCannon(new Vector2(11753, mapRec.Y + 1555), "Ceiling Defense System", game, ref player, this);
            can7 = new CeilingCannon(new Vector2(9566, mapRec.Y + 571), "Ceiling Defense System", game, ref player, this);
            can8 = new CeilingCannon(new Vector2(3961, mapRec.Y + 571), "Ceiling Defense System", game, ref player, this);
            // Only EnemiesInMap receives the ceiling cannons; they do not touch the ground counter
            // that RespawnGroundEnemies checks.
            EnemiesInMap.Add(can1);
            EnemiesInMap.Add(can2);
            EnemiesInMap.Add(can3);
            EnemiesInMap.Add(can4);
            EnemiesInMap.Add(can5);
            EnemiesInMap.Add(can6);
            EnemiesInMap.Add(can7);
            EnemiesInMap.Add(can8);

        }

        public override void RespawnGroundEnemies()
        {
            // The base call sets up the inherited pos, platformNum and monsterX values used below.
            base.RespawnGroundEnemies();
            if (enemyNamesAndNumberInMap["Ground Defense System"] < enemyAmount)
            {
                // A new cannon is built on every call while under the cap, but it is kept only if
                // the placement check below passes.
                MovingCannon enemy = new MovingCannon(pos, "Ground Defense System", game, ref player, this);
                // Puts the enemy's bottom 10 px above the chosen platform's top. For example, a
                // platform at Y 500 with an enemy 100 tall gives monsterY 390.
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                enemy.Position = new Vector2(monsterX, monsterY);
                // Delays activation, and the enemy appears with a poof effect, facing left.
                enemy.TimeBeforeSpawn = 300;
                enemy.SpawnWithPoof = true;
                enemy.FacingRight = false;
                // Spawn footprint at the final position. If it overlaps the player, the enemy is
                // dropped and the counter stays put, so a later update tries again.
                Rectangle placeZone = new Rectangle(enemy.RecX, monsterY, enemy.Rec.Width, enemy.Rec.Height);
                if (!placeZone.Intersects(player.Rec))
                {
                    enemy.UpdateRectangles();
                    // The counter is raised only on a real spawn, so at most enemyAmount (4)
                    // ground cannons are live at once.
                    enemyNamesAndNumberInMap["Ground Defense System"]++;
                    AddEnemyToEnemyList(enemy);
                }
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Wicked Witch", null, "student_male", false);
            UnloadNPC("The Gardener", null, "student_male", false);
            UnloadNPC("Lennie", new List<string>() { "Sad" }, "student_male", false);

            // The stop event must be sent before StopSound so the ambience started on entry ends
            // cleanly.
            Sound.PlaySoundEvent(gardenSound.soundObject, "ambience_frankenstein_outside_garden_stop");
            gardenSound.StopSound();
        }

        public override void PlayBackgroundMusic()
        {
            // West of X 3650 is the garden. There the castle track stops, and the garden track
            // plays only while the NPC is registered to this map. The !enteringMap and loading
            // guards keep this switch from firing during a transition.
            if (player.VitalRecX < 3650 && !enteringMap && game.CurrentChapter.state != Chapter.GameState.loading)
            {
                Sound.StopTrack(currentBackgroundMusic.ToString(), true);
                if (game.SideQuestManager.nPCs["The Gardener"].MapName == MapName)
                {
                    Sound.PlayTrack(Sound.MusicNames.furryfuneral.ToString(), true, "_play");
                }
            }
            else if (player.VitalRecX > 4100 && player.VitalRecX < 4900 && !enteringMap)
            {
                Sound.PlayTrack(currentBackgroundMusic.ToString(), true, "_play");
                if (game.SideQuestManager.nPCs["The Gardener"].MapName == MapName)
                {
                    Sound.StopTrack(Sound.MusicNames.furryfuneral.ToString(), true);
                }
            }
            else
            {
                Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
                if (game.SideQuestManager.nPCs["The Gardener"].MapName == MapName)
                {
                    Sound.StopTrack(Sound.MusicNames.furryfuneral.ToString(), false);
                }
            }
        }

        /// <summary>
        /// Left empty so this map plays no separate ambience loop; garden ambience comes from the
        /// emitter set up on entry.
        /// </summary>
        public override void PlayAmbience()
        {
        }

        public override void Update()
        {
            base.Update();
            // Music is re-evaluated every frame because the track depends on the player's current
            // X.
            PlayBackgroundMusic();
            PlayAmbience();
            // Completion is set from the checks on both tasks, the ground and ceiling kills.
            if (CheckMapQuestTask(mapQuestSigns.ElementAt(0).Value.mapQuestTasks[0])
                && CheckMapQuestTask(mapQuestSigns.ElementAt(0).Value.mapQuestTasks[1]))
            {
                mapQuestSigns.ElementAt(0).Value.CompletedQuest = true;
            }
            // Called every frame; it does nothing once four ground cannons are alive.
            RespawnGroundEnemies();
            // Raises the gate 6 px per update until its offset reaches -leftGate.Height. A 300 px
            // tall gate would take 50 updates.
            if (leftLock.Finished && leftGateY > -leftGate.Height)
            {
                leftGateY -= 6;
            }

            // Passes null for X and sets only Y, so the wall follows leftGateY and stops blocking
            // once the gate is up.
            leftWall.SetPosition(null, mapRec.Y + 1527 + leftGateY);

            // The sword can be taken only with this passive, while overlapping excaliburRec,
            // before the flag is set, on an interact press.
            if (player.CheckHasPassive("Daryl in Shining Armor"))
            {
                if (player.VitalRec.Intersects(excaliburRec)
                    && !game.ChapterThree.ChapterBooleans["pulledExcalibur"] && HelperMethods.InteractPressed())
                {
                    // The flag is set first. That makes the pickup one-time and starts the glow
                    // fade below in the same frame.
                    game.ChapterThree.ChapterBooleans["pulledExcalibur"] = true;
                    Sound.PlayGlobalSoundEvent("pull_excalibur");
                    player.AddEquipment(new Excalibur(), game.coOpMode, true);
                    Chapter.effectsManager.AddFoundItem("Excalibur", game.EquipmentTextures["Excalibur"], "", 180);
                    game.CheckAchievementUnlock(AchievementManager.Achievement.The_Man_The_Myth);
                }
            }
            // Fades the glow 0.004 per update, so it goes from full to gone in 250 updates. It can
            // dip slightly below 0 before the check stops it.
            if (game.ChapterThree.ChapterBooleans["pulledExcalibur"] && glowAlpha > 0f)
            {
                glowAlpha -= 0.004f;
            }

            // Carrot pickup uses the sparkle rectangle as its zone and runs once, guarded by the
            // "foundCarrot" flag.
            if (player.VitalRec.Intersects(carrotSparkles.rec) && HelperMethods.InteractPressed()
                && !game.ChapterThree.ChapterBooleans["foundCarrot"])
            {
                player.AddStoryItem("Carrot on a Stick", "a Carrot on a Stick", 1);
                game.ChapterThree.ChapterBooleans["foundCarrot"] = true;
            }
            // Sparkles animate until the carrot is found; afterwards PickUp is called every frame
            // instead.
            if (!game.ChapterThree.ChapterBooleans["foundCarrot"])
            {
                carrotSparkles.Update();
            }
            else
            {
                carrotSparkles.PickUp();
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Outside the top zone, zoom eases out by 0.003 per update toward 0.8. From 1.0 that
            // takes about 67 updates, and the second check clamps any undershoot to exactly 0.8.
            if (!player.VitalRec.Intersects(normalZoomRecTop))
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
            }
            else
            {
                if (zoomLevel < 1f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel += 0.003f;
                    if (game.CurrentChapter.CurrentMap.ZoomLevel > 1f)
                    {
                        game.CurrentChapter.CurrentMap.ZoomLevel = 1f;
                    }
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
            }

            // Zone priority: the offset-protect zone first, then the lower zones, then a drift
            // back toward the resting offset for the player's side of X 3000.
            if (!player.VitalRec.Intersects(normalOffsetRec))
            {
                // Lowers the view by 3 px per update while the value is under 100. From -130 it
                // steps to 101 after 77 updates and then stops.
                if (player.VitalRec.Intersects(cameraLowerRec) || player.VitalRec.Intersects(cameraLowerRec3))
                {
                    if (cameraOffset.Y < 100)
                    {
                        cameraOffset.Y += 3;
                    }
                }
                else if (player.VitalRec.Intersects(cameraLowerRec2) && player.VitalRecY < -700)
                {
                    if (cameraOffset.Y < 0f)
                    {
                        cameraOffset.Y += 3f;
                    }
                }
                else if (cameraOffset.Y > -130 && player.VitalRecX>3000)
                {
                    cameraOffset.Y -= 3;
                }
                else if(player.VitalRecX<3000 && cameraOffset.Y>-200)
                {
                    cameraOffset.Y -= 3f;
                }
            }
            else if (player.VitalRec.Intersects(cameraLowerRec2) && player.VitalRecY < -700)
            {
                if (cameraOffset.Y < 0f)
                {
                    cameraOffset.Y += 3f;
                }
            }
            else if (cameraOffset.Y > -130 && player.VitalRecX>3000)
            {
                cameraOffset.Y -= 3;
            }
            else if (player.VitalRecX < 3000 && cameraOffset.Y > -200)
            {
                cameraOffset.Y -= 3f;
            }
            // Any camera center left of X 1860 is pinned to 1859, which holds the view's left edge
            // near the garden boundary.
            if (game.Camera.center.X< 1860)
            { 
                game.Camera.center.X = 1859;
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The two locks are stored under keys "1" and "2" and passed by ref into the portals,
            // so the portals share the lock objects.
            doorLock = new DoorLock("Castle Key");
            doorLocks.Add("1", doorLock);

            silverLock = new DoorLock("Silver Key");
            doorLocks.Add("2", silverLock);

            // The castle portal has no lock; the chapel portal needs the "Castle Key" and the
            // troll hall portal needs the quest's "Silver Key".
            toFrankensteinsCastle = new Portal(11886, mapRec.Y + 1040, MapName); 
            toChapel = new Portal(9200,mapRec.Y+2650, MapName,ref doorLock);
            toTrollHall = new Portal(5180, mapRec.Y + 1066, MapName, ref silverLock);

            // Each portal's Y is then overwritten with a fixed world value, replacing the Y passed
            // to its constructor.
            toChapel.PortalRecY = -579;
            toFrankensteinsCastle.PortalRecY = -2189;
            toTrollHall.PortalRecY = -2163;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs each exit with the matching static entry portal of the target map, so those
            // maps must have set their portals first.
            portals.Add(toFrankensteinsCastle, FrankensteinsCastle.toRoom5);
            portals.Add(toChapel, TheChapel.toRoom5);
            portals.Add(toTrollHall, TrollHall.toRoom5);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // All torch sprites use one texture at the precomputed positions; the flames come from
            // the PyramidTorch objects.
            foreach (Vector2 v in torchPositions)
            {
                s.Draw(torch, v, Color.White);
            }
            // The gate is drawn at the wall's X and at the same leftGateY offset, so it rises in
            // step with the collision wall.
            s.Draw(leftGate, new Vector2(3733, mapRec.Y + 1527 + leftGateY), Color.White);
            if (!game.ChapterThree.ChapterBooleans["pulledExcalibur"])
            {
                // The sword sprite is shown only until it is pulled. The rock underneath always
                // stays, and the glow uses glowAlpha, so it fades rather than vanishing.
                s.Draw(excalibur, new Vector2(1242, mapRec.Y + 537), Color.White);
            }
            s.Draw(rock, new Vector2(1242, mapRec.Y + 537), Color.White);

            s.Draw(glow, new Vector2(1242, mapRec.Y + 537), Color.White * glowAlpha);

            leftLock.Draw(s);
            // The prompt sits above excaliburRec: X 1333, Y -795, size 43 by 65.
            frec = new Rectangle(excaliburRec.X + 10, excaliburRec.Y - 60, 43, 65);
            // The prompt is shown under the same three conditions Update uses for the pickup,
            // apart from the key press, and is added only once.
            if (player.CheckHasPassive("Daryl in Shining Armor")
                && player.VitalRec.Intersects(excaliburRec) && !game.ChapterThree.ChapterBooleans["pulledExcalibur"])
            {
                if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                {
                    Chapter.effectsManager.AddForeroundFButton(frec);
                }
            }
            else
            {
                // Removes the prompt once any condition fails, for example right after the sword
                // is taken.
                if (Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                {
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(frec);
                }
            }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            // The base pass draws first; this map then adds its own batch on top, using the
            // camera's standard transform.
            base.DrawParallaxAndForeground(s, camera);


            s.Begin(SpriteSortMode.Deferred,
                BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Foreground objects go under the three foreground strips, which sit 4096 px apart and
            // cover the map width.
            DrawForegroundObjects(s);
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(foreground2, new Vector2(4096, mapRec.Y), Color.White);
            s.Draw(foreground3, new Vector2(8192, mapRec.Y), Color.White);
            // Garden foreground overlay at (1465, -598), then the carrot and its sparkles only
            // until the carrot is found.
            s.Draw(foregroundGarden, new Vector2(1465, mapRec.Y + 2418), Color.White);
            if (!game.ChapterThree.ChapterBooleans["foundCarrot"])
            {
                s.Draw(Game1.storyItems["Carrot on a Stick"], new Vector2(2245, mapRec.Y + 2521), Color.White);
                carrotSparkles.Draw(s);
            }

            // Solid black block at (3900, -971), 2772 by 800, drawn last so it covers everything
            // else in this pass.
            s.Draw(Game1.whiteFilter, new Rectangle(3900, mapRec.Y + 2045, 2772, 800),
                Game1.backgroundBlack);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Layers are drawn back to front, each in its own batch with its own GetTransform
            // factor. The sky fills the whole map rectangle.
            s.Begin(SpriteSortMode.Deferred,
                BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            s.Draw(sky, new Rectangle(0, mapRec.Y, mapWidth, mapRec.Height), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred,
                BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.25f, this, game));
            // Moon, then the far and near parallax strips use factors 0.25, 0.45 and 0.75, each in
            // its own batch.
            s.Draw(moon, new Vector2(1000, mapRec.Y + 1615), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred,
                BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.45f, this, game));
            s.Draw(parallax2, new Vector2(232, mapRec.Y + 1695), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred,
                BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.75f, this, game));
            s.Draw(parallax, new Vector2(638, mapRec.Y + 1677), Color.White);
            s.End();

            // The main background strips use factor 1, the same as the sky. They are placed 4096
            // px apart like the foreground strips, and they are the last layer before the world.
            s.Begin(SpriteSortMode.Deferred,
                BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(back2, new Vector2(4096, mapRec.Y), Color.White);
            s.Draw(back3, new Vector2(8192, mapRec.Y), Color.White);


            s.End();
        }
    }
}
