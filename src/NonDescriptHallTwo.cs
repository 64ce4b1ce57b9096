/*
 * Sets up a 4096-wide hallway one screen tall, with torches, breakable furniture, roaming Castle
 * Creeps and a Death Drive, and three door exits. The constructor builds platforms, then portals,
 * then objects, torch sprite positions, enemy counters and music. LoadContent turns spawning on.
 * Update then calls RespawnGroundEnemies each frame until enemiesInMap holds enemyAmount enemies,
 * and after that turns spawning off. The treasure room exit is built with a DoorLock that needs
 * the "Silver Key". SetDestinationPortals pairs each exit with the static portal of Room2,
 * HallwayTreasureRoom or GauntletMapOne, so those rooms must have assigned their portals first.
 */
namespace CynoNix
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;

    internal class NonDescriptHallTwo : MapClass
    {
        /// <summary>
        /// Static so the rooms on the other side can pair their return portals with these.
        /// </summary>
        public static Portal toRoom2;
        public static Portal toHallwayTreasureRoom;
        public static Portal toGauntlet;

        private Texture2D treasureDoor;
        private Texture2D foreground;
        private Texture2D sky;
        private Texture2D torch;

        /// <summary>
        /// Positions of the flat torch sprites drawn in Draw. Each sits about 17 pixels right of a
        /// PyramidTorch: for example, 1175 + 1714 = 2889 against the torch at 2872.
        /// </summary>
        private List<Vector2> torchPositions;

        /// <summary>
        /// Shared with the treasure portal by reference and also registered in doorLocks under "1".
        /// </summary>
        private DoorLock doorLock;

        public NonDescriptHallTwo(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            this.mapHeight = 720;
            this.mapWidth = 4096;

            this.mapName = "Nondescript Hallway Two";
            this.displayName = "Nondescript Hallway";

            this.mapRec = new Rectangle(0, 0, this.mapWidth, 720);

            this.zoomLevel = 1f;
            this.enemyAmount = 4;

            this.yScroll = false;

            this.AddPlatforms();

            this.AddBounds();

            this.AddNPCs();

            this.SetPortals();

            this.interactiveObjects.Add("1", new PyramidTorch(182, this.mapRec.Y + 282, PyramidTorch.FireColor.orange, true, 0.7f));
            this.interactiveObjects.Add("2", new PyramidTorch(1360, this.mapRec.Y + 282, PyramidTorch.FireColor.orange, true, 0.7f));
            this.interactiveObjects.Add("3", new PyramidTorch(2872, this.mapRec.Y + 282, PyramidTorch.FireColor.orange, true, 0.7f));
            this.interactiveObjects.Add("4", new PyramidTorch(3532, this.mapRec.Y + 282, PyramidTorch.FireColor.orange, true, 0.7f));
            this.interactiveObjects.Add("5", new Barrel(this.game, 2936, this.mapRec.Y + 461, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("6", new Barrel(this.game, 72, this.mapRec.Y + 475, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("7", new Barrel(this.game, 177, this.mapRec.Y + 465, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("8", new Barrel(this.game, 2812, this.mapRec.Y + 461, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("9", new Barrel(this.game, 2875, this.mapRec.Y + 475, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("10", new Barrel(this.game, 1525, this.mapRec.Y + 491, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.table, true));
            this.interactiveObjects.Add("11", new Barrel(this.game, 1664, this.mapRec.Y + 365, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.chair, true) { facingRight = false });
            // The sums resolve to x values 199, 1376, 2889 and 3549, all at y 367.
            this.torchPositions = new List<Vector2>()
            {new Vector2(199, this.mapRec.Y + 367), new Vector2(1176 + 200, this.mapRec.Y + 367), new Vector2(1175 + 1714, this.mapRec.Y + 367), new Vector2(1175 + 2374, this.mapRec.Y + 367) };

            // These keys must match exactly the strings that RespawnGroundEnemies indexes with.
            // Both counters start at 0.
            this.enemyNamesAndNumberInMap.Add("Death Drive", 0);
            this.enemyNamesAndNumberInMap.Add("Castle Creep", 0);

            // Played every frame by PlayBackgroundMusic, which is called from Update.
            this.currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Sound.LoadZoneBank("frankenstein.bnk");
            // Load all map textures here
            this.treasureDoor = MapClass.content.Load<Texture2D>("TreasureDoor");
            this.background.Add(MapClass.content.Load<Texture2D>("Maps\\Literature\\Hallway2\\background"));
            this.foreground = MapClass.content.Load<Texture2D>("Maps\\Literature\\Hallway2\\foreground");
            this.sky = MapClass.content.Load<Texture2D>("Maps\\Literature\\Hallway\\sky");
            this.torch = MapClass.content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");

            // Turns spawning on at load. Update turns it off once the enemy count reaches
            // enemyAmount.
            this.spawnEnemies = true;
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.DeathDriveEnemy(content);
            EnemyContentLoader.MikeChipEnemy(content);
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            // Allows at most three Castle Creeps, counted by this counter, which only goes up
            // here.
            if (this.enemyNamesAndNumberInMap["Castle Creep"] < 3)
            {
                CastleCreep test = new CastleCreep(this.pos, "Castle Creep", this.game, ref this.player, this, Enemy.EnemyLevel.basic);
                // Uses monsterX and platformNum as they stand when this runs, and sets the enemy's
                // top 10 pixels above where it would rest on the platform. For example, a platform
                // at y 600 and an enemy 100 tall give a y of 490.
                this.monsterY = this.platforms[this.platformNum].Rec.Y - test.Rec.Height - 10;
                test.Position = new Vector2(this.monsterX, this.monsterY);
                Rectangle rec = new Rectangle(test.RecX, this.monsterY, test.Rec.Width, test.Rec.Height);
                // If the spawn box would overlap the player, the enemy is discarded and the
                // counter is left alone, so Update tries again on a later frame.
                if (!rec.Intersects(this.player.Rec))
                {
                    test.UpdateRectangles();
                    this.enemyNamesAndNumberInMap["Castle Creep"]++;
                    this.AddEnemyToEnemyList(test);
                }
            }

            if (this.enemyNamesAndNumberInMap["Death Drive"] < 1)
            {
                // Only one Death Drive at a time, at medium level, with a constructor argument of
                // 3. It is placed and checked against the player the same way as the creep.
                DeathDrive test = new DeathDrive(this.pos, "Death Drive", this.game, ref this.player, this, Enemy.EnemyLevel.medium, 3);
                this.monsterY = this.platforms[this.platformNum].Rec.Y - test.Rec.Height - 10;
                test.Position = new Vector2(this.monsterX, this.monsterY);
                Rectangle rec = new Rectangle(test.RecX, this.monsterY, test.Rec.Width, test.Rec.Height);
                if (!rec.Intersects(this.player.Rec))
                {
                    test.UpdateRectangles();
                    this.enemyNamesAndNumberInMap["Death Drive"]++;
                    this.AddEnemyToEnemyList(test);
                }
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayBackgroundMusic()
        {
            // Called every frame from Update, not just once on entry.
            Sound.PlayTrack(this.currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {

        }
        public override void Update()
        {
            base.Update();

            this.PlayBackgroundMusic();
            this.PlayAmbience();

            // Spawns only while both spawning is on and fewer than 4 enemies are present. One call
            // can add a creep and a Death Drive together.
            if (this.enemiesInMap.Count < this.enemyAmount && this.spawnEnemies)
            {
                this.RespawnGroundEnemies();
            }

            // Once 4 or more enemies are present, spawning stops. It stays off even if enemies
            // die, until LoadContent sets the flag again.
            if (this.spawnEnemies && this.enemiesInMap.Count >= this.enemyAmount)
            {
                this.spawnEnemies = false;
            }
        }
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // A new lock is made on every SetPortals call and added to doorLocks before the portal
            // that uses it is built.
            doorLock = new DoorLock("Silver Key");
            doorLocks.Add("1", doorLock);

            toRoom2 = new Portal(386, this.platforms[0], this.mapName, Portal.DoorType.Door);
            toGauntlet = new Portal(2497, this.platforms[0], this.mapName, Portal.DoorType.Door);
            // Passing the lock by reference ties this door to the "Silver Key" lock registered
            // above.
            toHallwayTreasureRoom = new Portal(3815, this.platforms[0], this.mapName, ref this.doorLock, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Each entry maps this room's exit to the return portal of the room behind it.
            this.portals.Add(toRoom2, Room2.toHallway);
            this.portals.Add(toHallwayTreasureRoom, HallwayTreasureRoom.toHallway);
            this.portals.Add(toGauntlet, GauntletMapOne.toHallway);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Torch sprites are drawn after base.Draw, so they appear over whatever the base
            // draws.
            foreach (Vector2 pos in this.torchPositions)
            s.Draw(this.torch, pos, Color.White);

            // Draws the treasure door texture at the locked portal.
            this.DrawTreasurePortal(s, this.treasureDoor, toHallwayTreasureRoom);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            this.DrawForegroundObjects(s);
            // The foreground is stretched over the whole mapRec after the foreground objects, so
            // it covers them.
            s.Draw(this.foreground, this.mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Does not call the base method. It draws only the sky, stretched over mapRec at the
            // camera's full factor of 1.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, this.game));
            s.Draw(this.sky, this.mapRec, Color.White);
            s.End();
        }
    }
}
