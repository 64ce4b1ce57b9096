/*
 * Runs a tall computer-lab map with a wall switch that, until it is active, leaves nine blinking
 * platforms out of the solid `platforms` list. While the `turnedI73On` chapter flag is set, the
 * map swaps them for one wide platform. The constructor builds the switch, the platforms, barrels,
 * a skill pickup, a chest and two enemy counters. `Update` watches the switch, adds the platforms
 * once and caps respawns. It also enforces the flag's platform swap every frame. The same flags
 * choose the art in `LoadContent`, the ambience track, the enemy caps and spawn delays, and
 * whether `Draw` paints the platform art. A locked door portal leads to the treasure room.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using static CynoNix.Weapon;

namespace CynoNix
{
    class ComputerScience103 : MapClass
    {
        public static Portal toComputerScience102, toProbabilitySimulationLab, toCOmpSciTreasureRoom;
        Platform fullPlat;

        public List<BlinkingPlatform> blinkingPlats;
        Dictionary<string, Texture2D> platformTextures;
        Texture2D foreground;
        Texture2D treasureDoor;

        //DOORLOCKS

        DoorLock doorLock;

        //Platforms
        BlinkingPlatform platone, plattwo, platthree, platfour, platfive, platsix, platseven, plateight, platnine;

        WallSwitch switch1;

        public ComputerScience103(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            // If `mapHeight` holds the 2000 just set, `mapRec.Y` is 0 - 2000 + 720 + 360 = -920.
            // Every `mapRec.Y + n` position below is relative to that, so the switch sits at y =
            // 80.
            MapHeight = 2000; MapWidth = 4096; mapName = "Computer Science 103"; mapRec = new Rectangle(0, 0 - mapHeight + 720 + 360, MapWidth, MapHeight);
            enemyAmount = 12; zoomLevel = .9f;
            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();

            // `SetPortals` reads `platforms[0]` and `platforms[3]`, so it must run after
            // `AddPlatforms`.
            SetPortals();
            #region Create Switch
            switch1 = new WallSwitch(Game1.switchTexture, new Rectangle(2058, mapRec.Y + 1000, 335, 335), false);
            switches.Add("1", switch1);
            #endregion
            #region Create Platforms
            // These platforms are built but not put into `platforms`, so nothing can stand on them
            // until `Update` adds them after the switch turns on. Their y is -920 + 730 = -190.
            platone = new BlinkingPlatform(Game1.platformTextures.ElementAt(0).Value, new Rectangle(810, mapRec.Y + 730, 400, 50), true, false, false, 1, 30, Platform.PlatformType.Science);
            plattwo = new BlinkingPlatform(Game1.platformTextures.ElementAt(0).Value, new Rectangle(1260, mapRec.Y + 730, 160, 50), true, false, false, 1, 30, Platform.PlatformType.Science);
            platthree = new BlinkingPlatform(Game1.platformTextures.ElementAt(0).Value, new Rectangle(1480, mapRec.Y + 730, 160, 50), true, false, false, 1, 30, Platform.PlatformType.Science);
            platfour = new BlinkingPlatform(Game1.platformTextures.ElementAt(0).Value, new Rectangle(1680, mapRec.Y + 730, 290, 50), true, false, false, 1, 30, Platform.PlatformType.Science);
            platfive = new BlinkingPlatform(Game1.platformTextures.ElementAt(0).Value, new Rectangle(2020, mapRec.Y + 730, 350,50), true, false, false, 1, 30, Platform.PlatformType.Science);
            platsix = new BlinkingPlatform(Game1.platformTextures.ElementAt(0).Value, new Rectangle(2437, mapRec.Y + 730, 150, 50), true, false, false, 1, 30, Platform.PlatformType.Science);
            platseven = new BlinkingPlatform(Game1.platformTextures.ElementAt(0).Value, new Rectangle(2645, mapRec.Y + 730, 180, 50), true, false, false, 1, 30, Platform.PlatformType.Science);
            plateight = new BlinkingPlatform(Game1.platformTextures.ElementAt(0).Value, new Rectangle(2860, mapRec.Y + 730, 180, 50), true, false, false, 1, 30, Platform.PlatformType.Science);
            platnine = new BlinkingPlatform(Game1.platformTextures.ElementAt(0).Value, new Rectangle(3085, mapRec.Y + 730, 300, 50), true, false, false, 1, 30, Platform.PlatformType.Science);

            // The order is load-bearing: `Draw` picks texture "plat" + (index + 1), so the Nth
            // entry must match the Nth platform image.
            blinkingPlats = new List<BlinkingPlatform>();
            blinkingPlats.Add(platone);
            blinkingPlats.Add(plattwo);
            blinkingPlats.Add(platthree);
            blinkingPlats.Add(platfour);
            blinkingPlats.Add(platfive);
            blinkingPlats.Add(platsix);
            blinkingPlats.Add(platseven);
            blinkingPlats.Add(plateight);
            blinkingPlats.Add(platnine);

            // This absolute y of -190 lines up with the blinking row only while `mapRec.Y` is
            // -920. Its span of 810 to 3360 stands in for the whole row once the flag removes the
            // blinking ones.
            fullPlat = new Platform(Game1.whiteFilter, new Rectangle(810, -190, 2550, 50), true, false, false, Platform.PlatformType.Science, false);
            #endregion

            // These counts start at zero and act as the per-type caps that `RespawnGroundEnemies`
            // checks and increments.
            enemyNamesAndNumberInMap.Add("Mike Chip", 0); enemyNamesAndNumberInMap.Add("Death Drive", 0);

            collectibles.Add("1", new CollectibleSkill(2352, mapRec.Y + 1124, "Double Jump", game, true));

            currentBackgroundMusic = Sound.MusicNames.none;
            #region Update Interactive Objects dictionary
            interactiveObjects.Add("1", new Barrel(game, 608, mapRec.Y + 1144, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("2", new Barrel(game, 1046, mapRec.Y + 1188, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("3", new Barrel(game, 1767, mapRec.Y + 1065, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("4", new Barrel(game, 1577, mapRec.Y + 1188, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("5", new Barrel(game, 2802, mapRec.Y + 987, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("6", new Barrel(game, 2677, mapRec.Y + 1144, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("7", new Barrel(game, 3079, mapRec.Y + 1246, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("8", new Barrel(game, 3243, mapRec.Y + 1167, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("9", new Barrel(game, 64, mapRec.Y + 1301, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("10", new Barrel(game, 253, mapRec.Y +1380, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, true, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("11", new Barrel(game, 2851, mapRec.Y + 1325, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, true, Barrel.BarrelType.microchip, true));
            interactiveObjects.Add("12", new Barrel(game, 907, mapRec.Y + 1246, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, true, Barrel.BarrelType.microchip, true));
            #endregion
            #region Create Chests
            treasureChests.Add("1", new TreasureChest(4, mapRec.Y + 819 + 190, player, 26.43f, new BikersGloves(), this, false) { facingRight = false });
            #endregion
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The activated art is chosen only when the map was turned on and not shut down since.
            // Because the check runs only in `LoadContent`, a flag change shows up only the next
            // time content loads.
            if (game.ChapterThree.ChapterBooleans["turnedI73On"] && !game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                background.Add(content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience105\\backgroundActivated"));
                foreground = (content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience105\\foregroundActivated"));
            }
            else
            {
                background.Add(content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience105\\background"));
                foreground = (content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience105\\foreground"));
            }
            // `Draw` looks these textures up by the keys "plat1" to "plat9".
            platformTextures = ContentLoader.LoadContent(content, "Maps\\Science\\CH3\\ComputerScience105\\platforms");
            treasureDoor = content.Load<Texture2D>("TreasureDoor");
            Sound.LoadZoneBank("science.bnk");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.MikeChipEnemy(content); EnemyContentLoader.DeathDriveEnemy(content);
        }

        public override void RespawnGroundEnemies()
        {
            // The code below places each enemy from `pos`, `monsterX` and
            // `platforms[platformNum]`, so those must already hold a spawn choice when this runs.
            // At most one enemy of each type is added per call.
            base.RespawnGroundEnemies();
            if (enemyNamesAndNumberInMap["Mike Chip"] < 1)
            {
                MikeChip mikeChip = new MikeChip(pos, "Mike Chip", game, ref player, this, Enemy.EnemyLevel.basic);
                // This puts the enemy one pixel above the chosen platform's top; a platform at y
                // 500 with a 100-high enemy gives y 399.
                monsterY = platforms[platformNum].Rec.Y - mikeChip.Rec.Height - 1;
                mikeChip.Position = new Vector2(monsterX, monsterY);

                mikeChip.TimeBeforeSpawn = 120;
                Rectangle newRec = new Rectangle(mikeChip.RecX, monsterY, mikeChip.Rec.Width, mikeChip.Rec.Height);
                // A spawn that would overlap the player is dropped without counting, so a later
                // `Update` retries.
                if (!newRec.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(mikeChip);
                    enemyNamesAndNumberInMap["Mike Chip"]++;
                }
            }

            // `&&` binds tighter than `||`, so the cap is one Death Drive normally and two while
            // `turnedI73On` is set.
            if (enemyNamesAndNumberInMap["Death Drive"] < 1 || game.ChapterThree.ChapterBooleans["turnedI73On"] && enemyNamesAndNumberInMap["Death Drive"] < 2)
            {
                DeathDrive deathDrive = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.basic, 3, null);
                monsterY = platforms[platformNum].Rec.Y - deathDrive.Rec.Height - 1;
                deathDrive.Position = new Vector2(monsterX, monsterY);

                if (game.ChapterThree.ChapterBooleans["turnedI73On"])
                {
                    deathDrive.TimeBeforeSpawn = 300;
                }
                else
                {
                    deathDrive.TimeBeforeSpawn = 120;
                }
                Rectangle newRec = new Rectangle(deathDrive.RecX, monsterY, deathDrive.Rec.Width, deathDrive.Rec.Height);
                if (!newRec.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(deathDrive);
                    enemyNamesAndNumberInMap["Death Drive"]++;
                }
            }
        }

        public override void PlayAmbience()
        {
            // Each branch stops the other track first, so a flag change during the visit swaps the
            // ambience instead of layering both.
            if (game.ChapterThree.ChapterBooleans["shutI73Down"] || !game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                Sound.StopAmbience("ambience_comp_sci_on_001");
                Sound.PlayAmbience("ambience_comp_sci_off");
            }
            else
            {
                Sound.StopAmbience("ambience_comp_sci_off");
                Sound.PlayAmbience("ambience_comp_sci_on_001");
            }
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void Update()
        {
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();

            // Until the switch is active it keeps being checked. Afterwards it is locked from
            // reuse and the platforms are added.
            if (!switch1.Active)
            {
                CheckSwitch(switch1);
            }
            else
            {
                switch1.canUse = false;
                // The `Contains(platone)` guard stops this block, which runs every frame, from
                // adding all nine again. They are skipped while the flag is on because `fullPlat`
                // replaces them.
                if (!platforms.Contains(platone) && !game.ChapterThree.ChapterBooleans["turnedI73On"])
                {
                    platforms.Add(platone); platforms.Add(plattwo); platforms.Add(platthree); platforms.Add(platfour); platforms.Add(platfive); platforms.Add(platsix); platforms.Add(platseven); platforms.Add(plateight); platforms.Add(platnine);
                }
            }

            // Respawning stops once `enemiesInMap` reaches `enemyAmount`, which is 12 here.
            if (enemiesInMap.Count < enemyAmount)
            {
                RespawnGroundEnemies();
            }

            if (game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                // `Contains` keeps `fullPlat` from being added more than once over repeated
                // frames.
                if (!platforms.Contains(fullPlat)) { platforms.Add(fullPlat); }

                for (int i = 0; i < platforms.Count; i++)
                {
                    if (platforms[i] is BlinkingPlatform)
                    {
                        platforms.Remove(platforms[i]);
                        // Stepping back after `Remove` revisits the slot the next item shifted
                        // into. With blinking platforms at 4 and 5, removing 4 moves the other
                        // into 4, and without this it would be skipped.
                        i--;
                    }
                }
            }
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform); //Create 2nd sprite batch. This one will be effected by the camera
            s.End(); //End of drawing relating to PARALLAX BACKGROUND
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            // The foreground is stretched over the whole map rectangle after the foreground
            // objects, so it covers them.
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            for (int i = 0; i < blinkingPlats.Count; i++)
            {
                // This reads as `(Exists && switch1.Active) || flag`. With the flag on, all nine
                // images are drawn even though they are no longer solid and `fullPlat` carries the
                // player. The art is offset 35 px up and left, so `platone` at (810, -190) is
                // drawn at (775, -225).
                if (blinkingPlats[i].Exists && switch1.Active || game.ChapterThree.ChapterBooleans["turnedI73On"])
                {
                    s.Draw(platformTextures["plat" + (i + 1)], new Vector2(blinkingPlats[i].RecX - 35, blinkingPlats[i].RecY - 35), Color.White);
                }
            }

            DrawTreasurePortal(s, treasureDoor, toCOmpSciTreasureRoom);
        }

       

        public override void SetPortals()
        {
            base.SetPortals();
            // The lock is created and registered as "1" before the portal because the portal takes
            // it by `ref`; it names the "Silver Key".
            doorLock = new DoorLock("Silver Key"); doorLocks.Add("1", doorLock);
            toCOmpSciTreasureRoom = new Portal(2920, platforms[0], "Computer Science 103", ref doorLock, Portal.DoorType.Door);
            toComputerScience102 = new Portal(130, platforms[3], "Computer Science 103", Portal.DoorType.none);
            // The -40 offsets raise this portal's F-button prompt and name label.
            toProbabilitySimulationLab = new Portal(3695, platforms[3], "Computer Science 103", Portal.DoorType.none); toProbabilitySimulationLab.FButtonYOffset = -40; toProbabilitySimulationLab.PortalNameYOffset = -40;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each pair links to the matching static portal of the other map, which must already
            // exist. `CompSciTreasureRoom.toCompSci` maps back to this door.
            portals.Add(toCOmpSciTreasureRoom, CompSciTreasureRoom.toCompSci); portals.Add(toComputerScience102, ComputerScience102.toComputerScience103); portals.Add(toProbabilitySimulationLab, ProbabilitySimulationLab.toComputerScience104);
        }
    }
}
