/*
 * Builds and runs one large castle level whose objects sit at offsets from mapRec.Y. The
 * constructor places torches, breakable furniture, locks, switches, movable platforms, a fire,
 * chests and camera zones. LoadContent restores saved elevator and gate states, and LoadEnemyData
 * rebuilds the cannons and, before Igor emerges, two creeps. Update drives the switch-lowered
 * elevators, the lock-raised gate with its wall, the Igor event and portal usability, writing
 * progress into ChapterThree's booleans. UpdateMapAnimations eases zoom and camera offsets by
 * zone, and three draw passes layer background, map sprites and foreground.
 */
#region

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Color = Microsoft.Xna.Framework.Color;

#endregion

namespace CynoNix
{
    internal class FrankensteinsCastle : MapClass
    {
        /// <summary>
        /// Every texture field is filled in LoadContent rather than in the constructor, so the draw
        /// methods depend on LoadContent having run first; SpriteBatch.Draw rejects a null texture.
        /// </summary>
        private Texture2D outhouse;
        private Texture2D sky;
        private Texture2D leftGate;
        private Texture2D buttonGate;
        private Texture2D elevator;
        private Texture2D buttonBack;
        private Texture2D foreground1;
        private Texture2D foreground2;
        private Texture2D foreground3;
        private Texture2D foreground4;
        private Texture2D torch;
        private Texture2D back1;
        private Texture2D back2;
        private Texture2D back3;
        private Texture2D back4;
        private Texture2D treasureDoor;
        /// <summary>
        /// Vertical offset of the left gate from its closed spot: 0 while shut, then lowered by 6
        /// each frame after leftLock finishes, until it is no longer above -leftGate.Height. The
        /// gate sprite and leftWall both add it to their base Y, so the two rise together.
        /// </summary>
        private int leftGateY;
        /// <summary>
        /// Lowered Y targets for the two elevators, set in the constructor to mapRec.Y + 844 and
        /// mapRec.Y + 858, which is -2076 and -2062 because mapRec.Y is -2920.
        /// </summary>
        private int towerElevatorY;
        private int leftElevatorY;
        /// <summary>
        /// Kept as fields because Update moves these platforms after they are added to platforms.
        /// LoadContent also snaps the elevators to their lowered Y when the chapter flags say they
        /// were lowered before.
        /// </summary>
        private Platform leftElevator;
        private Platform rightElevator;
        private Platform leftWall;
        /// <summary>
        /// Public and static so that other maps can pair these exits with their own portals, in the
        /// same way SetDestinationPortals below reads the other maps' static portals. SetPortals
        /// reassigns them every time it runs.
        /// </summary>
        public static Portal toOutsideTheCastle;
        public static Portal toBathroom;
        public static Portal toRoom2;
        public static Portal toRoom3;
        public static Portal toIgorsRoom;
        public static Portal toLab;
        public static Portal toTower;
        public static Portal toRoom5;
        public static Portal toLivingQuarters;
        public static Portal toTreasureRoom;
        /// <summary>
        /// Keyed gates opened in place. leftLock raises the left gate and enables toRoom5, and
        /// buttonLock hides the button gate, enables toTower and unlocks towerbutton.
        /// </summary>
        private IndependentDoorLock leftLock;
        private IndependentDoorLock buttonLock;
        /// <summary>
        /// towerbutton lowers rightElevator and elevatorButton lowers leftElevator. Each is polled
        /// with CheckSwitch only until it becomes Active.
        /// </summary>
        private WallSwitch towerbutton;
        private WallSwitch elevatorButton;

        /// <summary>
        /// Zones tested against player.VitalRec in UpdateMapAnimations. Inside either "normal"
        /// rectangle the zoom eases in, and outside both it eases out; the two "lower" rectangles
        /// shift cameraOffset.Y down toward 0.
        /// </summary>
        private Rectangle cameraZoomNormalTop;
        private Rectangle cameraZoomNormalBottom;
        private Rectangle cameraLowerRec;
        private Rectangle cameraLowerRec2;
        /// <summary>
        /// Amount subtracted from 520 to give the camera lock Y. It starts at 213, giving 307; it
        /// rises by 1 per frame toward 280 while the zoom eases out and falls toward 0 while it
        /// eases in, so the lock stays between 240 and 520.
        /// </summary>
        private float target = 213;

        /// <summary>
        /// Positions for plain torch sprites drawn in Draw, separate from the PyramidTorch objects
        /// added in the constructor.
        /// </summary>
        private List<Vector2> torchPositions;
        private DoorLock elevatorLock;
        private DoorLock apartmentLock;
        private DoorLock treasureLock;
        /// <summary>
        /// One-shot guard for Igor's warning line. LoadEnemyData resets it, so the line can play
        /// again on each load until Igor emerges.
        /// </summary>
        private bool igorSpoke;
        /// <summary>
        /// Emitter placed at leftWall's position and handed to leftLock as the gate-raise
        /// completion sound.
        /// </summary>
        private SoundEmitter gateSound;

