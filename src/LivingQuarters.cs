/*
 * Builds and runs one vertically scrolling castle level: the constructor lays out the map
 * rectangle, elevator, switch, chest, collectible, torches and breakable furniture, and
 * LoadContent loads the textures and sound bank those draw calls need. Each frame, Update first
 * runs the switch that arms the elevator, then tops up ground enemies until twelve exist, then
 * adds four ceiling cannons once, and finally raises the chapter's cleared flag when all of them
 * are gone. UpdateMapAnimations moves the camera's vertical offset by which zone rectangle the
 * player overlaps. Drawing is split into a background pass, a world pass and a foreground pass,
 * each with its own transform.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Map for the level shown as "Doctor's Study", linked by a single door to FrankensteinsCastle.
    /// </summary>
    class LivingQuarters : MapClass
    {
        /// <summary>
        /// Static so FrankensteinsCastle can pair its own door with this one, as
        /// SetDestinationPortals here does with FrankensteinsCastle.toLivingQuarters.
        /// </summary>
        public static Portal toFrankensteinsCastle;

        Texture2D back1, back2, back3, elevatorTexture, foreground, foreground2, foreground3, torch, sky;
        /// <summary>
        /// Camera zones used by UpdateMapAnimations; rec6 gets its own larger offset, the other
        /// five share one target value.
        /// </summary>
        Rectangle cameraLowerRec3, cameraLowerRec4, cameraLowerRec2, cameraLowerRec, cameraLowerRec5, cameraLowerRec6;
        MovingPlatform elevator;
        /// <summary>
        /// Waypoint list passed to the elevator while still empty; Update adds the two stops only
        /// after the switch turns on.
        /// </summary>
        List<Vector2> path;
        WallSwitch elevatorButton;
        /// <summary>
        /// Top-left positions of the static torch sprites drawn in Draw, separate from the
        /// PyramidTorch objects added in the constructor.
        /// </summary>
        List<Vector2> torchPositions;

        public LivingQuarters(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 3900;
            mapWidth = 9492;
            mapName = "Living Quarters";
            displayName = "Doctor's Study";

            // With mapHeight 3900 the top edge lands at -3900 + 1080 = -2820, so every "mapRec.Y +
            // n" below is n pixels down from that edge; for example the door at mapRec.Y + 3385
            // sits at y = 565.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 3713);

            enemyAmount = 12;

            /* Bool overrides */
            yScroll = true;

            // UpdateMapAnimations sets this same value again every frame.
            zoomLevel = 0.8f;

            // These calls run before the camera zones and objects below are built, and SetPortals
            // uses mapRec, so mapRec must already be set at this point.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Zones are given relative to mapRec.Y, so they move with the map's top edge if
            // mapHeight changes.
            cameraLowerRec4 = new Rectangle(5817, mapRec.Y + 660, 1180, 940);
            cameraLowerRec5 = new Rectangle(6400, mapRec.Y + 1235, 2140, 346);
            cameraLowerRec = new Rectangle(21, mapRec.Y + 1598, 1143, 1687);
            cameraLowerRec2 = new Rectangle(6759, mapRec.Y + 2390, 1250, 600);
            cameraLowerRec3 = new Rectangle(7191, mapRec.Y + 2969, 936, 570);
            cameraLowerRec6 = new Rectangle(5529, mapRec.Y + 1380, 300, 530);

            path = new List<Vector2>();
            // Uses absolute coordinates; y = 204 equals mapRec.Y + 3024. Because path is empty
            // here, the platform starts with no stops.
            elevator = new MovingPlatform(Game1.whiteFilter, new Rectangle(3979, 204, 280, 50), true, false, false, path, 5, 50, Platform.PlatformType.Room, false);
            // Added to platforms so the player can stand on it like any other platform.
            platforms.Add(elevator);

            elevatorButton = new WallSwitch(Game1.switchTexture, new Rectangle(4200, mapRec.Y + 2069, 333, 365), false);
            // Stored under key "1" so the base map's switch handling can reach it; Update reads
            // its Active flag directly.
            switches.Add("1", elevatorButton);

            // The chest holds a KnightsHelmet and sits at mapRec.Y + 1011, near the far right of
            // the map.
            treasureChests.Add("1", new TreasureChest(9233, mapRec.Y + 821 + 190, player, 72.22f, new KnightsHelmet(), this, false));
            
            collectibles.Add("1", new Textbook(4525, mapRec.Y + 1966 + 90, 0, false));

            // Torches 1 to 25 use map-relative heights; each has a nearby entry in torchPositions,
            // about 17 px right and 85 px down, for example (365, +1541) here and (382, +1628)
            // there.
            interactiveObjects.Add("1", new PyramidTorch(365, mapRec.Y + 1541, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("2", new PyramidTorch(956, mapRec.Y + 1414, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("3", new PyramidTorch(1646, mapRec.Y + 1282, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("4", new PyramidTorch(4432, mapRec.Y + 455, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("5", new PyramidTorch(5772, mapRec.Y + 531, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("6", new PyramidTorch(6174, mapRec.Y + 745, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("7", new PyramidTorch(7585, mapRec.Y + 637, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("8", new PyramidTorch(8370, mapRec.Y + 623, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("9", new PyramidTorch(7996, mapRec.Y + 1222, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("10", new PyramidTorch(6681, mapRec.Y + 1237, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("11", new PyramidTorch(5342, mapRec.Y + 1637, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("12", new PyramidTorch(4634, mapRec.Y + 1637, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("13", new PyramidTorch(5047, mapRec.Y + 3035, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("14", new PyramidTorch(6189, mapRec.Y + 3035, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("15", new PyramidTorch(7094, mapRec.Y + 3038, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("16", new PyramidTorch(7382, mapRec.Y + 2486, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("17", new PyramidTorch(6593, mapRec.Y + 2236, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("18", new PyramidTorch(7103, mapRec.Y + 1745, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("19", new PyramidTorch(7874, mapRec.Y + 1745, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("20", new PyramidTorch(8638, mapRec.Y + 1747, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("21", new PyramidTorch(3128, mapRec.Y + 2936, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("22", new PyramidTorch(2783, mapRec.Y + 2777, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("23", new PyramidTorch(1316, mapRec.Y + 2777, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("24", new PyramidTorch(959, mapRec.Y + 2643, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("25", new PyramidTorch(109, mapRec.Y + 2244, PyramidTorch.FireColor.orange, true, 0.7f));
            // Torches 26 and 27 use absolute y values (-1638 is mapRec.Y + 1182, -2208 is mapRec.Y
            // + 612) and are tilted to follow sloped sections.
            interactiveObjects.Add("26", new PyramidTorch(2467, -1638, PyramidTorch.FireColor.orange, true, 0.7f) { rotation = -22.8f});
            interactiveObjects.Add("27", new PyramidTorch(3796, -2208, PyramidTorch.FireColor.orange, true, 0.7f) { rotation = -22.8f});
            // Furniture is grouped by BarrelType, and each group shares the same int pair and
            // scale: candelabra {1,3} at 1.66, chair and table {3,2} at 1.46, armor {5,4} at 2.06.
            interactiveObjects.Add("28", new Barrel(game, 7930, mapRec.Y + 700, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.66f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("29", new Barrel(game, 4866, mapRec.Y + 504, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.66f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("30", new Barrel(game, 470, mapRec.Y + 1619, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.66f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("31", new Barrel(game, 4701, mapRec.Y + 2093, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.66f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("32", new Barrel(game, 8593, mapRec.Y + 1860, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("33", new Barrel(game, 7891, mapRec.Y + 2882, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("34", new Barrel(game, 4628, mapRec.Y + 2148, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("35", new Barrel(game, 1257, mapRec.Y + 2887, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("36", new Barrel(game, 2198, mapRec.Y + 1290, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 5, 4 }, 2.06f, false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("37", new Barrel(game, 5739, mapRec.Y + 3067, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 5, 4 }, 2.06f, false ,Barrel.BarrelType.armor, true));
            interactiveObjects.Add("38", new Barrel(game, 8112, mapRec.Y + 1752, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 5, 4 }, 2.06f, false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("39", new Barrel(game, 2364, mapRec.Y + 3013, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("40", new Barrel(game, 1365, mapRec.Y + 3008, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("41", new Barrel(game, 2016, mapRec.Y + 1517, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("42", new Barrel(game, 8717, mapRec.Y + 1983, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.table, true));
            // Key "43" is added after "51"; string keys only have to be unique, so the order of
            // these Add calls doesn't matter for lookups.
            interactiveObjects.Add("44", new Barrel(game, 492, mapRec.Y + 2589, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("45", new Barrel(game, 63, mapRec.Y + 1847, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("46", new Barrel(game, 127, mapRec.Y + 1860, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("47", new Barrel(game, 6151, mapRec.Y + 2417, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("48", new Barrel(game, 8953, mapRec.Y + 863, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("49", new Barrel(game, 4426, mapRec.Y + 668, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("50", new Barrel(game, 4535, mapRec.Y + 668, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("51", new Barrel(game, 6237, mapRec.Y + 2423, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("43", new Barrel(game, 5388, mapRec.Y + 3280, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            // Entries 52 to 57 differ from the other frankenBarrels only in the boolean before the
            // type, which is true here.
            interactiveObjects.Add("52", new Barrel(game, 7845, mapRec.Y + 3031, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("53", new Barrel(game, 8975, mapRec.Y + 2004, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("54", new Barrel(game, 9301, mapRec.Y + 901, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("55", new Barrel(game, 9179, mapRec.Y + 901, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("56", new Barrel(game, 6408, mapRec.Y + 2451, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("57", new Barrel(game, 6175, mapRec.Y + 2447, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));

            // Drawn at their top-left corner with no rotation; the two tilted torch sprites are
            // drawn separately in Draw.
            torchPositions = new List<Vector2>()
            {
                new Vector2(382, mapRec.Y + 1628),
                new Vector2(972, mapRec.Y + 1498),
                new Vector2(1662, mapRec.Y + 1369),
                
                new Vector2(4449, mapRec.Y + 540),
                new Vector2(5789, mapRec.Y + 615),
                new Vector2(6191, mapRec.Y + 831),
                new Vector2(7602, mapRec.Y + 721),
                new Vector2(8387, mapRec.Y + 709),
                new Vector2(6698, mapRec.Y + 1322),
                new Vector2(8013, mapRec.Y + 1308),
                new Vector2(8655, mapRec.Y + 1832),
                new Vector2(7891, mapRec.Y + 1832),
                new Vector2(7120, mapRec.Y + 1832),
                new Vector2(6610, mapRec.Y + 2323),
                new Vector2(7399, mapRec.Y + 2570),
                new Vector2(7111, mapRec.Y + 3122),
                new Vector2(6206, mapRec.Y + 3119),
                new Vector2(5064, mapRec.Y + 3119),
                new Vector2(3144, mapRec.Y + 3019),
                new Vector2(975, mapRec.Y + 2728),
                new Vector2(1333, mapRec.Y + 2861),
                new Vector2(2800, mapRec.Y + 2861),
                new Vector2(127, mapRec.Y + 2329),
                new Vector2(5359, mapRec.Y + 1722),
                new Vector2(4651, mapRec.Y + 1722)
                
            };

            // Update passes this value to PlayBackgroundMusic every frame.
            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        /// <summary>
        /// Loads the zone sound bank and the level's art; the torch and elevator textures come from
        /// the FrankensteinsCastle folder.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");

            back1 = content.Load<Texture2D>("Maps/Literature/LivingQuarters/background");
            back2 = content.Load<Texture2D>("Maps/Literature/LivingQuarters/background2");
            back3 = content.Load<Texture2D>("Maps/Literature/LivingQuarters/background3");
            sky = content.Load<Texture2D>("Maps/Literature/LivingQuarters/sky");
            foreground = content.Load<Texture2D>("Maps/Literature/LivingQuarters/foreground");
            foreground2 = content.Load<Texture2D>("Maps/Literature/LivingQuarters/foreground2");
            foreground3 = content.Load<Texture2D>("Maps/Literature/LivingQuarters/foreground3");
            torch = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");
            elevatorTexture = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/elevator");

            // Starting offset matches the resting value that UpdateMapAnimations returns to
            // outside all camera zones.
            cameraOffset.Y = -130;
        }

        /// <summary>
        /// Turning spawnEnemies back on each time the player enters lets Update refill ground
        /// enemies and add a fresh set of cannons.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            spawnEnemies = true;
        }

        /// <summary>
        /// Loads the enemy content these two loaders provide, on top of whatever the base loads.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.MovingCannonEnemy(content);
        }

        /// <summary>
        /// Makes one spawn attempt per call. It uses pos, monsterX and platformNum as they stand
        /// after the base call.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            CastleCreep temp = new CastleCreep(pos, "Castle Creep", game, ref player, this, Enemy.EnemyLevel.basic);

            // Places the creep's feet 10 px above the chosen platform's top; with a platform at y
            // = 500 and a 120 px tall creep, monsterY = 500 - 120 - 10 = 370.
            monsterY = platforms[platformNum].Rec.Y - temp.Rec.Height - 10;

            temp.Position = new Vector2(monsterX, monsterY);
            temp.SpawnWithPoof = false;
            temp.FacingRight = false;

            // If the spawn rectangle overlaps the player, the creep is dropped; Update calls again
            // next frame while the count stays below enemyAmount, so the spawn is only delayed.
            Rectangle rec = new Rectangle(temp.RecX, monsterY, temp.Rec.Width, temp.Rec.Height);
            if (!rec.Intersects(player.Rec))
            {
                temp.UpdateRectangles();
                AddEnemyToEnemyList(temp);
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        /// <summary>
        /// Runs on every Update, so the level's track is requested each frame.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        /// <summary>
        /// Overrides without calling base, so any ambience from the base class doesn't run on this
        /// map.
        /// </summary>
        public override void PlayAmbience()
        {
        }

        /// <summary>
        /// Order matters: the elevator switch, then ground spawning, then the one-time cannon
        /// spawn, then the cleared check, which relies on spawnEnemies already being false.
        /// </summary>
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // Once active, the switch is locked with canUse = false and is never checked again
            // during this visit.
            if(elevatorButton.Active)
            {
                elevatorButton.canUse = false;
                // The Count check keeps the two stops from being appended again on every frame the
                // switch stays active; the stops are 471 px apart vertically, from y = 204 up to
                // -267.
                if(path.Count == 0)
                {
                    path.Add(new Vector2(3979, -267));
                    path.Add(new Vector2(3979, 204));
                }
            }
            else
                CheckSwitch(elevatorButton);

            // Adds at most one creep per frame, so the map fills up over several frames instead of
            // all at once.
            if(enemiesInMap.Count < enemyAmount && spawnEnemies)
            {
                RespawnGroundEnemies();
            }

            // Runs only once per entry: clearing spawnEnemies both stops ground spawning and stops
            // this block from adding more cannons. With 12 creeps this brings the count to 16.
            if (enemiesInMap.Count >= enemyAmount && spawnEnemies)
            {
                spawnEnemies = false;
                // The first three cannons are raised 30 px and share a tilt of -23.61; the fourth
                // uses no raise and a tilt of 0.
                EnemiesInMap.Add(new CeilingCannon(new Vector2(2406, mapRec.Y + 904 - 30), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.random, -23.61f));
                EnemiesInMap.Add(new CeilingCannon(new Vector2(2862, mapRec.Y + 698 - 30), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.random, -23.61f));
                EnemiesInMap.Add(new CeilingCannon(new Vector2(3326, mapRec.Y + 500 - 30), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.random, -23.61f));
                EnemiesInMap.Add(new CeilingCannon(new Vector2(4636, mapRec.Y + 279), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.random, 0f));
                
            }

            // Needs all enemies gone after spawning finished; the flag check means it is written
            // only once, and later visits that clear the map again leave it true.
            if (enemiesInMap.Count == 0 && !spawnEnemies && !game.ChapterThree.ChapterBooleans["livingQuartersCleared"])
            {
                game.ChapterThree.ChapterBooleans["livingQuartersCleared"] = true;
            }
        }

        /// <summary>
        /// Eases cameraOffset.Y by 2 px per frame toward a target chosen by zone: 100 in rec6, 25
        /// in the other five zones, and down to -130 elsewhere.
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            zoomLevel = 0.8f;

            /* Random bottom levels of map */
            if (player.VitalRec.Intersects(cameraLowerRec6))
            {
                if (cameraOffset.Y < 100)
                    cameraOffset.Y += 2;
            }
            else if (player.VitalRec.Intersects(cameraLowerRec) || player.VitalRec.Intersects(cameraLowerRec2) || player.VitalRec.Intersects(cameraLowerRec3) || player.VitalRec.Intersects(cameraLowerRec4) || player.VitalRec.Intersects(cameraLowerRec5))
            {
                // Moves toward 25 from either side and clamps so it settles exactly; from -130 it
                // takes 78 frames, since the 78th step goes from 24 to 26 and is clamped back to
                // 25.
                if (cameraOffset.Y < 25)
                {
                    cameraOffset.Y += 2;

                    if (cameraOffset.Y > 25)
                        cameraOffset.Y = 25;
                }
                else if (cameraOffset.Y > 25)
                {
                    cameraOffset.Y -= 2;

                    if (cameraOffset.Y < 25)
                        cameraOffset.Y = 25;
                }
            }
            else if (cameraOffset.Y > -130)
                cameraOffset.Y -= 2;
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // Placed at y = mapRec.Y + 3385 = 565, near the bottom of the map.
            toFrankensteinsCastle = new Portal(4735, mapRec.Y + 3385, "Living Quarters", Portal.DoorType.Door);
            // Set after construction, overriding the y of the portal rectangle built from the
            // constructor's position.
            toFrankensteinsCastle.PortalRecY = 345;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Reads FrankensteinsCastle's static portal at call time, so that map's SetPortals has
            // to have run already or the link is made to whatever the field holds then.
            portals.Add(toFrankensteinsCastle, FrankensteinsCastle.toLivingQuarters);
        }

        /// <summary>
        /// Draws on top of the base world pass: static torches, then two tilted torches, then the
        /// elevator art.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The loop variable shadows the texture field, so the texture has to be written as
            // this.torch.
            foreach (var torch in torchPositions)
                s.Draw(this.torch, torch, Color.White);

            // Adding half the sprite size to the position and using the centre as origin rotates
            // the sprite in place around its own centre, so the unrotated top-left stays at (2536,
            // mapRec.Y + 1245).
            s.Draw(torch, new Vector2(2536 + torch.Width / 2, mapRec.Y + 1245 + torch.Height / 2), null, Color.White, -.4049164f, new Vector2(torch.Width / 2, torch.Height / 2), 1, SpriteEffects.None, 0f);
            s.Draw(torch, new Vector2(3863 + torch.Width / 2, mapRec.Y + 675 + torch.Height / 2), null, Color.White, -.4049164f, new Vector2(torch.Width / 2, torch.Height / 2), 1, SpriteEffects.None, 0f);

            // Follows the moving platform's rectangle each frame; the -15 and -10 offsets let the
            // 280x50 collision box sit inside the larger art.
            s.Draw(elevatorTexture, new Vector2(elevator.RecX - 15, elevator.RecY - 10), Color.White);
        }

        /// <summary>
        /// Runs the base pass first, then opens its own batch with the camera transform, so these
        /// layers draw over the world.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // Foreground objects go first, so the three foreground strips below cover them where
            // they overlap.
            DrawForegroundObjects(s);
            // The art is split into 4096 px wide strips at x = 0, 4096 and 8192, which together
            // span 12288 px and cover the 9492 px map width.
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(foreground2, new Vector2(4096, mapRec.Y), Color.White);
            s.Draw(foreground3, new Vector2(8192, mapRec.Y), Color.White);
            // Drawn last, so the rectangle from x = 8100 to 12100 and y = -400 to 2600 covers
            // everything drawn before it in that area.
            s.Draw(Game1.whiteFilter, new Rectangle(8100, -400, 4000, 3000), Game1.backgroundBlack);

            s.End();
        }

        /// <summary>
        /// Does not call base; it draws the sky stretched over mapRec, then the three background
        /// strips with the same 4096 px spacing as the foreground, using camera.GetTransform(1,
        /// this, game) instead of camera.Transform.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));

            s.Draw(sky, mapRec, Color.White);
            s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(back2, new Vector2(4096, mapRec.Y), Color.White);
            s.Draw(back3, new Vector2(8192, mapRec.Y), Color.White);

            s.End();
        }
    }
}
