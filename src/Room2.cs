/*
 * Builds and runs one large scrolling room. The constructor places walls, switches, furniture,
 * torches, chests, the elevator and a smashable wall, nearly all at offsets from mapRec.Y, the
 * map's top edge. Progress is kept in game.ChapterThree.ChapterBooleans. Update writes those flags
 * when a button is pressed, the battery is placed or the wall breaks, and LoadContent, Update and
 * the draw methods read them back to move gates, remove platforms and pick sprites. Each frame
 * Update raises gates a few pixels, tops up creeps and sets which portals work,
 * UpdateMapAnimations eases zoom and camera offset, and three draw passes paint the background,
 * the world props and a fading foreground.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System;

namespace CynoNix
{
    /// <summary>
    /// A MapClass subclass for one room. The base class owns the shared collections filled here
    /// (platforms, switches, interactiveObjects, treasureChests, collectibles, portals), and most
    /// overrides below call the base version before adding this room's own work.
    /// </summary>
    class Room2 : MapClass
    {
        #region Portal
        /// <summary>
        /// Static, so other code can name them by type, as SetDestinationPortals does with
        /// FrankensteinsCastle.toRoom2. SetPortals assigns them from the Room2 constructor, so they
        /// are null until a Room2 exists, and each new Room2 replaces them.
        /// </summary>
        public static Portal toFrankensteinsCastle;
        public static Portal toRoom3;
        public static Portal toRoom4;
        public static Portal toHallway;
        public static Portal toCellar;
        #endregion

        #region Textures
        Texture2D topLeftFore;
        Texture2D breakableWallFore;
        Texture2D torch;
        Texture2D back1, back2, back3, buttonBotFore, buttonTopFore, box, topRightButtonFore, elevatorTexture;
        Texture2D gate, foreground1, foreground2, foreground3, sky;
        Texture2D battery, panel, wall, brokenWall;
        #endregion

        float topLeftAlpha = 1f; //component of alpha for topLeft room
        /// <summary>
        /// Opacity of the other three foreground overlays. DrawParallaxAndForeground steps each by
        /// 0.05 per draw, fading it out while the player stands in its trigger rectangle and back
        /// in after the player leaves.
        /// </summary>
        float breakableWallAlpha = 1f;
        float buttonTopAlpha = 1f;
        float buttonBotAlpha = 1f;

        /// <summary>
        /// The four box switches must all be active at the same time to open the box. The tower,
        /// cellar and hidden buttons each raise one gate. elevatorButton stays unusable until the
        /// battery has been placed.
        /// </summary>
        WallSwitch boxSwitch1;
        WallSwitch boxSwitch2;
        WallSwitch boxSwitch3;
        WallSwitch boxSwitch4;
        WallSwitch towerButton;
        WallSwitch cellarButton;
        WallSwitch hiddenButton;
        WallSwitch elevatorButton;

        /// <summary>
        /// Trigger areas for the fading overlays and for camera behaviour, in world coordinates
        /// that the constructor builds from mapRec.Y.
        /// </summary>
        Rectangle topLeftRec;
        Rectangle breakableWallRec;
        /// <summary>
        /// batteryRec is the area where the player can place the battery, and batteryFRec is where
        /// the interact prompt is shown. The same Rectangle value is both added to and removed from
        /// the effects manager's prompt list, so the list matches it by value.
        /// </summary>
        Rectangle batteryRec, batteryFRec;
        Rectangle cameraZoomNormalTop, cameraZoomNormalTop2, cameraZoomNormalBottom, cameraZoomNormalRight, cameraLowerRec;
        Rectangle buttonTopRec, buttonBottomBot;

        /// <summary>
        /// How far each gate sits from its base Y. Sprite and collision platform both add this
        /// offset to their own base Y, so 213 is the closed position and a negative value lifts the
        /// gate. Once its flag is set, Update lowers the offset by 6 per frame: the tower and
        /// hidden gates stop at or past -gate.Height, and the cellar gate stops at or past -340.
        /// </summary>
        int towerGateY = 213;
        int cellarGateY = 213;
        int hiddenGateY = 213;

        /// <summary>
        /// The three gate platforms move with their offsets. container blocks the box and
        /// breakableWall blocks the smashed passage; these two are never moved, only removed from
        /// platforms once their flag is set.
        /// </summary>
        Platform topGate, hiddenGate, cellarGate, container, breakableWall;
        /// <summary>
        /// A platform that Update widens once the hidden gate is open.
        /// </summary>
        Platform bottomEnemyPlat;
        /// <summary>
        /// The elevator receives the path list while it is still empty. Update adds the two stops
        /// after the elevator is activated.
        /// </summary>
        MovingPlatform elevator;
        List<Vector2> path; //elevator path

        /// <summary>
        /// Positional sources for the gate-raise sounds, created in LoadContent at each gate's
        /// position.
        /// </summary>
        SoundEmitter topGateSound, hiddenGateSound, cellarGateSound;

        float target = 213;

        /// <summary>
        /// fire and jarod are also added to lists on other maps in the constructor. can1 to can8
        /// are replaced every time LoadEnemyData runs.
        /// </summary>
        FrankensteinFire fire;
        JarodKhan jarod;
        CeilingCannon can1, can2, can3, can4, can5, can6, can7, can8;
        BreakableObject breakableWallObject;

        /// <summary>
        /// Sprite positions for the torch flames, drawn every frame in Draw. Each pairs with a
        /// PyramidTorch object and sits about 17 right of and 85 below it, for example 576, 2763 →
        /// 592, 2850.
        /// </summary>
        List<Vector2> torchPositions;


        /// <summary>
        /// Lays out the whole room once. Anything that must survive leaving and coming back is kept
        /// in ChapterBooleans rather than in these objects, and the other methods reapply it from
        /// those flags.
        /// </summary>
        public Room2(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            // 4034 high and 10760 wide. mapHeight must be set before mapRec, which is built from
            // it.
            mapHeight = 3000 + 1034;
            mapWidth = 8200 + 2560;
            mapName = "Room 2";
            displayName = "Castle Interior";
            // Top edge at -4034 + 1080 = -2954 with height 3784, so the map spans y -2954 to 830.
            // Almost every position below is written as mapRec.Y plus a distance from that top
            // edge.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 3784);
            enemyAmount = 4;
            yScroll = true;
            zoomLevel = 1f;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals creates the five static exits here, so they are positioned from the
            // mapRec value set above.
            SetPortals();

            // topLeftRec, breakableWallRec, buttonTopRec and buttonBottomBot fade the matching
            // foreground overlays. The four cameraZoomNormal areas hold the zoom at 1, and
            // cameraLowerRec lowers the camera offset.
            topLeftRec = new Rectangle(2860, mapRec.Y, 1780, 636);
            breakableWallRec = new Rectangle(9348, mapRec.Y + 604, 1412, 1812);
            cameraZoomNormalTop = new Rectangle(3068, mapRec.Y, 1648, 1360);
            cameraZoomNormalTop2 = new Rectangle(7036, mapRec.Y, 1156, 432);
            cameraZoomNormalBottom = new Rectangle(5008, mapRec.Y + 1728, 2796, 432);
            cameraZoomNormalRight = new Rectangle(9392, mapRec.Y + 640, 1456, 2256);
            cameraLowerRec = new Rectangle(4784, mapRec.Y + 2300, 600, 900);
            buttonTopRec = new Rectangle(996, mapRec.Y + 1390, 1940, 700);
            buttonBottomBot = new Rectangle(4259, mapRec.Y + 3274, 980, 330);

            // All switches are 333 x 335. The box switches sit in separate parts of the room, and
            // Update opens the box only when all four are active together.
            boxSwitch1 = new WallSwitch(Game1.switchTexture, new Rectangle(4912, mapRec.Y + 3256, 333, 335), false);
            boxSwitch2 = new WallSwitch(Game1.switchTexture, new Rectangle(2532, mapRec.Y + 1907, 333, 335), false);
            boxSwitch3 = new WallSwitch(Game1.switchTexture, new Rectangle(972, mapRec.Y + 3274, 333, 335), false);
            boxSwitch4 = new WallSwitch(Game1.switchTexture, new Rectangle(3868, mapRec.Y + 2037, 333, 335), false);
            towerButton = new WallSwitch(Game1.switchTexture, new Rectangle(8334, mapRec.Y + 194, 333, 335), true);
            cellarButton = new WallSwitch(Game1.switchTexture, new Rectangle(7452, mapRec.Y + 1820, 333, 335), true);
            hiddenButton = new WallSwitch(Game1.switchTexture, new Rectangle(10377, mapRec.Y + 2524, 333, 335), true);
            elevatorButton = new WallSwitch(Game1.switchTexture, new Rectangle(8515, mapRec.Y + 2524, 333, 335), false);
            // Stays blocked until Update sees room2BatteryPlaced and sets canUse to true.
            elevatorButton.canUse = false;

            // Dictionary.Add throws on a repeated key, so every key added to switches must be new.
            switches.Add("1", hiddenButton);
            switches.Add("2", elevatorButton);
            switches.Add("3", cellarButton);
            switches.Add("4", towerButton);
            switches.Add("5", boxSwitch4);
            switches.Add("6", boxSwitch3);
            switches.Add("7", boxSwitch2);
            switches.Add("8", boxSwitch1);

            collectibles.Add("1", new LockerCombo(2634, mapRec.Y + 2762, "Igor", game, true));

            // batteryFRec runs over the top edge of batteryRec: x 8836–8879 lies inside 8782–8966,
            // and its top is 46 above batteryRec's top.
            batteryRec = new Rectangle(8782, mapRec.Y + 2638, 184, 222);
            batteryFRec = new Rectangle(8836, mapRec.Y + 2592, 43, 65);

            // Registers a Castle Creep count of 0. Update compares this count with enemyAmount
            // (4).
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);
            // Uses the absolute y -385, which equals mapRec.Y + 2569. It blocks the box area and
            // is removed for good once room2BoxOpened is set.
            container = new Platform(Game1.whiteFilter, new Rectangle(2460, -385, 450, 480), false, false, false,
                Platform.PlatformType.Room);
            platforms.Add(container);
            // Update sets the gate platforms' Y every frame to base plus offset, so the Y given
            // here is replaced on the first Update. The closed top gate ends up at mapRec.Y + 107
            // + 213 = mapRec.Y + 320.
            topGate = new Platform(Game1.whiteFilter, new Rectangle(8243, mapRec.Y + 107, 120, 500), false, false, false,
                Platform.PlatformType.Stone);
            platforms.Add(topGate);
            hiddenGate = new Platform(Game1.whiteFilter, new Rectangle(9344, mapRec.Y + 2464, 120, 500), false, false,
                false, Platform.PlatformType.Stone);
            platforms.Add(hiddenGate);
            cellarGate = new Platform(Game1.whiteFilter, new Rectangle(7772, mapRec.Y + 1715, 120, 440), false, false,
                false, Platform.PlatformType.Stone);
            platforms.Add(cellarGate);
            // Has no route points at first, so the elevator has no stops until Update adds them.
            path = new List<Vector2>();
            // Starts at mapRec.Y + 2686, the same point Update later adds as the lower stop. The
            // upper stop, at mapRec.Y + 1582, is 1104 higher.
            elevator = new MovingPlatform(Game1.whiteFilter, new Rectangle(8288, mapRec.Y + 2686, 280, 50), true, false,
                false, path, 4, 100, Platform.PlatformType.Stone);
            platforms.Add(elevator);
            // Collision for the smashable wall. breakableWallObject, created at the end of the
            // constructor, is what takes the hits, and this platform is removed once
            // room2WallDestroyed is set.
            breakableWall = new Platform(Game1.whiteFilter, new Rectangle(9245, mapRec.Y + 608, 100, 700), false, false,
                false, Platform.PlatformType.Stone);
            platforms.Add(breakableWall);

            // 4050 wide, from x 5205 to 9255, at absolute y -86, which is mapRec.Y + 2868. Update
            // widens it to 5400, reaching x 10605, after the hidden gate opens.
            bottomEnemyPlat = new Platform(Game1.whiteFilter, new Rectangle(5205, -86, 4050, 50), false, true, false,
                Platform.PlatformType.Room, true);
            platforms.Add(bottomEnemyPlat);

            // Keys in interactiveObjects are plain strings and each must be unique, because
            // Dictionary.Add throws on a repeat. The flame sprites for these torches are drawn
            // separately from torchPositions.
            interactiveObjects.Add("1",
                new PyramidTorch(576, mapRec.Y + 2763, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("2",
                new PyramidTorch(1343, mapRec.Y + 2633, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("3",
                new PyramidTorch(2177, mapRec.Y + 2654, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("4",
                new PyramidTorch(3110, mapRec.Y + 2681, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("5",
                new PyramidTorch(2307, mapRec.Y + 3209, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("6",
                new PyramidTorch(3005, mapRec.Y + 3211, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("7",
                new PyramidTorch(3754, mapRec.Y + 2892, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("8",
                new PyramidTorch(1919, mapRec.Y + 1636, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("9",
                new PyramidTorch(3360, mapRec.Y + 2161, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("10",
                new PyramidTorch(4505, mapRec.Y + 2819, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("11",
                new PyramidTorch(5324, mapRec.Y + 2538, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("12",
                new PyramidTorch(6187, mapRec.Y + 2538, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("13",
                new PyramidTorch(6845, mapRec.Y + 2522, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("14",
                new PyramidTorch(8089, mapRec.Y + 2507, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("16",
                new PyramidTorch(10374, mapRec.Y + 2549, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("17",
                new PyramidTorch(5433, mapRec.Y + 1816, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("18",
                new PyramidTorch(6915, mapRec.Y + 1835, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("20",
                new PyramidTorch(10125, mapRec.Y + 939, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("21",
                new PyramidTorch(8788, mapRec.Y + 939, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("22",
                new PyramidTorch(7919, mapRec.Y + 939, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("23",
                new PyramidTorch(7031, mapRec.Y + 939, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("24",
                new PyramidTorch(3660, mapRec.Y + 938, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("25",
                new PyramidTorch(3413, mapRec.Y + 210, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("26",
                new PyramidTorch(4392, mapRec.Y + 420, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("27",
                new PyramidTorch(5932, mapRec.Y + 839, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("28",
                new PyramidTorch(6414, mapRec.Y + 554, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("29",
                new PyramidTorch(6893, mapRec.Y + 261, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("30",
                new PyramidTorch(7559, mapRec.Y + 238, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("31",
                new PyramidTorch(9109, mapRec.Y + 236, PyramidTorch.FireColor.orange, true, .7f));
            // All breakable furniture uses the Barrel class with the same
            // Game1.interactiveObjects["Barrel"] texture, and BarrelType selects the kind. Every
            // candelabra, armor, table, chair and frankenBarrel entry uses the same number pair
            // and float as the others of its kind.
            interactiveObjects.Add("32",
                new Barrel(game, 5419, mapRec.Y + 951, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f,
                    false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("33",
                new Barrel(game, 6336, mapRec.Y + 971, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f,
                    false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("34",
                new Barrel(game, 8467, mapRec.Y + 220, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f,
                    false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("35",
                new Barrel(game, 9488, mapRec.Y + 2558, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f,
                    false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("36",
                new Barrel(game, 4913, mapRec.Y + 1830, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f,
                    false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("37",
                new Barrel(game, 4249, mapRec.Y + 375, Game1.interactiveObjects["Barrel"], true, 2, new[] {5, 4}, 2.36f,
                    false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("38",
                new Barrel(game, 3726, mapRec.Y + 148, Game1.interactiveObjects["Barrel"], true, 2, new[] {5, 4}, 2.36f,
                    false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("39",
                new Barrel(game, 3802, mapRec.Y + 925, Game1.interactiveObjects["Barrel"], true, 2, new[] {5, 4}, 2.36f,
                    false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("40",
                new Barrel(game, 7309, mapRec.Y + 171, Game1.interactiveObjects["Barrel"], true, 2, new[] {5, 4}, 2.36f,
                    false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("41",
                new Barrel(game, 7740, mapRec.Y + 925, Game1.interactiveObjects["Barrel"], true, 2, new[] {5, 4}, 2.36f,
                    false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("42",
                new Barrel(game, 5904, mapRec.Y + 1792, Game1.interactiveObjects["Barrel"], true, 2, new[] {5, 4}, 2.36f,
                    false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("43",
                new Barrel(game, 2286, mapRec.Y + 1601, Game1.interactiveObjects["Barrel"], true, 2, new[] {5, 4}, 2.36f,
                    false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("44",
                new Barrel(game, 1500, mapRec.Y + 1606, Game1.interactiveObjects["Barrel"], true, 2, new[] {5, 4}, 2.36f,
                    false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("45",
                new Barrel(game, 6265, mapRec.Y + 1799, Game1.interactiveObjects["Barrel"], true, 2, new[] {5, 4}, 2.36f,
                    false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("46",
                new Barrel(game, 3953, mapRec.Y + 2856, Game1.interactiveObjects["Barrel"], true, 2, new[] {5, 4}, 2.36f,
                    false, Barrel.BarrelType.armor, true));
            // Several frankenBarrels sit directly above others at the same x. For example, key 47
            // is at mapRec.Y + 2224 and key 49, at the same x, is 121 higher.
            interactiveObjects.Add("47",
                new Barrel(game, 4410, mapRec.Y + 2224, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("48",
                new Barrel(game, 4307, mapRec.Y + 2224, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("49",
                new Barrel(game, 4410, mapRec.Y + 2103, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("50",
                new Barrel(game, 5548, mapRec.Y + 1995, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("51",
                new Barrel(game, 9142, mapRec.Y + 2716, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("52",
                new Barrel(game, 9033, mapRec.Y + 2716, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("54",
                new Barrel(game, 9911, mapRec.Y + 2710, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("55",
                new Barrel(game, 10004, mapRec.Y + 2710, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("56",
                new Barrel(game, 9966, mapRec.Y + 2731, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("57",
                new Barrel(game, 9804, mapRec.Y + 2709, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("58",
                new Barrel(game, 9804, mapRec.Y + 2583, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("59",
                new Barrel(game, 5869, mapRec.Y + 2715, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("60",
                new Barrel(game, 5962, mapRec.Y + 2715, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("61",
                new Barrel(game, 5924, mapRec.Y + 2736, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("62",
                new Barrel(game, 5762, mapRec.Y + 2714, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("63",
                new Barrel(game, 5762, mapRec.Y + 2588, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("64",
                new Barrel(game, 3654, mapRec.Y + 351, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("65",
                new Barrel(game, 7510, mapRec.Y + 1130, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("66",
                new Barrel(game, 7416, mapRec.Y + 1130, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("67",
                new Barrel(game, 7463, mapRec.Y + 1005, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("68",
                new Barrel(game, 7323, mapRec.Y + 1130, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("69",
                new Barrel(game, 7369, mapRec.Y + 1005, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("70",
                new Barrel(game, 7230, mapRec.Y + 1130, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("71",
                new Barrel(game, 7276, mapRec.Y + 1005, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("72",
                new Barrel(game, 7470, mapRec.Y + 1143, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("73",
                new Barrel(game, 7287, mapRec.Y + 1141, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("74",
                new Barrel(game, 7597, mapRec.Y + 1141, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("75",
                new Barrel(game, 1967, mapRec.Y + 3391, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("76",
                new Barrel(game, 5641, mapRec.Y + 1995, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("77",
                new Barrel(game, 5594, mapRec.Y + 1874, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, false, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("78",
                new Barrel(game, 1040, mapRec.Y + 3425, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("79",
                new Barrel(game, 1226, mapRec.Y + 3425, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("80",
                new Barrel(game, 4479, mapRec.Y + 3425, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("81",
                new Barrel(game, 3935, mapRec.Y + 2271, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, true, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("82",
                new Barrel(game, 4364, mapRec.Y + 2271, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("83",
                new Barrel(game, 4202, mapRec.Y + 2271, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("84",
                new Barrel(game, 4057, mapRec.Y + 2271, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("85",
                new Barrel(game, 3935, mapRec.Y + 2146, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1},
                    1.26f, true, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("86",
                new Barrel(game, 473, mapRec.Y + 2984, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.96f,
                    false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("87",
                new Barrel(game, 4761, mapRec.Y + 3400, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.96f,
                    false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("88",
                new Barrel(game, 7792, mapRec.Y + 398, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.96f,
                    false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("89",
                new Barrel(game, 4955, mapRec.Y + 1009, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.46f,
                    false, Barrel.BarrelType.chair, true));
            // The only object here given facingRight through an initializer; the initializer sets
            // it after the constructor has finished.
            interactiveObjects.Add("90",
                new Barrel(game, 654, mapRec.Y + 2859, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.46f,
                    false, Barrel.BarrelType.chair, true) {facingRight = true});
            torchPositions = new List<Vector2> {new Vector2(592, mapRec.Y + 2850),
                                                new Vector2(1360, mapRec.Y + 2718),
                                                new Vector2(2194, mapRec.Y + 2739),
                                                new Vector2(3127, mapRec.Y + 2765),
                                                new Vector2(3377, mapRec.Y + 2246),
                                                new Vector2(1936, mapRec.Y + 1721),
                                                new Vector2(3021, mapRec.Y + 3297),
                                                new Vector2(2324, mapRec.Y + 3297),
                                                new Vector2(4522, mapRec.Y + 2903),
                                                new Vector2(3771, mapRec.Y + 2979),
                                                new Vector2(5341, mapRec.Y + 2624),
                                                new Vector2(6203, mapRec.Y + 2624),
                                                new Vector2(6861, mapRec.Y + 2610),
                                                new Vector2(8106, mapRec.Y + 2590),
                                                new Vector2(6932, mapRec.Y + 1918),
                                                new Vector2(5449, mapRec.Y + 1901),
                                                new Vector2(8805, mapRec.Y + 1022),
                                                new Vector2(7936, mapRec.Y + 1022),
                                                new Vector2(7048, mapRec.Y + 1022),
                                                new Vector2(5948, mapRec.Y + 924),
                                                new Vector2(6431, mapRec.Y + 638),
                                                new Vector2(6910, mapRec.Y + 351),
                                                new Vector2(7575, mapRec.Y + 323),
                                                new Vector2(9126, mapRec.Y + 322),
                                                new Vector2(3677, mapRec.Y + 1022),
                                                new Vector2(4410, mapRec.Y + 504),
                                                new Vector2(3429, mapRec.Y + 296),
                                                new Vector2(10141, mapRec.Y + 1022),
                                                new Vector2(10391, mapRec.Y + 2637)
            };
            // The fire is also appended to the fires list of the "Frankenstein's Castle" map, so
            // that map must already be in mapManager.maps when this constructor runs. A missing
            // key throws KeyNotFoundException, and a map of another type makes the as-cast null.
            fire = new FrankensteinFire(game, 2948, mapRec.Y + 2859, true);
            interactiveObjects.Add("91", fire);
            (Game1.mapManager.maps["Frankenstein's Castle"] as FrankensteinsCastle).fires.Add(fire);
            // Absolute y -2820 is mapRec.Y + 134. This object is also added to the jarods list of
            // the "Forest of Ents" map, which must already be registered, for the same reason as
            // the fire above.
            jarod = new JarodKhan(3050, -2820, player, false, "Hey, is that a Jarod Stone? Jarod found a place to live! Yipee!", "If it weren't for all the creepy armor around here it would totally be a good place to live...", true);
            interactiveObjects.Add("92", jarod);
            (Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods.Add(jarod);

            // Chest heights are written as an offset plus 190, so the first chest sits at mapRec.Y
            // + 2874.
            treasureChests.Add("1", new TreasureChest(10536, mapRec.Y + 2684 + 190, player, 0, new PitchforkCrossbow(), this, false));
            treasureChests.Add("2", new TreasureChest(10167, mapRec.Y + 1091 + 190, player, 0, new LootForStudentLocker("Steel Plate", 10), this, false));

            // Update calls PlayBackgroundMusic every frame with this track name.
            currentBackgroundMusic = Sound.MusicNames.frankenstein;
            // The part of the wall that takes hits. Its VitalRec is 100 wide, the same width as
            // the breakableWall platform, and Update reacts once its Health drops to 0.
            breakableWallObject = new BreakableObject(game, 9194, mapRec.Y + 874, Game1.whiteFilter, true, 10, false, false);
            breakableWallObject.VitalRec = new Rectangle(9194, mapRec.Y + 874, 100, 440);
            breakableWallObject.SetSkillRequirements(5, Skill.SkillTag.Melee, Skill.SkillTier.Good);
            breakableWallObject.SetHitType(InteractiveObject.HitType.stoneLarge);
            interactiveObjects.Add("93", breakableWallObject);
        }

        /// <summary>
        /// Loads this room's textures and zone sound bank. It then moves gates that are already
        /// open straight to their open offset, so reloading the room does not replay the raise
        /// animation.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            back1 = content.Load<Texture2D>(@"Maps/Literature/Room2/background");
            back2 = content.Load<Texture2D>(@"Maps/Literature/Room2/background2");
            back3 = content.Load<Texture2D>(@"Maps/Literature/Room2/background3");
            foreground1 = content.Load<Texture2D>(@"Maps/Literature/Room2/foreground");
            foreground2 = content.Load<Texture2D>(@"Maps/Literature/Room2/foreground2");
            foreground3 = content.Load<Texture2D>(@"Maps/Literature/Room2/foreground3");
            topLeftFore = content.Load<Texture2D>(@"Maps/Literature/Room2/topLeftFore");
            breakableWallFore = content.Load<Texture2D>(@"Maps/Literature/Room2/breakableWallFore");
            buttonBotFore = content.Load<Texture2D>(@"Maps/Literature/Room2/buttonBottomFore");
            buttonTopFore = content.Load<Texture2D>(@"Maps/Literature/Room2/buttonTopFore");
            topRightButtonFore = content.Load<Texture2D>(@"Maps/Literature/Room2/topRightButtonFore");
            box = content.Load<Texture2D>(@"Maps/Literature/Room2/box");
            elevatorTexture = content.Load<Texture2D>(@"Maps/Literature/Room2/elevator");
            gate = content.Load<Texture2D>(@"Maps/Literature/Chapel/singleGate");
            torch = content.Load<Texture2D>(@"Maps/Literature/FrankensteinsCastle/torch");
            battery = content.Load<Texture2D>(@"Maps/Literature/Room2/battery");
            panel = content.Load<Texture2D>(@"Maps/Literature/Room2/panel");
            wall = content.Load<Texture2D>(@"Maps/Literature/Room2/wall");
            brokenWall = content.Load<Texture2D>(@"Maps/Literature/Room2/wallCracked");
            sky = content.Load<Texture2D>(@"Maps/Literature/Room2/sky");

            // gate.Height is only known after the gate texture has loaded, so the open offset
            // -gate.Height can only be applied after the Load calls above.
            if (game.ChapterThree.ChapterBooleans["room2TowerGateOpened"] && towerGateY != -gate.Height)
            {
                towerGateY = -gate.Height;
            }
            // The cellar gate opens to a fixed -340 instead of the texture height. When Update
            // animates it, the gate stops at -345: starting from 213, steps of 6 reach -339 after
            // 92 frames and then -345 on the 93rd.
            if (game.ChapterThree.ChapterBooleans["room2CellarGateOpened"] && cellarGateY != -340)
            {
                cellarGateY = -340;
            }
            if (game.ChapterThree.ChapterBooleans["room2HiddenGateOpened"] && hiddenGateY != -gate.Height)
            {
                hiddenGateY = -gate.Height;
            }
            // Each emitter is placed at its gate platform's position at the moment LoadContent
            // runs.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref topGateSound, topGate.RecX, topGate.RecY, false);
            soundEmitters.Clear();
            SetUpSoundEmitter(ref cellarGateSound, cellarGate.RecX, cellarGate.RecY, false);
            soundEmitters.Clear();
            SetUpSoundEmitter(ref hiddenGateSound, hiddenGate.RecX, hiddenGate.RecY, false);

            // UnloadNPCContent releases these NPCs and the two stone-break sound events with the
            // same arguments.
            LoadNPC("Dr. Frankenstein", null, "student_male", false);
            LoadNPC("The Janitor", null, "student_male", false);
            LoadNPC("Jarod Khan", null, "student_male", false);
            Sound.LoadSoundEvents(new[] { "object_breakable_stone_large_destroy",
            "object_breakable_stone_large_hit"}, 2);
        }

        /// <summary>
        /// Loads the citizen and moving-cannon enemy content, then replaces the eight ceiling
        /// cannons. Cannons left from an earlier call are reset first, and the null checks skip
        /// this on the first call, when none exist yet. The fields are then overwritten with new
        /// instances, which are appended to EnemiesInMap.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.MovingCannonEnemy(content);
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
            if (can4 != null)
            {
                can4.ResetEnemy();
            }
            if (can5 != null)
            {
                can5.ResetEnemy();
            }
            if (can6 != null)
            {
                can6.ResetEnemy();
            }
            if (can7 != null)
            {
                can7.ResetEnemy();
            }
            if (can8 != null)
            {
                can8.ResetEnemy();
            }
            // All eight cannons use the same arguments apart from position: 950, basic level and
            // exploding shots.
            can1 = new CeilingCannon(new Vector2(1231, mapRec.Y + 2981), "Ceiling Defense System", game, ref player,
                this, 950, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding, 0);
            can2 = new CeilingCannon(new Vector2(2084, mapRec.Y + 3073), "Ceiling Defense System", game, ref player,
                this, 950, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding, 0);
            // 31 * 100 + 25 = 3125.
            can3 = new CeilingCannon(new Vector2(31 * 100 + 25, mapRec.Y + 3034), "Ceiling Defense System", game, ref player, this,
                950, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding, 0);
            can4 = new CeilingCannon(new Vector2(3833, mapRec.Y + 2571), "Ceiling Defense System", game, ref player,
                this, 950, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding, 0);
            can5 = new CeilingCannon(new Vector2(3198, mapRec.Y + 2012), "Ceiling Defense System", game, ref player, this,
                950, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding, 0);
            can6 = new CeilingCannon(new Vector2(2525, mapRec.Y + 2263), "Ceiling Defense System", game, ref player, this,
                950, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding, 0);
            can7 = new CeilingCannon(new Vector2(1435, mapRec.Y + 2109), "Ceiling Defense System", game, ref player, this,
                950, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding, 0);
            can8 = new CeilingCannon(new Vector2(2051, mapRec.Y + 2109), "Ceiling Defense System", game, ref player, this, 950,
                Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding, 0);

            EnemiesInMap.Add(can1);
            EnemiesInMap.Add(can2);
            EnemiesInMap.Add(can3);
            EnemiesInMap.Add(can4);
            EnemiesInMap.Add(can5);
            EnemiesInMap.Add(can6);
            EnemiesInMap.Add(can7);
            EnemiesInMap.Add(can8);
        }

        /// <summary>
        /// Tries to add one Castle Creep. It runs after base.RespawnGroundEnemies, uses pos,
        /// monsterX and platformNum, and stands the creep 10 pixels above the top of
        /// platforms[platformNum]. For example, a platform top of -86 and a creep 200 tall give
        /// monsterY = -86 - 200 - 10 = -296.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            CastleCreep e = new CastleCreep(pos, "Castle Creep", game, ref player, this, Enemy.EnemyLevel.basic);
            monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;

            e.Position = new Vector2(monsterX, monsterY);
            e.SpawnWithPoof = false;
            e.FacingRight = false;

            // Checks for overlap with the player at the new position before adding the creep. If
            // they overlap, nothing is added and the count stays the same, so Update tries again
            // on the next frame.
            Rectangle enemyRec = new Rectangle(e.RecX, monsterY, e.Rec.Width, e.Rec.Height);
            if (!enemyRec.Intersects(player.Rec))
            {
                e.UpdateRectangles();
                AddEnemyToEnemyList(e);

                EnemyNamesAndNumberInMap["Castle Creep"]++;
            }
        }

        /// <summary>
        /// Releases the NPC content and sound events that LoadContent loaded, using matching
        /// arguments.
        /// </summary>
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Dr. Frankenstein", null, "student_male", false);
            UnloadNPC("The Janitor", null, "student_male", false);
            UnloadNPC("Jarod Khan", null, "student_male", false);
            Sound.UnloadSoundEvents(new[] { "object_breakable_stone_large_destroy",
            "object_breakable_stone_large_hit"}, 2);
        }

        /// <summary>
        /// Turns creep spawning back on each time the player enters. Update then adds creeps one
        /// per frame until the count reaches enemyAmount, and turns spawning off again.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            spawnEnemies = true;
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        /// <summary>
        /// Overrides the base with an empty body, so nothing plays here even though Update calls it
        /// every frame.
        /// </summary>
        public override void PlayAmbience()
        {
        }

        /// <summary>
        /// Runs once per frame. In order it fills the elevator path, moves the gates, handles the
        /// battery and elevator button, checks the gate buttons and box switches, applies the box
        /// and wall results to platforms, spawns creeps and sets which portals can be used. Every
        /// step reads flags in ChapterBooleans, so results last across re-entry.
        /// </summary>
        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            // The Count check makes this run only once, because after the two stops are added the
            // list is no longer empty.
            if (game.ChapterThree.ChapterBooleans["room2ElevatorActive"] && path.Count == 0)
            {
                path.Add(new Vector2(8288, mapRec.Y + 1582));
                path.Add(new Vector2(8288, mapRec.Y + 2686));
            }

            // Raises the gate by 6 per frame while its flag is set. The platform's Y is reset
            // every frame, even when the gate is still, so the collision always follows the
            // offset. If the gate texture were 500 tall, rising from 213 to -500 would take 119
            // frames.
            if (game.ChapterThree.ChapterBooleans["room2TowerGateOpened"] && towerGateY > -gate.Height)
            {
                towerGateY -= 6;
            }
            topGate.SetPosition(null, mapRec.Y + 107 + towerGateY);

            if (game.ChapterThree.ChapterBooleans["room2CellarGateOpened"] && cellarGateY > -340)
            {
                cellarGateY -= 6;
            }
            cellarGate.SetPosition(null, mapRec.Y + 1715 + cellarGateY);

            if (game.ChapterThree.ChapterBooleans["room2HiddenGateOpened"] && hiddenGateY > -gate.Height)
            {
                hiddenGateY -= 6;
            }
            hiddenGate.SetPosition(null, mapRec.Y + 2464 + hiddenGateY);

            // Once the battery is placed, the elevator button becomes usable. When it is Active,
            // room2ElevatorActive is set, and on the next frame the path step at the top of this
            // method picks that up.
            if (game.ChapterThree.ChapterBooleans["room2BatteryPlaced"])
            {
                elevatorButton.canUse = true;
                if (!elevatorButton.Active)
                {
                    CheckSwitch(elevatorButton);
                }
                else
                {
                    game.ChapterThree.ChapterBooleans["room2ElevatorActive"] = true;
                }
            }
            else
            {
                // Before the battery is placed, the prompt and the interaction only apply while
                // the player carries an "Elevator Battery" story item.
                if (Game1.g.Player.StoryItems.ContainsKey("Elevator Battery"))
                {
                    if (player.VitalRec.Intersects(batteryRec))
                    {
                        // The Contains check stops the same rectangle from being added to the
                        // prompt list again every frame while the player stands there.
                        if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(batteryFRec))
                        {
                            Chapter.effectsManager.AddForeroundFButton(batteryFRec);
                        }

                        // Placing the battery removes the prompt, uses up one battery and sets
                        // room2BatteryPlaced. From the next frame that flag sends this block to
                        // the elevator-button branch, and the background draws the battery instead
                        // of the panel.
                        if (HelperMethods.InteractPressed())
                        {
                            if (Chapter.effectsManager.foregroundFButtonRecs.Contains(batteryFRec))
                            {
                                Chapter.effectsManager.foregroundFButtonRecs.Remove(batteryFRec);
                            }
                            player.RemoveStoryItem("Elevator Battery", 1);
                            game.ChapterThree.ChapterBooleans["room2BatteryPlaced"] = true;
                            Sound.PlaySoundEventForPlayer("scrooge_electric_wall_plug_battery");
                        }
                    }
                    else
                    {
                        // Leaving the battery area removes the prompt.
                        if (Chapter.effectsManager.foregroundFButtonRecs.Contains(batteryFRec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(batteryFRec);
                        }
                    }
                }
            }

            // Each gate button works the same way. While the button is inactive, CheckSwitch
            // checks it each frame. Once it is active, the else-if runs a single time to set the
            // gate flag and play the raise sound, and after that the flag blocks it. The flag is
            // what raises the gate, in the gate steps earlier in this method on later frames.
            if (!hiddenButton.Active)
            {
                CheckSwitch(hiddenButton);
            }
            else if (!game.ChapterThree.ChapterBooleans["room2HiddenGateOpened"])
            {
                game.ChapterThree.ChapterBooleans["room2HiddenGateOpened"] = true;
                Sound.PlaySoundEvent(hiddenGateSound.soundObject, "frankenstein_gate_raise");
            }
            if (!towerButton.Active)
            {
                CheckSwitch(towerButton);
            }
            else if (!game.ChapterThree.ChapterBooleans["room2TowerGateOpened"])
            {
                game.ChapterThree.ChapterBooleans["room2TowerGateOpened"] = true;
                Sound.PlaySoundEvent(topGateSound.soundObject, "frankenstein_gate_raise");
            }
            if (!cellarButton.Active)
            {
                CheckSwitch(cellarButton);
            }
            else if (!game.ChapterThree.ChapterBooleans["room2CellarGateOpened"])
            {
                game.ChapterThree.ChapterBooleans["room2CellarGateOpened"] = true;
                Sound.PlaySoundEvent(cellarGateSound.soundObject, "frankenstein_gate_raise");
            }

            // A box switch does nothing on its own; each one is checked every frame until it
            // becomes active.
            if (!boxSwitch1.Active)
            {
                CheckSwitch(boxSwitch1);
            }
            if (!boxSwitch2.Active)
            {
                CheckSwitch(boxSwitch2);
            }
            if (!boxSwitch3.Active)
            {
                CheckSwitch(boxSwitch3);
            }
            if (!boxSwitch4.Active)
            {
                CheckSwitch(boxSwitch4);
            }
            // Needs all four switches active together. The flag check makes the sound and the
            // camera shake happen only once.
            if (boxSwitch1.Active && boxSwitch2.Active && boxSwitch3.Active && boxSwitch4.Active &&
                !game.ChapterThree.ChapterBooleans["room2BoxOpened"])
            {
                Sound.PlayGlobalSoundEvent("door_bars_open");
                game.Camera.ShakeCamera(5, 15, false);
                game.ChapterThree.ChapterBooleans["room2BoxOpened"] = true;
            }
            // Removes the container the first frame the flag is seen, including on re-entry after
            // the box was opened earlier. The Contains check prevents a second removal.
            if (game.ChapterThree.ChapterBooleans["room2BoxOpened"] && platforms.Contains(container))
            {
                platforms.Remove(container);
            }
            // Setting Finished makes the smoke, shake and flag happen only once. Draw also stops
            // drawing the wall once it is Finished.
            if (breakableWallObject.Health <= 0 && !breakableWallObject.Finished)
            {
                Chapter.effectsManager.AddSmokePoof(new Rectangle(9128, mapRec.Y + 962, 250, 250), 2, breakableWallObject.soundObject);
                breakableWallObject.Finished = true;
                game.Camera.ShakeCamera(5, 15, false);
                game.ChapterThree.ChapterBooleans["room2WallDestroyed"] = true;
            }
            // The flag, not the object, is what removes the collision platform, so a wall
            // destroyed earlier stays open on later visits.
            if (game.ChapterThree.ChapterBooleans["room2WallDestroyed"] && platforms.Contains(breakableWall))
            {
                platforms.Remove(breakableWall);
            }
            // Applied every frame while the flag holds. Going from 4050 to 5400 moves the
            // platform's right end from x 9255 to 10605.
            if (game.ChapterThree.ChapterBooleans["room2HiddenGateOpened"])
            {
                bottomEnemyPlat.RecWidth = 5400;
            }

            // Adds at most one creep per frame. If a spawn is refused because of player overlap,
            // the count does not change and spawning stays on.
            if (spawnEnemies && EnemyNamesAndNumberInMap["Castle Creep"] < enemyAmount)
            {
                RespawnGroundEnemies();
                if (EnemyNamesAndNumberInMap["Castle Creep"] >= enemyAmount)
                {
                    spawnEnemies = false;
                }
            }

            // Portals to these two rooms can be used only after the target map has been
            // discovered. toFrankensteinsCastle, toRoom3 and toHallway are never changed here.
            if (Game1.mapManager.maps["The Cellar"].Discovered)
            {
                toCellar.IsUseable = true;
            }
            else
            {
                toCellar.IsUseable = false;
            }
            if (Game1.mapManager.maps["The Tower"].Discovered)
            {
                toRoom4.IsUseable = true;
            }
            else
            {
                toRoom4.IsUseable = false;
            }
        }

        /// <summary>
        /// Eases the camera each frame. Outside all four cameraZoomNormal areas the zoom falls by
        /// 0.003 per frame toward 0.8; inside any of them it rises back toward 1. Separately, the
        /// vertical camera offset moves 2 per frame between -130 and 0, depending on
        /// cameraLowerRec.
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            if (!player.VitalRec.Intersects(cameraZoomNormalBottom) &&
                 !player.VitalRec.Intersects(cameraZoomNormalTop) &&
                 !player.VitalRec.Intersects(cameraZoomNormalRight) &&
                 !player.VitalRec.Intersects(cameraZoomNormalTop2))
            {
                // Falling from 1 in steps of 0.003 reaches about 0.799 after 67 frames, and the
                // clamp below sets it back to exactly 0.8.
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 0.8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel -= .003f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }

                if (game.CurrentChapter.CurrentMap.ZoomLevel < 0.8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 0.8f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
                if (target < 280)
                {
                    target += 1f;
                }

            }
            else
            {
                // Inside a normal-zoom area the zoom climbs by 0.003 per frame and is capped at 1.
                if (zoomLevel < 1)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel += .003f;
                    if (target > 0)
                    {
                        target -= 1f;
                    }
                    if (game.CurrentChapter.CurrentMap.ZoomLevel > 1f)
                    {
                        game.CurrentChapter.CurrentMap.ZoomLevel = 1f;
                    }
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
            }
            // Inside cameraLowerRec the offset climbs toward 0 by 2 per frame; elsewhere it sinks
            // back toward -130. Either way takes 65 frames.
            if (player.VitalRec.Intersects(cameraLowerRec))
            {
                if (cameraOffset.Y < 0)
                {
                    cameraOffset.Y += 2f;
                }
            }
            else
            {
                if (cameraOffset.Y > -130)
                {
                    cameraOffset.Y -= 2f;
                }
            }
        }

        /// <summary>
        /// Creates the five static exits at world positions from mapRec.Y. Four of them then get an
        /// absolute PortalRecY; for example, toFrankensteinsCastle at -1907 is mapRec.Y + 1047.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();
            toFrankensteinsCastle = new Portal(3307, mapRec.Y + 1260, "Room 2", Portal.DoorType.Door);
            toRoom3 = new Portal(92, mapRec.Y + 3084, "Room 2", Portal.DoorType.Door);
            toRoom4 = new Portal(9395, mapRec.Y + 500, "Room 2", Portal.DoorType.Door);
            toHallway = new Portal(7124, mapRec.Y + 2839, "Room 2", Portal.DoorType.Door);
            toCellar = new Portal(5132, mapRec.Y + 2108, "Room 2", Portal.DoorType.Door);

            toFrankensteinsCastle.PortalRecY = -1907;
            toHallway.PortalRecY = -328;
            toRoom3.PortalRecY = -103;
            toCellar.PortalRecY = -1059;
        }

        /// <summary>
        /// Pairs each exit with its counterpart static portal on the destination map. The pairing
        /// stores whatever those static fields hold at the moment this runs.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toFrankensteinsCastle, FrankensteinsCastle.toRoom2);
            portals.Add(toRoom3, ExperimentalWing.toRoom2);
            portals.Add(toRoom4, Room4.toRoom2);
            portals.Add(toHallway, NonDescriptHallTwo.toRoom2);
            portals.Add(toCellar, TheCellar.toRoom2);
        }

        /// <summary>
        /// Draws the world props that change with progress: the box until it is opened, the
        /// elevator following its platform, the three gates at their current offsets, the wall in
        /// one of two states, and the torch flames.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (!game.ChapterThree.ChapterBooleans["room2BoxOpened"])
            {
                s.Draw(box, new Vector2(2437, mapRec.Y + 2493), Color.White);
            }
            // Drawn 20 left of and 13 above the platform's corner, so the sprite moves with the
            // moving platform.
            s.Draw(elevatorTexture, new Vector2(elevator.RecX - 20, elevator.RecY - 13), Color.White);
            // Each gate sprite sits a fixed distance above its collision platform (76 for the
            // hidden gate, 51 for the cellar gate, 57 for the tower gate) and uses the same
            // offset, so sprite and collision rise together.
            s.Draw(gate, new Vector2(9291, mapRec.Y + 2388 + hiddenGateY), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            s.Draw(gate, new Vector2(7802, mapRec.Y + 1664 + cellarGateY), Color.White);
            s.Draw(gate, new Vector2(8229, mapRec.Y + 50 + towerGateY), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);

            if (!breakableWallObject.Finished)
            {
                // Shows the intact wall at half health or more. With MaxHealth 10, Health 5 still
                // draws the intact wall and Health 4 draws the cracked one.
                if (breakableWallObject.Health >= breakableWallObject.MaxHealth * 0.5f)
                {
                    s.Draw(wall, new Vector2(9190, mapRec.Y + 638), Color.White);
                }
                else
                {
                    s.Draw(brokenWall, new Vector2(9190, mapRec.Y + 638), Color.White);
                }
            }
            foreach (var v in torchPositions)
            {
                s.Draw(torch, v, Color.White);
            }
        }

        /// <summary>
        /// Draws the foreground over the world in its own Begin/End pass with camera.Transform,
        /// after the base pass. The overlay alphas are updated here, once per draw, not in Update.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                camera.Transform);
            DrawForegroundObjects(s);
            // Each overlay fades by 0.05 per draw while the player is in its trigger, reaching 0
            // after 20 draws, and fades back in the same way. The < and > checks stop the stepping
            // once a bound is passed.
            if (player.VitalRec.Intersects(topLeftRec))
            {
                if (topLeftAlpha > 0)
                {
                    topLeftAlpha -= .05f;
                }
            }
            else
            {
                if (topLeftAlpha < 1)
                {
                    topLeftAlpha += .05f;
                }
            }
            if (player.VitalRec.Intersects(breakableWallRec))
            {
                if (breakableWallAlpha > 0)
                {
                    breakableWallAlpha -= .05f;
                }
            }
            else
            {
                if (breakableWallAlpha < 1)
                {
                    breakableWallAlpha += .05f;
                }
            }
            if (player.VitalRec.Intersects(buttonBottomBot))
            {
                if (buttonBotAlpha > 0)
                {
                    buttonBotAlpha -= .05f;
                }
            }
            else
            {
                if (buttonBotAlpha < 1)
                {
                    buttonBotAlpha += .05f;
                }
            }
            if (player.VitalRec.Intersects(buttonTopRec))
            {
                if (buttonTopAlpha > 0)
                {
                    buttonTopAlpha -= .05f;
                }
            }
            else
            {
                if (buttonTopAlpha < 1)
                {
                    buttonTopAlpha += .05f;
                }
            }
            // Draw order sets the layering. topRightButtonFore goes under the three foreground
            // strips at x 0, 4096 and 8192, and the fading overlays are drawn on top of them.
            s.Draw(topRightButtonFore, new Vector2(3906, mapRec.Y + 1730), Color.White);
            s.Draw(foreground1, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(foreground2, new Vector2(4096, mapRec.Y), Color.White);
            s.Draw(foreground3, new Vector2(8192, mapRec.Y), Color.White);
            // Multiplying Color.White by the alpha scales all four colour channels, which fades
            // the sprite under AlphaBlend.
            s.Draw(topLeftFore, new Vector2(2994, mapRec.Y), Color.White * topLeftAlpha);
            s.Draw(breakableWallFore, new Vector2(8961, mapRec.Y + 545), Color.White * breakableWallAlpha);
            s.Draw(buttonBotFore, new Vector2(4259, mapRec.Y + 3236), Color.White * buttonBotAlpha);
            s.Draw(buttonTopFore, new Vector2(1042, mapRec.Y + 1398), Color.White * buttonTopAlpha);
            s.End();
        }

        /// <summary>
        /// Draws the back layer with camera.GetTransform(1f, this, game) instead of
        /// camera.Transform. It draws the sky, then three background strips, then the battery
        /// socket state.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                camera.GetTransform(1f, this, game));
            // The sky texture is stretched over the whole map rectangle.
            s.Draw(sky, mapRec, Color.White);
            s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(back2, new Vector2(4096, mapRec.Y), Color.White);
            s.Draw(back3, new Vector2(8192, mapRec.Y), Color.White);
            // The battery is drawn in this back layer, so the player and world props draw over it.
            // It replaces the empty panel once room2BatteryPlaced is set.
            if (game.ChapterThree.ChapterBooleans["room2BatteryPlaced"])
            {
                s.Draw(battery, new Vector2(8760, mapRec.Y + 2677), Color.White);
            }
            else
            {
                s.Draw(panel, new Vector2(8760, mapRec.Y + 2677), Color.White);
            }
            s.End();
        }
    }
}