        //Enemies
        private CeilingCannon can1;

        /// <summary>
        /// Ceiling and ground cannons, rebuilt on every LoadEnemyData after any earlier instances
        /// are reset.
        /// </summary>
        private CeilingCannon can2;
        private CeilingCannon can3;
        private CeilingCannon can4;
        private CeilingCannon can5;
        private MovingCannon movCan1;
        private MovingCannon movCan2;

        /// <summary>
        /// The two creeps guarding Igor's door. They exist only while "igorEmerged" is false, and
        /// Update reads their dead flags in exactly that case.
        /// </summary>
        private CastleCreep igorCitizen1;
        private CastleCreep igorCitizen2;

        //Fire
        public List<FrankensteinFire> fires;
        /// <summary>
        /// The one fire object, placed both in interactiveObjects and in the public fires list.
        /// </summary>
        private FrankensteinFire fire;

        /// <summary>
        /// Enemy object shut inside the Emerald chest through ImprisonChest.
        /// </summary>
        private RogueHamMelt evilMelt;

        private TreasureChest chest;

        /// <summary>
        /// Sets map size and flags, runs the shared setup helpers, and then creates every fixed
        /// object. Object Y values are written as mapRec.Y plus an offset from the top of the map,
        /// so they stay correct against mapHeight.
        /// </summary>
        public FrankensteinsCastle(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            // mapRec.Y = -4000 + 1080 = -2920, so the map spans Y from -2920 down to 1080. A
            // constructor offset of +1496, for example, lands at Y -1424.
            mapHeight = 4000;
            mapWidth = 12880;
            mapName = "Frankenstein's Castle";
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, mapHeight);
            // AddPlatforms, AddBounds, AddNPCs and SetPortals run while enemyAmount is 0. The
            // value 5 is assigned only after they return.
            enemyAmount = 0;
            yScroll = true;
            zoomLevel = .95f;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            enemyAmount = 5;
            currentBackgroundMusic = Sound.MusicNames.frankenstein;
            // Keys are sequential strings from "1" up to "74" across all interactiveObjects, so a
            // new object needs the next unused key.
            interactiveObjects.Add("1", new PyramidTorch(4754, mapRec.Y + 1496, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("2", new PyramidTorch(841, mapRec.Y + 215, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("3", new PyramidTorch(497, mapRec.Y + 948, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("4", new PyramidTorch(1204, mapRec.Y + 948, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("5", new PyramidTorch(2267, mapRec.Y + 724, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("6", new PyramidTorch(3099, mapRec.Y + 725, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("7", new PyramidTorch(3997, mapRec.Y + 723, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("8", new PyramidTorch(4991, mapRec.Y + 723, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("9", new PyramidTorch(7403, mapRec.Y + 725, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("10", new PyramidTorch(8249, mapRec.Y + 723, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("11", new PyramidTorch(8894, mapRec.Y + 722, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("12", new PyramidTorch(8896, mapRec.Y + 103, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("13", new PyramidTorch(9890, mapRec.Y + 721, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("14", new PyramidTorch(10495, mapRec.Y + 724, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("15", new PyramidTorch(12250, mapRec.Y + 721, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("16", new PyramidTorch(11029, mapRec.Y + 210, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("17", new PyramidTorch(12255, mapRec.Y + 227, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("18", new PyramidTorch(3746, mapRec.Y + 1497, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("19", new PyramidTorch(7629, mapRec.Y + 1496, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("20", new PyramidTorch(8250, mapRec.Y + 1497, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("21", new PyramidTorch(8888, mapRec.Y + 1496, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("22", new PyramidTorch(9992, mapRec.Y + 1787, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("23", new PyramidTorch(10122, mapRec.Y + 2323, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("24", new PyramidTorch(9710, mapRec.Y + 2323, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("25", new PyramidTorch(8579, mapRec.Y + 2323, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("26", new PyramidTorch(8158, mapRec.Y + 2323, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("27", new PyramidTorch(6987, mapRec.Y + 2323, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("28", new PyramidTorch(6322, mapRec.Y + 2323, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("29", new PyramidTorch(4720, mapRec.Y + 2632, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("30", new PyramidTorch(3772, mapRec.Y + 2632, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("31", new PyramidTorch(5941, mapRec.Y + 601, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("32", new PyramidTorch(6444, mapRec.Y + 603, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("33", new LivingLocker(game, new Rectangle(7048, mapRec.Y + 1328, 750, 400))); //Living Locker
            // Both gate locks take the key name they wait for. Their Finished state is what Update
            // and LoadContent read to open gates and portals.
            leftLock = new IndependentDoorLock(4276, mapRec.Y + 783, game, "Castle Key", true);
            interactiveObjects.Add("34", leftLock);
            buttonLock = new IndependentDoorLock(11914, mapRec.Y + 783, game, "Button Key", true);
            interactiveObjects.Add("35", buttonLock);

            // Breakable furniture. Every entry shares the same "Barrel" texture entry and differs
            // in position, BarrelType, scale and the two-number array. Entries "71" and "72" alone
            // pass true as the ninth argument.
            interactiveObjects.Add("36", new Barrel(game, 5989, mapRec.Y + 990, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("37", new Barrel(game, 6303, mapRec.Y + 990, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("38", new Barrel(game, 4983, mapRec.Y + 2642, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("39", new Barrel(game, 1023, mapRec.Y + 219, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("40", new Barrel(game, 10151, mapRec.Y + 739, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("41", new Barrel(game, 7621, mapRec.Y + 739, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("42", new Barrel(game, 7888, mapRec.Y + 739, Game1.interactiveObjects["Barrel"], true, 2, new[] {1, 3}, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("43", new Barrel(game, 11285, mapRec.Y + 425, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("44", new Barrel(game, 11116, mapRec.Y + 1846, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("45", new Barrel(game, 8892, mapRec.Y + 2542, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("46", new Barrel(game, 8739, mapRec.Y + 2411, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.46f, false, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("47", new Barrel(game, 11162, mapRec.Y + 294, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.46f, false, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("48", new Barrel(game, 5038, mapRec.Y + 1563, Game1.interactiveObjects["Barrel"], true, 2, new[] {3, 2}, 1.46f, false, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("49", new Barrel(game, 4416, mapRec.Y + 1688, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("50", new Barrel(game, 1510, mapRec.Y + 621, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("51", new Barrel(game, 1008, mapRec.Y + 1126, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("52", new Barrel(game, 1101, mapRec.Y + 1126, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("53", new Barrel(game, 1054, mapRec.Y + 1002, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("54", new Barrel(game, 3912, mapRec.Y + 902, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("55", new Barrel(game, 3786, mapRec.Y + 902, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("56", new Barrel(game, 3661, mapRec.Y + 2805, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("57", new Barrel(game, 3549, mapRec.Y + 2805, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("58", new Barrel(game, 3661, mapRec.Y + 2676, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("59", new Barrel(game, 4419, mapRec.Y + 2793, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("60", new Barrel(game, 9576, mapRec.Y + 2524, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("61", new Barrel(game, 9465, mapRec.Y + 2524, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("62", new Barrel(game, 9105, mapRec.Y + 2524, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("63", new Barrel(game, 7066, mapRec.Y + 2512, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("64", new Barrel(game, 9907, mapRec.Y + 1972, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("65", new Barrel(game, 8842, mapRec.Y + 1679, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("66", new Barrel(game, 9814, mapRec.Y + 893, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("67", new Barrel(game, 10645, mapRec.Y + 894, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("68", new Barrel(game, 10738, mapRec.Y + 889, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("69", new Barrel(game, 10738, mapRec.Y + 911, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("70", new Barrel(game, 8975, mapRec.Y + 265, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("71", new Barrel(game, 10000, mapRec.Y + 2564, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("72", new Barrel(game, 10105, mapRec.Y + 2564, Game1.interactiveObjects["Barrel"], true, 2, new[] {10, 1}, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            // The tower switch starts unusable. Update sets canUse once buttonLock finishes, so
            // the tower elevator cannot be called before the button gate is unlocked.
            towerbutton = new WallSwitch(Game1.switchTexture, new Rectangle(11795, mapRec.Y + 714, 333, 335), false) {canUse = false};
            elevatorButton = new WallSwitch(Game1.switchTexture, new Rectangle(9052, mapRec.Y + 90, 333, 335), false);
            switches.Add("1", towerbutton);
            switches.Add("2", elevatorButton);
            //Platforms

            leftWall = new Platform(Game1.whiteFilter, new Rectangle(4190, mapRec.Y + 588, 120, 500), false, false, false, Platform.PlatformType.Stone, false);
            // leftWall is the solid part of the left gate. Update moves it by leftGateY every
            // frame, so once the gate has risen the wall is no longer in the way.
            platforms.Add(leftWall);
            // Elevators start raised at mapRec.Y + 344 and mapRec.Y + 530. Lowering takes them 514
            // and 314 units down to leftElevatorY and towerElevatorY.
            leftElevator = new Platform(Game1.whiteFilter, new Rectangle(9364, mapRec.Y + 344, 280, 50), false, false, false, Platform.PlatformType.Stone, false);
            platforms.Add(leftElevator);
            rightElevator = new Platform(Game1.whiteFilter, new Rectangle(11460, mapRec.Y + 530, 280, 50), false, false, false, Platform.PlatformType.Stone, false);
            platforms.Add(rightElevator);
            towerElevatorY = mapRec.Y + 844;
            leftElevatorY = mapRec.Y + 858;
            // Zoom and offset zones in world coordinates. For example, cameraZoomNormalTop covers
            // X 0 to 4884 and Y -2920 to -920.
            cameraZoomNormalTop = new Rectangle(0, mapRec.Y, 4884, 2000);
            cameraZoomNormalBottom = new Rectangle(2956, mapRec.Y + 2014, 6432, 1064);
            cameraLowerRec = new Rectangle(9148, mapRec.Y + 1307, 2800, 860);
            cameraLowerRec2 = new Rectangle(10344, mapRec.Y + 2182, 1500, 700);
            // These sprites are drawn once per entry each frame in Draw. They sit just below
            // several of the PyramidTorch spots placed earlier.
            torchPositions = new List<Vector2>
            {
                new Vector2(8912, mapRec.Y + 187),
                new Vector2(857, mapRec.Y + 305),
                new Vector2(6460, mapRec.Y + 686),
                new Vector2(3789, mapRec.Y + 2720),
                new Vector2(4736, mapRec.Y + 2720),
                new Vector2(6339, mapRec.Y + 2409),
                new Vector2(7003, mapRec.Y + 2409),
                new Vector2(8174, mapRec.Y + 2409),
                new Vector2(8596, mapRec.Y + 2409),
                new Vector2(9728, mapRec.Y + 2409),
                new Vector2(10139, mapRec.Y + 2409),
                new Vector2(10007, mapRec.Y + 1874),
                new Vector2(8904, mapRec.Y + 1583),
                new Vector2(8268, mapRec.Y + 1583),
                new Vector2(7645, mapRec.Y + 1583),
                new Vector2(4771, mapRec.Y + 1583),
                new Vector2(3761, mapRec.Y + 1583),
                new Vector2(12271, mapRec.Y + 312),
                new Vector2(12267, mapRec.Y + 806),
                new Vector2(11045, mapRec.Y + 292),
                new Vector2(10512, mapRec.Y + 809),
                new Vector2(9906, mapRec.Y + 808),
                new Vector2(8911, mapRec.Y + 811),
                new Vector2(8265, mapRec.Y + 811),
                new Vector2(7421, mapRec.Y + 811),
                new Vector2(6460, mapRec.Y + 686),
                new Vector2(5958, mapRec.Y + 686),
                new Vector2(5008, mapRec.Y + 811),
                new Vector2(4013, mapRec.Y + 811),
                new Vector2(3115, mapRec.Y + 811),
                new Vector2(2283, mapRec.Y + 811),
                new Vector2(1221, mapRec.Y + 1037),
                new Vector2(513, mapRec.Y + 1037)
            };
            // Live Castle Creep counter. LoadEnemyData and RespawnGroundEnemies add to it, and
            // RespawnGroundEnemies stops spawning once it reaches 4.
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);
            // fires is public and holds the same FrankensteinFire instance that is registered as
            // interactive object "73".
            fires = new List<FrankensteinFire>();
            fire = new FrankensteinFire(game, 7194, mapRec.Y + 1995, true);
            interactiveObjects.Add("73", fire);
            fires.Add(fire);

            // The enemy faces left and is registered as an interactive object before the chest
            // takes it by ref.
            evilMelt = new RogueHamMelt(11354, mapRec.Y + 1664, player, false, new List<string>(), 3, Skill.SkillTag.Poison, Skill.SkillTier.Great);
            evilMelt.facingRight = false;
            interactiveObjects.Add("74", evilMelt);

            // The chest's Y adds 190 to its placement offset, and the same +190 pattern is used
            // for the second chest.
            chest = new TreasureChest(11533, mapRec.Y + 1784 + 190, player, 0.99f, new EnemyDrop("Emerald", new Rectangle()), this);
            chest.ImprisonChest(ref evilMelt);
            treasureChests.Add("1", chest);


            treasureChests.Add("2",
                new TreasureChest(599, mapRec.Y + 343 + 190, player, 0f, new EnemyDrop("Antivirus Talisman", new Rectangle()), this)
                {
                    facingRight = true
                });
        }

        /// <summary>
        /// Loads textures and NPC content and then reapplies saved progress. The elevator flags
        /// move platforms straight to their lowered Y, and a finished left lock puts the gate fully
        /// up, so neither animates again on re-entry.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            LoadNPC("Brawley the Blacksmith", null, "student_male", false);
            LoadNPC("Igor", null, "student_male", false);
            LoadNPC("Dr. Watson", null, "student_male", false);
            Sound.LoadZoneBank("frankenstein.bnk");
            outhouse = content.Load<Texture2D>("Maps\\Outhouse");
            treasureDoor = content.Load<Texture2D>("TreasureDoor");
            back1 = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/background");
            back2 = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/background2");
            back3 = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/background3");
            back4 = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/background4");
            buttonBack = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/buttonBack");
            buttonGate = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/buttonGate");
            leftGate = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/leftGate");
            sky = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/sky");
            elevator = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/elevator");
            foreground1 = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/foreground");
            foreground2 = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/foreground2");
            foreground3 = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/foreground3");
            foreground4 = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/foreground4");
            torch = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");
            // Both position.Y and RecY are set, keeping the platform's stored position and its
            // rectangle in step.
            if (game.ChapterThree.ChapterBooleans["lobbyLeftElevatorLowered"])
            {
                leftElevator.position.Y = leftElevatorY;
                leftElevator.RecY = leftElevatorY;
            }
            if (game.ChapterThree.ChapterBooleans["towerElevatorLowered"])
            {
                rightElevator.position.Y = towerElevatorY;
                rightElevator.RecY = towerElevatorY;
            }
            // This check needs leftGate to be loaded above, because it reads leftGate.Height.
            // Snapping to exactly -Height also keeps Update's rise branch and its sound from
            // firing again.
            if (leftLock.Finished && leftGateY > -leftGate.Height)
            {
                leftGateY = -leftGate.Height;
            }
            // Vertical camera offset starts at -130, the resting value that UpdateMapAnimations
            // returns to outside the lower zones.
            cameraOffset.Y = -130f;
            // Clearing first leaves gateSound as the only emitter after each load. leftLock is
            // then given that emitter and the gate-raise sound.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref gateSound, leftWall.RecX, leftWall.RecY, false);
            leftLock.SetCompletionSound(ref gateSound, "frankenstein_gate_raise");
        }

        /// <summary>
        /// Builds the enemy set for this visit. The Igor creeps appear only before Igor has
        /// emerged, and timed spawning is turned on only after he has. The cannons are always
        /// rebuilt.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.MovingCannonEnemy(content);
            // Both creeps stand at Y mapRec.Y + 2416, which is -504, and each adds 1 to the Castle
            // Creep counter.
            if (!game.ChapterThree.ChapterBooleans["igorEmerged"])
            {
                igorCitizen1 = new CastleCreep(new Vector2(3780, mapRec.Y + 2416), "Castle Creep", game, ref player, this, Enemy.EnemyLevel.basic);
                igorCitizen1.UpdateRectangles();
                igorCitizen1.FacingRight = true;
                enemyNamesAndNumberInMap["Castle Creep"]++;
                AddEnemyToEnemyList(igorCitizen1);
                igorCitizen2 = new CastleCreep(new Vector2(4108, mapRec.Y + 2416), "Castle Creep", game, ref player, this, Enemy.EnemyLevel.basic);
                igorCitizen2.UpdateRectangles();
                enemyNamesAndNumberInMap["Castle Creep"]++;
                AddEnemyToEnemyList(igorCitizen2);
            }
            // Spawning stays off while the two guards live. RespawnGroundEnemies is therefore only
            // called from Update after Igor has emerged.
            if (game.ChapterThree.ChapterBooleans["igorEmerged"])
            {
                spawnEnemies = true;
            }
            else
            {
                spawnEnemies = false;
            }
            // Resetting here lets Igor's warning play once per load.
            igorSpoke = false;
            // Any cannons from an earlier load are reset before being replaced by fresh instances
            // at the same spots.
            if (can1 != null) can1.ResetEnemy();
            if (can2 != null) can2.ResetEnemy();
            if (can3 != null) can3.ResetEnemy();
            if (can4 != null) can4.ResetEnemy();
            if (can5 != null) can5.ResetEnemy();
            if (movCan1 != null) movCan1.ResetEnemy();
            if (movCan2 != null) movCan2.ResetEnemy();
            can1 = new CeilingCannon(new Vector2(10738, mapRec.Y + 1687), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.random, 0f);
            can2 = new CeilingCannon(new Vector2(9386, mapRec.Y + 1321), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.random, 0f);
            can3 = new CeilingCannon(new Vector2(9797, mapRec.Y + 610), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.random, 0f);
            can4 = new CeilingCannon(new Vector2(10380, mapRec.Y + 607), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.random, 0f);
            can5 = new CeilingCannon(new Vector2(1129, mapRec.Y + 830), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.random, 0);
            movCan1 = new MovingCannon(new Vector2(2945, mapRec.Y + 711), "Ground Defense System", game, ref player, this, Enemy.EnemyLevel.basic, MovingCannon.ShotType.random);
            movCan2 = new MovingCannon(new Vector2(1933, mapRec.Y + 711), "Ground Defense System", game, ref player, this, Enemy.EnemyLevel.basic, MovingCannon.ShotType.random);
            EnemiesInMap.Add(can1);
            EnemiesInMap.Add(can2);
            EnemiesInMap.Add(can3);
            EnemiesInMap.Add(can4);
            EnemiesInMap.Add(can5);
            EnemiesInMap.Add(movCan1);
            EnemiesInMap.Add(movCan2);
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
        }

        /// <summary>
        /// After the base call, one creep is built on each call while fewer than 4 are counted. It
        /// uses the inherited pos, monsterX and platformNum values. At 4 or more, spawnEnemies is
        /// cleared and Update stops calling this method.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            if (enemyNamesAndNumberInMap["Castle Creep"] < 4)
            {
                CastleCreep pyr;

                pyr = new CastleCreep(pos, "Castle Creep", game, ref player, this, Enemy.EnemyLevel.basic);
                // Sits the creep 10 units above the chosen platform's top. For a platform top of
                // -1000 and a creep 200 tall, monsterY is -1000 - 200 - 10 = -1210.
                monsterY = platforms[platformNum].Rec.Y - pyr.Rec.Height - 10;
                pyr.Position = new Vector2(monsterX, monsterY);
                pyr.SpawnWithPoof = false;
                pyr.FacingRight = false;
                var rec = new Rectangle(pyr.RecX, monsterY, pyr.Rec.Width, pyr.Rec.Height);
                // A creep that would overlap the player is dropped without being counted, so a
                // later call can try again.
                if (!rec.Intersects(player.Rec))
                {
                    pyr.UpdateRectangles();
                    enemyNamesAndNumberInMap["Castle Creep"]++;
                    AddEnemyToEnemyList(pyr);
                }
            }
            else
            {
                spawnEnemies = false;
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Brawley the Blacksmith", null, "student_male", false);
            UnloadNPC("Igor", null, "student_male", false);
            UnloadNPC("Dr. Watson", null, "student_male", false);
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
        }

        /// <summary>
        /// Per-frame logic in order: music, the two elevator switches, the left gate and its wall,
        /// timed spawning, the Igor event, then portal usability. Every elevator and Igor change is
        /// written into ChapterThree's booleans so LoadContent and LoadEnemyData can restore it.
        /// </summary>
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            // Until it is pressed the switch is only polled. Once Active, the flag is saved every
            // frame and the elevator keeps descending.
            if (!elevatorButton.Active)
            {
                CheckSwitch(elevatorButton);
            }
            else
            {
                game.ChapterThree.ChapterBooleans["lobbyLeftElevatorLowered"] = true;
                leftElevator.Passable = true;
                // Moves 5 units per frame and clamps on overshoot. The left elevator's 514-unit
                // trip takes 103 frames, with the last step cut from 5 to 4 by SetPosition.
                if (leftElevator.RecY < leftElevatorY)
                {
                    leftElevator.IncrementPosition(0, 5);
                    if (leftElevator.RecY > leftElevatorY)
                    {
                        leftElevator.SetPosition(null, leftElevatorY);
                    }
                }
            }
            // Makes the tower switch usable on the first frame after the button gate's lock
            // finishes.
            if (buttonLock.Finished && !towerbutton.canUse)
            {
                towerbutton.canUse = true;
            }
            if (!towerbutton.Active)
            {
                CheckSwitch(towerbutton);
            }
            else
            {
                game.ChapterThree.ChapterBooleans["towerElevatorLowered"] = true;
                rightElevator.Passable = true;

                // Same descent as the left elevator: 314 units at 5 per frame, which is 63 frames,
                // with the final step clamped to towerElevatorY.
                if (rightElevator.RecY < towerElevatorY)
                {
                    rightElevator.IncrementPosition(0, 5);
                    if (rightElevator.RecY > towerElevatorY)
                    {
                        rightElevator.SetPosition(null, towerElevatorY);
                    }
                }
            }
            // The gate rises 6 units per frame. It has no clamp, so it can end up to 5 units above
            // -leftGate.Height before the check stops it.
            if (leftLock.Finished && leftGateY > -leftGate.Height)
            {
                // leftGateY is 0 only on the first rising frame, so the raise sound plays once.
                if (leftGateY == 0)
                {
                    Sound.PlaySoundEvent(leftLock.soundObject, "frankenstein_gate_raise");
                }
                leftGateY -= 6;
            }
            // Runs every frame, so leftWall always matches the gate offset: Y -2332 while closed,
            // then moving up with the gate.
            leftWall.SetPosition(null, mapRec.Y + 588 + leftGateY);
            if (spawnEnemies)
            {
                RespawnGroundEnemies();
            }
            // Before Igor emerges, his door stays shut and killing both guards triggers his entry.
            // This branch needs LoadEnemyData to have created igorCitizen1 and igorCitizen2.
            if (!game.ChapterThree.ChapterBooleans["igorEmerged"])
            {
                // Fires once when the player is below Y -796 (mapRec.Y + 2124) and left of X 5802.
                if (player.RecY > mapRec.Y + 2124 && player.RecX < 5802 && !igorSpoke)
                {
                    igorSpoke = true;
                    Chapter.effectsManager.AddInGameDialogue("Get out of here, pests! Leave Igor alone!", "Igor", "Normal", 200);
                }
                toIgorsRoom.IsUseable = false;
                // Moving Igor's NPC onto this map is what brings him in. The 350×350 smoke box is
                // centred on him, hence the 175 subtracted from each centre coordinate. The flag
                // set here makes the else branch open his door from the next frame.
                if (igorCitizen2.dead && igorCitizen1.dead)
                {
                    game.ChapterThree.ChapterBooleans["igorEmerged"] = true;
                    game.ChapterThree.NPCs["Igor"].MapName = MapName;
                    Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(game.ChapterThree.NPCs["Igor"].Rec.Center.X - 175, game.ChapterThree.NPCs["Igor"].Rec.Center.Y - 175, 350, 350),
                        2, true, game.ChapterThree.NPCs["Igor"].soundObject);
                    Chapter.effectsManager.AddInGameDialogue("Finally, some peace.", "Igor", "Normal", 200);
                }
            }
            else
            {
                toIgorsRoom.IsUseable = true;
            }
            // Each portal's usability is recomputed every frame from its condition: Room 3 being
            // discovered, the button lock, and the left lock.
            if (Game1.mapManager.maps["Room 3"].Discovered)
            {
                toRoom3.IsUseable = true;
            }
            else
            {
                toRoom3.IsUseable = false;
            }

            if (buttonLock.finished)
            {
                toTower.IsUseable = true;
            }
            else
            {
                toTower.IsUseable = false;
            }

            if (leftLock.Finished)
            {
                toRoom5.IsUseable = true;
            }
            else
            {
                toRoom5.IsUseable = false;
            }
        }

        /// <summary>
        /// Smooths the camera per frame. The zoom eases by 0.003 per frame between 0.8 and 0.95
        /// depending on the normal-zone rectangles, target moves 1 per frame to set the lock Y, and
        /// cameraOffset.Y moves 2 per frame between -130 and 0 in the lower zones.
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Outside both normal zones the view zooms out. Going from 0.95 to 0.8 at 0.003 per
            // frame takes 50 frames, and the second check pins the floor at exactly 0.8.
            if (!player.VitalRec.Intersects(cameraZoomNormalBottom) && !player.VitalRec.Intersects(cameraZoomNormalTop))
            {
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
                if (target < 280) target++;
            }
            else
            {
                // Inside a normal zone the zoom climbs back by 0.003 per frame and is capped at
                // 0.95.
                if (zoomLevel < 1)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel += .003f;
                    if (target > 0) target--;
                    if (game.CurrentChapter.CurrentMap.ZoomLevel > .95f)
                    {
                        game.CurrentChapter.CurrentMap.ZoomLevel = .95f;
                    }
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
            }
            // With target at its 280 limit the lock Y is 240, and with target at 0 it is 520.
            SetCameraLockY(520f - target);
            // In the lower zones the offset climbs from -130 to 0 in 65 frames, and outside them
            // it returns at the same rate.
            if (player.VitalRec.Intersects(cameraLowerRec) || player.VitalRec.Intersects(cameraLowerRec2))
            {
                if (cameraOffset.Y < 0f)
                {
                    cameraOffset.Y += 2;
                }
            }
            else
            {
                if (cameraOffset.Y > -130f)
                {
                    cameraOffset.Y -= 2;
                }
            }
        }

        /// <summary>
        /// Creates the three key locks first because the lab, living-quarters and treasure portals
        /// take them by ref. Each exit is then placed in world coordinates.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();
            elevatorLock = new DoorLock("Elevator Key");
            doorLocks.Add("1", elevatorLock);
            apartmentLock = new DoorLock("Study Key");
            doorLocks.Add("2", apartmentLock);
            treasureLock = new DoorLock("Silver Key");
            doorLocks.Add("3", treasureLock);
            toOutsideTheCastle = new Portal(3375, mapRec.Y + 1550 + 253, "Frankenstein's Castle");
            toRoom2 = new Portal(12528, mapRec.Y + 1014, "Frankenstein's Castle");
            toRoom3 = new Portal(8532, mapRec.Y + 386, "Frankenstein's Castle");
            toBathroom = new Portal(6829, mapRec.Y + 1550 + 253, "Frankenstein's Castle");
            toIgorsRoom = new Portal(4174, mapRec.Y + 2926, "Frankenstein's Castle");
            toLab = new Portal(6155, mapRec.Y + 905, "Frankenstein's Castle", ref elevatorLock, Portal.DoorType.none);
            toRoom5 = new Portal(102, mapRec.Y + 1245, "Frankenstein's Castle");
            toLivingQuarters = new Portal(3336, mapRec.Y + 2926, "Frankenstein's Castle", ref apartmentLock);
            // This Y is written as an absolute value rather than from mapRec.Y. The three
            // PortalRecY overrides below are absolute too: -2119, -2747 and -2620 equal mapRec.Y
            // plus 801, 173 and 300.
            toTreasureRoom = new Portal(9265, -254, "Frankenstein's Castle", ref treasureLock, Portal.DoorType.Door);
            toTower = new Portal(12523, -510 + (int)game.portalSize.Y, "Frankenstein's Castle");
            toRoom2.PortalRecY = -2119;
            toRoom3.PortalRecY = -2747;
            toTower.PortalRecY = -2620;
        }

        /// <summary>
        /// Pairs each exit with the entry portal held in the destination map's static field. Each
        /// of those maps must have run its SetPortals before this pairing sees a portal rather than
        /// null.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toRoom2, Room2.toFrankensteinsCastle);
            portals.Add(toRoom3, ExperimentalWing.toFrankensteinsCastle);
            portals.Add(toOutsideTheCastle, OutsideTheCastle.toFrankensteinsCastle);
            portals.Add(toBathroom, Bathroom.ToLastMap);
            portals.Add(toIgorsRoom, IgorsRoom.toFrankensteinsCastle);
            portals.Add(toLab, FrankensteinsLab.toFrankensteinsCastle);
            portals.Add(toTower, TheTower.toFrankensteinsCastle);
            portals.Add(toRoom5, Room5.toFrankensteinsCastle);
            portals.Add(toLivingQuarters, LivingQuarters.toFrankensteinsCastle);
            portals.Add(toTreasureRoom, FrankensteinTreasureRoom.toHallway);
        }

        /// <summary>
        /// Draws map-layer sprites after the base map: torches, the outhouse beside the bathroom
        /// exit, both gates, the locks, the elevator art and the treasure door.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            foreach (Vector2 pos in torchPositions)
            {
                s.Draw(torch, pos, Color.White);
            }
            // The outhouse is drawn 110 units left of the bathroom portal and at its Y, so it
            // moves with that portal.
            s.Draw(outhouse, new Rectangle(toBathroom.PortalRecX - 110, toBathroom.PortalRecY, outhouse.Width, outhouse.Height), Color.White);
            // The gate sprite shares leftGateY with leftWall. Its base Y of mapRec.Y + 565 sits 23
            // above the wall's.
            s.Draw(leftGate, new Vector2(3589, mapRec.Y + 565 + leftGateY), Color.White);
            // The button gate is simply not drawn once its lock finishes. It has no rise
            // animation.
            if (!buttonLock.Finished)
            {
                s.Draw(buttonGate, new Vector2(11891, mapRec.Y + 739), Color.White);
            }
            leftLock.Draw(s);
            buttonLock.Draw(s);
            // Elevator art is shifted 10 up and left from each platform rectangle, and it follows
            // the platforms as Update lowers them.
            s.Draw(elevator, new Vector2((leftElevator.RecX - 10), (leftElevator.RecY - 10)), Color.White);
            s.Draw(elevator, new Vector2((rightElevator.RecX - 10), (rightElevator.RecY - 10)), Color.White);
            DrawTreasurePortal(s, treasureDoor, toTreasureRoom);
        }

        /// <summary>
        /// Draws foreground art over everything in its own Begin/End with the camera transform,
        /// after the base pass.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            // Four strips placed 4096 apart cover X 0 to 16384, which spans the 12880-wide map.
            s.Draw(foreground1, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(foreground2, new Vector2(4096, mapRec.Y), Color.White);
            s.Draw(foreground3, new Vector2(8192, mapRec.Y), Color.White);
            s.Draw(foreground4, new Vector2(12288, mapRec.Y), Color.White);
            s.End();
        }

        /// <summary>
        /// Draws the back layer without calling the base method. The sky is stretched to the map
        /// width and 3078 high from the top of the map, and the button backdrop comes before the
        /// four background strips.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(sky, new Rectangle(0, mapRec.Y, mapWidth, 3078), Color.White);
            s.Draw(buttonBack, new Vector2(11828, mapRec.Y + 690), Color.White);
            s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(back2, new Vector2(4096, mapRec.Y), Color.White);
            s.Draw(back3, new Vector2(8192, mapRec.Y), Color.White);
            s.Draw(back4, new Vector2(12288, mapRec.Y), Color.White);
            s.End();
        }
    }
}
