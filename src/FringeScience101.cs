/*
 * Runs a climb that opens one wave at a time. Each frame Update spawns enemies for the current
 * tier onto platforms[enemyTier] and stops spawning once enough are alive. When the last enemy
 * dies it advances the tier, sets a chapter flag and appends the next hidden group of step
 * platforms to the collision list. The chapter flags hold the saved progress: Update re-adds any
 * flagged group missing from platforms, and Draw fades each group's sprite in until a later flag
 * is set. Once the fifth group is revealed, spawning only creates Virus carriers for this map's
 * stolen items. The constructor also places saw blades, barrels, the guarded photo and a chest,
 * while BrainPart timers make the backdrop overlays flicker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class FringeScience101 : MapClass
    {
        /// <summary>
        /// Static so other maps can read it when pairing destinations; SetPortals replaces the
        /// object each time it runs.
        /// </summary>
        public static Portal toFringeScience102;

        /// <summary>
        /// Exit anchored on platforms[0]; SetDestinationPortals pairs it with
        /// IntermediateScience.toFringeScience.
        /// </summary>
        public static Portal toIntermediateScience;

        /// <summary>
        /// Hidden step groups, built in the constructor but added to platforms only when their tier
        /// is cleared, so until then they neither collide nor draw. Update tests membership through
        /// each group's first element, so every group must stay non-empty.
        /// </summary>
        List<Platform> firstSteps;
        List<Platform> secondSteps;
        List<Platform> thirdSteps;
        List<Platform> fourthSteps;
        List<Platform> fifthSteps;

        /// <summary>
        /// Current wave, from 0 to 5. It picks which enemy types spawn and, through
        /// platforms[enemyTier], which platform they spawn on; at 5 the climb is finished and no
        /// wave spawns.
        /// </summary>
        public int enemyTier;

        /// <summary>
        /// Backdrop layers drawn in DrawBackgroundAndParallax; LoadContent fills them and must run
        /// before any drawing.
        /// </summary>
        Texture2D panelsMid;
        Texture2D panels2Mid;
        Texture2D panels;
        Texture2D panels2;
        Texture2D face;

        /// <summary>
        /// Sprite drawn over every revealed step, offset (-30, -25) from each collision rectangle.
        /// </summary>
        Texture2D platformTex;

        /// <summary>
        /// Overlays drawn over face, each faded by the brainParts entry with the same index.
        /// </summary>
        Texture2D brain1;
        Texture2D brain2;
        Texture2D brain3;
        Texture2D brain4;
        Texture2D brain5;

        /// <summary>
        /// Saw sprite; LoadContent makes it the shared "Saw Blade" hazard texture.
        /// </summary>
        Texture2D blade;

        /// <summary>
        /// Per-group fade amounts; they start at 0 and Draw raises them until they reach 1.
        /// </summary>
        float platAlpha1;
        float platAlpha2;
        float platAlpha3;
        float platAlpha4;
        float platAlpha5;

        /// <summary>
        /// Every blade below deals this same amount.
        /// </summary>
        int sawDamage;

        /// <summary>
        /// Kept as a field so the photo can be bound to it after it is registered as interactive
        /// object "35".
        /// </summary>
        RogueHamMelt evilMelt;

        PrincessPhoto photo;

        /// <summary>
        /// Five independent flicker timers: Update advances them and DrawBackgroundAndParallax
        /// reads their alpha.
        /// </summary>
        List<BrainPart> brainParts;

        /// <summary>
        /// Order matters here: blades, barrels, the creature and the chest are all placed with
        /// mapRec.Y, so mapRec must be set first, and the photo can only be bound once evilMelt
        /// exists.
        /// </summary>
        public FringeScience101(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapWidth = 10019;
            mapHeight = 4096;

            mapName = "Fringe Science 101";

            // The map extends upward: with height 4096 the rectangle spans y -3016 to 1080, so a
            // placement written as mapRec.Y + n is measured down from the top edge.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, mapHeight);

            // Live-enemy target for the first wave; Update keeps it at 8 for tiers 1 to 3, raises
            // it to 10 at tier 4 and drops it to 0 at tier 5.
            enemyAmount = 8;

            yScroll = true;
            zoomLevel = 1.0f;

            // SetPortals reads platforms[0] and spawning indexes platforms by tier, so the
            // platform list must be filled before either runs.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // RespawnGroundEnemies reads and increments these counts by name, so every type it
            // spawns needs an entry here, starting at 0.
            enemyNamesAndNumberInMap.Add("Virus", 0);
            enemyNamesAndNumberInMap.Add("Mike Chip", 0);
            enemyNamesAndNumberInMap.Add("Future Frog", 0);
            enemyNamesAndNumberInMap.Add("Pogo the Mouse", 0);
            enemyNamesAndNumberInMap.Add("Death Drive", 0);

            #region Platform Sections

            #region FirstPlatforms

            // Revealed when the tier-0 wave is cleared: three 250x50 steps climbing to the right,
            // each about 100 pixels above the last.
            firstSteps = new List<Platform>();
            firstSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(2212, 323, 250, 50), false, false, false, Platform.PlatformType.Science, false));
            firstSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(2633, 218, 250, 50), false, false, false, Platform.PlatformType.Science, false));
            firstSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(3057, 121, 250, 50), false, false, false, Platform.PlatformType.Science, false));

            #endregion

            #region SecondPlatforms

            secondSteps = new List<Platform>();
            secondSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(3286, -211, 250, 50), true, false, false, Platform.PlatformType.Science, false));
            secondSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(2901, -439, 250, 50), true, false, false, Platform.PlatformType.Science, false));
            secondSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(2454, -643, 250, 50), true, false, false, Platform.PlatformType.Science, false));
            secondSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(2062, -837, 250, 50), true, false, false, Platform.PlatformType.Science, false));

            #endregion

            #region ThirdPlatforms

            thirdSteps = new List<Platform>();
            thirdSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(411, -1289, 250, 50), true, false, false, Platform.PlatformType.Science, false));
            thirdSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(99, -1509, 250, 50), true, false, false, Platform.PlatformType.Science, false));
            thirdSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(497, -1735, 250, 50), true, false, false, Platform.PlatformType.Science, false));
            thirdSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(944, -1940, 250, 50), true, false, false, Platform.PlatformType.Science, false));


            #endregion

            #region FourthPlatforms

            fourthSteps = new List<Platform>();
            fourthSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(3277, -2230, 250, 50), false, false, false, Platform.PlatformType.Science, false));
            fourthSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(3689, -2294, 250, 50), false, false, false, Platform.PlatformType.Science, false));
            fourthSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(4075, -2230, 250, 50), false, false, false, Platform.PlatformType.Science, false));
            fourthSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(4492, -2294, 250, 50), false, false, false, Platform.PlatformType.Science, false));

            #endregion

            #region FifthPlatforms

            fifthSteps = new List<Platform>();
            fifthSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(7383, -2230, 250, 50), false, false, false, Platform.PlatformType.Science, false));
            fifthSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(7798, -2319, 250, 50), false, false, false, Platform.PlatformType.Science, false));
            fifthSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(8205, -2408, 250, 50), false, false, false, Platform.PlatformType.Science, false));
            fifthSteps.Add(new Platform(Game1.whiteFilter, new Rectangle(8620, -2497, 250, 50), false, false, false, Platform.PlatformType.Science, false));

            #endregion


            #endregion

            #region SawBlades

            sawDamage = 300;

            // Each point list ends at the blade's own start position, so taken in order the points
            // form a closed route. For blade 1 that is a vertical run at x 4758 between y -877 and
            // 253 (mapRec.Y + 2139 and + 3269).
            interactiveObjects.Add("1", new SawBlade(100, 4758, mapRec.Y + 2139, game, sawDamage, new List<Vector2>()
            {
                new Vector2((4758), mapRec.Y + 3269),
                new Vector2(4758, mapRec.Y + 2139)
            }, 8, 50, true));

            interactiveObjects.Add("2", new SawBlade(100, 3776, mapRec.Y + 3269, game, sawDamage, new List<Vector2>()
            {
                new Vector2(3776, mapRec.Y + 2139),
                new Vector2(3776, mapRec.Y + 3269)
            }, 8, 50, true));

            interactiveObjects.Add("3", new SawBlade(20, 1489, mapRec.Y + 2010, game, sawDamage, new List<Vector2>()
            {
                new Vector2(3190, mapRec.Y + 2010),
                new Vector2(1489, mapRec.Y + 2010)
            }, 6, 50, true));

            // The point at x 712 appears twice, so in order the route goes out to x 1786, comes
            // back through the same point and then returns to the start at x 115.
            interactiveObjects.Add("4", new SawBlade(5, 115, mapRec.Y + 1304, game, sawDamage, new List<Vector2>()
            {
                new Vector2(712, mapRec.Y + 1835),
                new Vector2(1786, mapRec.Y + 1859),
                new Vector2(712, mapRec.Y + 1835),
                new Vector2(115, mapRec.Y + 1304)
            }, 8, 50, true));

            interactiveObjects.Add("5", new SawBlade(5, 1489, mapRec.Y + 277, game, sawDamage, new List<Vector2>()
            {
                new Vector2(2086, mapRec.Y + 897),
                new Vector2(2685, mapRec.Y + 277),
                new Vector2(2086, mapRec.Y + 897),
                new Vector2(1489, mapRec.Y + 277)
            }, 6, 50, true));

            interactiveObjects.Add("6", new SawBlade(10, 3631, mapRec.Y + 151, game, sawDamage, new List<Vector2>()
            {
                new Vector2(3631, mapRec.Y + 784),
                new Vector2(3631, mapRec.Y + 151),
            }, 12, 10, true));
            // Keys must be unique across interactiveObjects. "7" to "34" and "36" to "46" go to
            // barrels and "35" goes to the creature, so the seventh blade uses "47".
            interactiveObjects.Add("47", new SawBlade(10, 4436, mapRec.Y + 151, game, sawDamage, new List<Vector2>()
            {
                new Vector2(4436, mapRec.Y + 784),
                new Vector2(4436, mapRec.Y + 151)
            }, 12, 10, true));


            #endregion

            #region Brain Parts

            // One timer per brain texture; DrawBackgroundAndParallax reads indexes 0 to 4 in the
            // order brain1 to brain5, so the list needs exactly this many entries.
            brainParts = new List<BrainPart>()
            {
                new BrainPart(),
                new BrainPart(),
                new BrainPart(),
                new BrainPart(),
                new BrainPart()
            };

            #endregion

            #region Interactable Objects

            // Barrels come in two looks, scienceSphere and cube, and otherwise share arguments.
            // The y values are offsets from mapRec.Y; for example, 2841 down from the top is y
            // -175.
            interactiveObjects.Add("7", new Barrel(game, 1829, mapRec.Y + 2841, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("8", new Barrel(game, 224, mapRec.Y + 3212, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("9", new Barrel(game, 1500, mapRec.Y + 3099, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("10", new Barrel(game, 2454, mapRec.Y + 2824, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("11", new Barrel(game, 3976, mapRec.Y + 2426, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("12", new Barrel(game, 5581, mapRec.Y + 2797, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("13", new Barrel(game, 4305, mapRec.Y + 2684, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("14", new Barrel(game, 3351, mapRec.Y + 2409, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("15", new Barrel(game, 750, mapRec.Y + 1332, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("16", new Barrel(game, 2355, mapRec.Y + 1703, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("17", new Barrel(game, 1079, mapRec.Y + 1590, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("18", new Barrel(game, 4473, mapRec.Y + 298, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("19", new Barrel(game, 2987, mapRec.Y + 510, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("20", new Barrel(game, 1711, mapRec.Y + 397, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("21", new Barrel(game, 6390, mapRec.Y + 263, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("22", new Barrel(game, 5114, mapRec.Y + 150, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("23", new Barrel(game, 385, mapRec.Y + 3116, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("24", new Barrel(game, 648, mapRec.Y + 3212, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("25", new Barrel(game, 1922, mapRec.Y + 3116, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("26", new Barrel(game, 5158, mapRec.Y + 2610, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("27", new Barrel(game, 4895, mapRec.Y + 2706, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("28", new Barrel(game, 3621, mapRec.Y + 2610, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("29", new Barrel(game, 1990, mapRec.Y + 1590, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("30", new Barrel(game, 1727, mapRec.Y + 1686, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("31", new Barrel(game, 6544, mapRec.Y + 2774, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("32", new Barrel(game, 1255, mapRec.Y + 486, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("33", new Barrel(game, 992, mapRec.Y + 582, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("34", new Barrel(game, 6877, mapRec.Y + 174, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cube, true));
            // The barrels from here on sit past x 7800 near the exit and pass {6, 5} where the
            // earlier ones pass {3, 1}.
            interactiveObjects.Add("36", new Barrel(game, 8923, mapRec.Y + 182, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("37", new Barrel(game, 9214, mapRec.Y + 1, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("38", new Barrel(game, 9866, mapRec.Y + 1, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("39", new Barrel(game, 8748, mapRec.Y + 227, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("40", new Barrel(game, 8396, mapRec.Y + 191, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("41", new Barrel(game, 9767, mapRec.Y + 59, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.scienceSphere, true));
            interactiveObjects.Add("42", new Barrel(game, 8650, mapRec.Y + 59, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("43", new Barrel(game, 9448, mapRec.Y + 50, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("44", new Barrel(game, 7828, mapRec.Y + 367, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("45", new Barrel(game, 7924, mapRec.Y + 150, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.cube, true));
            interactiveObjects.Add("46", new Barrel(game, 8052, mapRec.Y + 285, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false, Barrel.BarrelType.cube, true));

            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;

            // Placed at x 6159 and turned to face left. Registering it as "35" includes it
            // wherever interactiveObjects is iterated, such as the foreground pass in
            // DrawParallaxAndForeground.
            evilMelt = new RogueHamMelt(6159, mapRec.Y + 2844, player, false, new List<string>(), 7, Skill.SkillTag.Melee, Skill.SkillTier.Good,true, true);
            evilMelt.facingRight = false;

            interactiveObjects.Add("35", evilMelt);


            #endregion

            #region Chapter One Photo

            // The photo sits 246 pixels right of the creature. Imprison takes evilMelt by
            // reference, so the creature must be built first.
            photo = new PrincessPhoto(6405, mapRec.Y + 2961);
            photo.Imprison(ref evilMelt);

            collectibles.Add("1", photo);

            //chest
            treasureChests.Add("1", new TreasureChest(9218, mapRec.Y + 166 + 190, player, 0f, new SpaceFizzGuzzler(), this, false));

            #endregion
        }

        #region Methods

        /// <summary>
        /// Entering the map turns spawning back on. Update turns it off again once the live count
        /// reaches enemyAmount; at tier 5 (enemyAmount 0) that happens on the first frame.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            spawnEnemies = true;
        }
        /// <summary>
        /// Loads assets for exactly the five types RespawnGroundEnemies can create, including the
        /// Virus carriers of stolen items.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.VirusEnemy(content);
            EnemyContentLoader.Frog(content);
            EnemyContentLoader.PogoTheMouseEnemy(content);
            EnemyContentLoader.MikeChipEnemy(content);
            EnemyContentLoader.DeathDriveEnemy(content);
        }
        public override void LoadContent()
        {
            base.LoadContent();

            // Appended to background after base.LoadContent has run.
            background.Add(content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/background"));
            background.Add(content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/background2"));
            background.Add(content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/background3"));

            panels = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/panels");
            panels2 = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/panels2");
            face = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/face");
            panels2Mid = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/panels2Mid");
            panelsMid = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/panels1Mid");

            platformTex = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/platform");

            blade = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/blade");

            brain1 = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/brain1");
            brain2 = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/brain2");
            brain3 = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/brain3");
            brain4 = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/brain4");
            brain5 = content.Load<Texture2D>("Maps/Science/CH3/FringeScience101/brain5");

            // Makes this map's sprite the shared saw-blade hazard texture; UnloadNPCContent
            // reverses this.
            game.MapHazards["Saw Blade"] = blade;

            Sound.LoadZoneBank("science.bnk");
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // Sets the "Saw Blade" entry back to Game1.whiteFilter when this map's content is
            // unloaded.
            game.mapHazards["Saw Blade"] = Game1.whiteFilter;
        }
        /// <summary>
        /// Called every frame from Update and adds at most one enemy per type per call, so a wave
        /// fills over several frames. A candidate that would overlap the player is dropped without
        /// being counted and is tried again on a later frame with a new random x.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            // Wave spawning runs only before the fifth group is revealed and while spawnEnemies is
            // set; Update clears spawnEnemies once enemiesInMap reaches enemyAmount.
            if (!game.ChapterThree.ChapterBooleans["fringeScience101FifthPlatCleared"] && spawnEnemies)
            {
                // Steps are appended to the end of platforms, so indexes 0 to 4 keep pointing at
                // the platforms set up by the constructor, and at least five must exist.
                platformNum = enemyTier;
                // Random.Next excludes its upper bound and rejects an upper bound below the lower
                // one, so the platform must be at least 300 wide. For example, X 1000 with width
                // 2000 gives a left edge from 1000 to 2699, which keeps spawns 300 pixels clear of
                // the right end.
                monsterX = Game1.randomNumberGen.Next(platforms[platformNum].Rec.X, platforms[platformNum].Rec.X + platforms[platformNum].Rec.Width - 300);

                monsterY = 0;
                pos = new Vector2(monsterX, monsterY);

                // Tiers 0 to 3 each spawn a single type until that type's running count reaches
                // enemyAmount (8).
                if (enemyTier == 0 && enemyNamesAndNumberInMap["Virus"] < enemyAmount)
                {
                    Virus monster = new Virus(pos, "Virus", game, ref player, this, Enemy.EnemyLevel.basic);
                    // Rests the enemy one pixel above the platform top. Its height is only known
                    // after construction, so it is built at y 0 and then moved.
                    monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 1;
                    monster.Position = new Vector2(monsterX, monsterY);
                    Rectangle rec = new Rectangle(monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);
                    if (!rec.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(monster);
                        enemyNamesAndNumberInMap["Virus"]++;
                    }
                }
                else if (enemyTier == 1 && enemyNamesAndNumberInMap["Mike Chip"] < enemyAmount)
                {
                    MikeChip monster = new MikeChip(pos, "Mike Chip", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 1;
                    monster.Position = new Vector2(monsterX, monsterY);
                    Rectangle rec = new Rectangle(monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);
                    if (!rec.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(monster);
                        enemyNamesAndNumberInMap["Mike Chip"]++;
                    }
                }
                else if (enemyTier == 2 && enemyNamesAndNumberInMap["Future Frog"] < enemyAmount)
                {
                    FutureFrog monster = new FutureFrog(pos, "Future Frog", game, ref player, this, 250, Enemy.EnemyLevel.basic);
                    monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 1;
                    monster.Position = new Vector2(monsterX, monsterY);
                    Rectangle rec = new Rectangle(monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);
                    if (!rec.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(monster);
                        enemyNamesAndNumberInMap["Future Frog"]++;
                    }
                }
                else if (enemyTier == 3 && enemyNamesAndNumberInMap["Pogo the Mouse"] < enemyAmount)
                {
                    PogoTheMouse monster = new PogoTheMouse(pos, "Pogo the Mouse", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 1;
                    monster.Position = new Vector2(monsterX, monsterY);
                    Rectangle rec = new Rectangle(monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);
                    if (!rec.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(monster);
                        enemyNamesAndNumberInMap["Pogo the Mouse"]++;
                    }
                }
                else if (enemyTier == 4)
                {
                    if (enemyNamesAndNumberInMap["Pogo the Mouse"] < 3)
                    {
                        PogoTheMouse monster = new PogoTheMouse(pos, "Pogo the Mouse", game, ref player, this, Enemy.EnemyLevel.basic);
                        monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 1;
                        monster.Position = new Vector2(monsterX, monsterY);
                        Rectangle rec = new Rectangle(monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);
                        if (!rec.Intersects(player.Rec))
                        {
                            AddEnemyToEnemyList(monster);
                            enemyNamesAndNumberInMap["Pogo the Mouse"]++;
                        }
                    }
                    if (enemyNamesAndNumberInMap["Virus"] < 3)
                    {
                        Virus monster = new Virus(pos, "Virus", game, ref player, this, Enemy.EnemyLevel.basic);
                        monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 1;
                        monster.Position = new Vector2(monsterX, monsterY);
                        Rectangle rec = new Rectangle(monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);
                        if (!rec.Intersects(player.Rec))
                        {
                            AddEnemyToEnemyList(monster);
                            enemyNamesAndNumberInMap["Virus"]++;
                        }
                    }
                    if (enemyNamesAndNumberInMap["Future Frog"] < 3)
                    {
                        FutureFrog monster = new FutureFrog(pos, "Future Frog", game, ref player, this, 250, Enemy.EnemyLevel.basic);
                        monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 1;
                        monster.Position = new Vector2(monsterX, monsterY);
                        Rectangle rec = new Rectangle(monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);
                        if (!rec.Intersects(player.Rec))
                        {
                            AddEnemyToEnemyList(monster);
                            enemyNamesAndNumberInMap["Future Frog"]++;
                        }
                    }
                    if (enemyNamesAndNumberInMap["Death Drive"] < 1)
                    {
                        DeathDrive monster = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.basic, 3, null);
                        monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 1;
                        monster.Position = new Vector2(monsterX, monsterY);
                        Rectangle rec = new Rectangle(monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);

                        if (!rec.Intersects(player.Rec))
                        {
                            AddEnemyToEnemyList(monster);
                            enemyNamesAndNumberInMap["Death Drive"]++;
                        }
                    }
                }
            }
            else if (enemiesInMap.Count < 10 && game.ChapterThree.ChapterBooleans["fringeScience101FifthPlatCleared"])
            {
                foreach (StolenItem item in game.stolenItems)
                {
                    if (item.mapName == mapName && !item.heldByEnemy)
                    {
                        Virus monster = new Virus(pos, "Virus", game, ref player, this, Enemy.EnemyLevel.basic);
                        // Carriers stand 10 pixels above platforms[0], unlike the 1-pixel gap used
                        // for wave spawns.
                        monsterY = platforms[0].Rec.Y - monster.Rec.Height - 10;
                        monster.Position = new Vector2(monsterX, monsterY);
                        Rectangle rec = new Rectangle(monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);
                        if (!rec.Intersects(player.Rec))
                        {
                            // The item is marked as carried only when the spawn succeeds, so an
                            // item whose carrier would have overlapped the player is tried again
                            // on a later call.
                            item.heldByEnemy = true;
                            monster.SetStolenItem(item);
                            monster.UpdateRectangles();
                            AddEnemyToEnemyList(monster);
                            // Stops walking the list once 10 enemies are alive; remaining items
                            // wait for a later call.
                            if (enemiesInMap.Count >= 10)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_fringe_science");
        }
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        /// <summary>
        /// Per frame: spawn, stop spawning at the target, restore flagged step groups, advance the
        /// tier when a finished wave is wiped out, then tick the brain timers.
        /// </summary>
        public override void Update()
        {
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();

            // Spawning runs before the cap check, so an enemy added this frame already counts
            // toward enemyAmount.
            RespawnGroundEnemies();
            if (enemiesInMap.Count >= enemyAmount)
            {
                spawnEnemies = false;
            }
            // Re-adds a group whose flag is set but whose first platform is absent, so progress
            // held in the chapter flags reappears. Concat followed by ToList builds a new list and
            // reassigns platforms rather than changing the old list in place.
            if (game.ChapterThree.ChapterBooleans["fringeScience101FirstPlatCleared"] && !platforms.Contains(firstSteps[0]))
            {
                platforms = platforms.Concat(firstSteps).ToList();
            }
            if (game.ChapterThree.ChapterBooleans["fringeScience101SecondPlatCleared"] && !platforms.Contains(secondSteps[0]))
            {
                platforms = platforms.Concat(secondSteps).ToList();
            }
            if (game.ChapterThree.ChapterBooleans["fringeScience101ThirdPlatCleared"] && !platforms.Contains(thirdSteps[0]))
            {
                platforms = platforms.Concat(thirdSteps).ToList();
            }
            if (game.ChapterThree.ChapterBooleans["fringeScience101FourthPlatCleared"] && !platforms.Contains(fourthSteps[0]))
            {
                platforms = platforms.Concat(fourthSteps).ToList();
            }
            if (game.ChapterThree.ChapterBooleans["fringeScience101FifthPlatCleared"] && !platforms.Contains(fifthSteps[0]))
            {
                platforms = platforms.Concat(fifthSteps).ToList();
            }
            // A wave ends only when spawning is off and no enemies are left, which keeps the empty
            // frame before the first spawn from counting. Example: tier 0 spawns eight Viruses,
            // one per frame, spawnEnemies turns false at 8, and on the frame the last one dies
            // enemyTier becomes 1 and the first steps appear.
            if (enemiesInMap.Count == 0 && !spawnEnemies && enemyTier < 5) //if we are on final platform we don't ever spawn enemies.
            {
                enemyTier++;
                spawnEnemies = true;
                Sound.PlayGlobalSoundEvent("cutscene_platforms_appear");
                // Each branch sets its flag and appends its group in the same frame. The restore
                // checks above already ran this frame, so the group is added once, and on later
                // frames Contains finds it.
                if (enemyTier == 1)
                {
                    enemyAmount = 8;
                    game.ChapterThree.ChapterBooleans["fringeScience101FirstPlatCleared"] = true;
                    platforms = platforms.Concat(firstSteps).ToList();
                }
                else if (enemyTier == 2)
                {
                    enemyAmount = 8;
                    game.ChapterThree.ChapterBooleans["fringeScience101SecondPlatCleared"] = true;
                    platforms = platforms.Concat(secondSteps).ToList();
                }
                else if (enemyTier == 3)
                {
                    enemyAmount = 8;
                    game.ChapterThree.ChapterBooleans["fringeScience101ThirdPlatCleared"] = true;
                    platforms = platforms.Concat(thirdSteps).ToList();
                }
                else if (enemyTier == 4)
                {
                    enemyAmount = 10;
                    game.ChapterThree.ChapterBooleans["fringeScience101FourthPlatCleared"] = true;
                    platforms = platforms.Concat(fourthSteps).ToList();
                }
                else if (enemyTier == 5)
                {
                    // With enemyAmount 0 and spawnEnemies false nothing more spawns, and the
                    // enemyTier < 5 guard stops any further advance.
                    enemyAmount = 0;
                    game.ChapterThree.ChapterBooleans["fringeScience101FifthPlatCleared"] = true;
                    platforms = platforms.Concat(fifthSteps).ToList();
                    spawnEnemies = false;
                }
            }

            foreach (BrainPart brain in brainParts)
            {
                brain.Update();
            }
        }
        public override void SetPortals()
        {
            base.SetPortals();

            // Subtracting the portal height puts this exit's bottom edge at y -2349.
            toFringeScience102 = new Portal(9655, -2349 - (int)game.portalSize.Y, mapName, Portal.DoorType.Door);

            toIntermediateScience = new Portal(1040, platforms[0], mapName, Portal.DoorType.Door);

            // Raises this exit's button prompt and name label by 45 pixels.
            toFringeScience102.FButtonYOffset = -45;
            toFringeScience102.PortalNameYOffset = -45;
        }
        /// <summary>
        /// Pairs each exit with a static portal of its destination map. Those fields are read here,
        /// so the destination portals must already exist when this runs.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toIntermediateScience, IntermediateScience.toFringeScience);
            portals.Add(toFringeScience102, FringeScience102.toFringeScience101);
        }
        /// <summary>
        /// Draws only the sprites of revealed steps; their collision comes from the platforms list.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            #region Platforms

            // A revealed group fades in only while the fifth flag is unset; once it is set the
            // alpha jumps to 1, so returning to a finished level shows every step at full
            // strength.
            if (game.ChapterThree.ChapterBooleans["fringeScience101FirstPlatCleared"])
            {
                for (int i = 0; i < firstSteps.Count; i++)
                {
                    if (platAlpha1 < 1 && !game.ChapterThree.ChapterBooleans["fringeScience101FifthPlatCleared"])
                    {
                        platAlpha1 += 0.01f;
                    }
                    else
                    {
                        platAlpha1 = 1;
                    }

                    s.Draw(platformTex, new Vector2(firstSteps[i].RecX - 30, firstSteps[i].RecY - 25), Color.White * platAlpha1);
                }
            }
            if (game.ChapterThree.ChapterBooleans["fringeScience101SecondPlatCleared"])
            {
                for (int i = 0; i < secondSteps.Count; i++)
                {
                    // The increment sits inside the loop, so a group of n steps gains 0.01n per
                    // frame; the four second steps reach 1 in about 25 frames.
                    if (platAlpha2 < 1 && !game.ChapterThree.ChapterBooleans["fringeScience101FifthPlatCleared"])
                    {
                        platAlpha2 += 0.01f;
                    }
                    else
                    {
                        platAlpha2 = 1;
                    }

                    s.Draw(platformTex, new Vector2(secondSteps[i].RecX - 30, secondSteps[i].RecY - 25), Color.White * platAlpha2);
                }
            }
            if (game.ChapterThree.ChapterBooleans["fringeScience101ThirdPlatCleared"])
            {
                for (int i = 0; i < thirdSteps.Count; i++)
                {
                    if (platAlpha3 < 1 && !game.ChapterThree.ChapterBooleans["fringeScience101FifthPlatCleared"])
                    {
                        platAlpha3 += 0.01f;
                    }
                    else
                    {
                        platAlpha3 = 1;
                    }

                    s.Draw(platformTex, new Vector2(thirdSteps[i].RecX - 30, thirdSteps[i].RecY - 25), Color.White * platAlpha3);
                }
            }
            if (game.ChapterThree.ChapterBooleans["fringeScience101FourthPlatCleared"])
            {
                for (int i = 0; i < fourthSteps.Count; i++)
                {
                    if (platAlpha4 < 1 && !game.ChapterThree.ChapterBooleans["fringeScience101FifthPlatCleared"])
                    {
                        platAlpha4 += 0.01f;
                    }
                    else
                    {
                        platAlpha4 = 1;
                    }

                    s.Draw(platformTex, new Vector2(fourthSteps[i].RecX - 30, fourthSteps[i].RecY - 25), Color.White * platAlpha4);
                }
            }

            if (game.ChapterThree.ChapterBooleans["fringeScience101FifthPlatCleared"])
            {
                for (int i = 0; i < fifthSteps.Count; i++)
                {
                    // Same pattern, except the fifth group's fade is cut short by the
                    // fringeScience102TeleActive flag instead.
                    if (platAlpha5 < 1 && !game.ChapterThree.ChapterBooleans["fringeScience102TeleActive"])
                    {
                        platAlpha5 += 0.01f;
                    }
                    else
                    {
                        platAlpha5 = 1;
                    }

                    s.Draw(platformTex, new Vector2(fifthSteps[i].RecX - 30, fifthSteps[i].RecY - 25), Color.White * platAlpha5);
                }
            }

            #endregion
        }
        /// <summary>
        /// Draws interactive objects marked Foreground in their own camera-transformed batch after
        /// the base pass, so they appear in front of it. Begin and End must stay paired.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            foreach (KeyValuePair<string, InteractiveObject> interactiveObject in interactiveObjects)
            {
                if (interactiveObject.Value.Foreground)
                {
                    interactiveObject.Value.Draw(s);
                }
            }
            s.End();
        }
        /// <summary>
        /// Three parallax batches from back to front: far panels at 0.1, the face with its brain
        /// overlays at 0.3 and 0.5, and mid panels at 0.4. Each batch has its own Begin and End.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(0.1f, 0.1f, this, game));
            // A white fill over the whole map rectangle lies under the panels; panels2 starts
            // where panels ends, at x = panels.Width.
            s.Draw(Game1.whiteFilter, mapRec, Color.White);
            s.Draw(panels, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(panels2, new Vector2(panels.Width, mapRec.Y), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(0.3f, 0.5f, this, game));
            s.Draw(face, new Vector2(750, -1100), Color.White);
            // Every overlay uses the face's position and is scaled by its timer's alpha, so an
            // alpha of 0 hides it completely.
            s.Draw(brain1, new Vector2(750, -1100), Color.White * brainParts[0].GetAlpha());
            s.Draw(brain2, new Vector2(750, -1100), Color.White * brainParts[1].GetAlpha());
            s.Draw(brain3, new Vector2(750, -1100), Color.White * brainParts[2].GetAlpha());
            s.Draw(brain4, new Vector2(750, -1100), Color.White * brainParts[3].GetAlpha());
            s.Draw(brain5, new Vector2(750, -1100), Color.White * brainParts[4].GetAlpha());
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(0.4f, 0.4f, this, game));
            s.Draw(panelsMid, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(panels2Mid, new Vector2(panelsMid.Width, mapRec.Y), Color.White);
            s.End();
        }

        #endregion

        #region Logic

        /// <summary>
        /// Frame-counting flicker timer. Each cycle lasts a random 10 to 59 updates, because
        /// Random.Next excludes its upper bound, and a new length is drawn whenever the count runs
        /// out.
        /// </summary>
        public class BrainPart
        {
            int activeTime;
            int maxActiveTime;

            public BrainPart()
            {
                // Starts at the top of a cycle, so GetAlpha returns 1 before the first Update.
                maxActiveTime = Game1.randomNumberGen.Next(10, 60);
                activeTime = maxActiveTime;
            }

            public void Update()
            {
                // Reaching 0 starts a new cycle within the same call, so GetAlpha never sees a
                // count of 0 or below.
                activeTime--;
                if (activeTime <= 0)
                {
                    maxActiveTime = Game1.randomNumberGen.Next(10, 60);
                    activeTime = maxActiveTime;
                }
            }
            public float GetAlpha()
            {
                // Visible only in the first half of a cycle, fading from 1 toward about 0.5 and
                // then hidden. With maxActiveTime 40: a count of 40 gives 20/20 = 1, 30 gives
                // 0.75, 21 gives 0.525, and 20 fails the test because 40/2 is the integer 20, so
                // it returns 0.
                if (activeTime > (maxActiveTime / 2))
                {
                    return (activeTime / 2f) / (maxActiveTime / 2f);
                }
                return 0;
            }
        }

        #endregion
    }
}
