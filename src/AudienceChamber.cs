/*
 * Runs one pyramid room: the constructor sets the map's size, props, a switch-operated wall, an
 * exploding flower in front of a second wall, a shield chest and three exits, and LoadContent
 * restores the sliding wall from a chapter flag. Each Update spawns enemies until the cap is
 * reached, reacts once to the chest, the switch and the flower, and records each result in
 * ChapterTwo.ChapterBooleans so it persists across visits. The wallPosY field is shared: Update
 * shrinks it while the wall opens, and DrawBackgroundAndParallax uses it to crop the wall texture.
 * Collision platforms for both walls are removed only after their flags are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CynoNix
{
    class AudienceChamber :MapClass
    {
        #region Fields

        Texture2D foreground;
        Texture2D wallTexture;
        Texture2D rocks;
        Texture2D backgroundTex;

        /// <summary>
        /// True only while the wall is sliding open. LeaveMap reads it so that leaving mid-slide
        /// still counts as opened.
        /// </summary>
        bool opening;
        /// <summary>
        /// Solid platform blocking the passage behind the switch. It stays in platforms until the
        /// wall has fully opened.
        /// </summary>
        Platform wall;
        /// <summary>
        /// Visible height of the wall texture in pixels. It starts at the texture height, drops by
        /// 5 per update while opening, and ends at or below 0. For example, a 700-pixel texture
        /// would take 140 updates.
        /// </summary>
        int wallPosY;

        /// <summary>
        /// Static so neighbouring rooms can read them through the properties below; each new
        /// AudienceChamber replaces them in SetPortals.
        /// </summary>
        static Portal toPharaohsKeep;
        static Portal toOuterChamber;
        static Portal toCentralHallI;

        DoorLock lock1;

        WallSwitch switch1;

        ExplodingFlower flower;
        Platform upperWall;

        TreasureChest chest;

        /// <summary>
        /// Emitter placed at the flower, used to play the wall's blast sound.
        /// </summary>
        SoundEmitter breakableWall;
        #endregion

        #region Properties

        public static Portal ToCentralHallI
        {
            get { return toCentralHallI; }
        }

        public static Portal ToOuterChamber
        {
            get { return toOuterChamber; }
        }

        public static Portal ToPharaohsKeep
        {
            get { return toPharaohsKeep; }
        }
        #endregion

        public AudienceChamber(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 1800;
            mapWidth = 3000;

            mapName = "Audience Chamber";

            // Y = 1080 - 1800 = -720, so the map reaches 720 pixels above the top of a 1080-high
            // view. Objects below are placed at mapRec.Y plus an offset from the map's top edge.
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, mapHeight);

            // Overall cap checked in Update. The spawn methods keep Anubis Warriors at 5 or fewer
            // (7 - 2) and bats at 2 or fewer.
            enemyAmount = 7;

            yScroll = true;

            // AddPlatforms must run before SetPortals, which reads platforms[0], and before the
            // wall is added below, so the wall never becomes platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Both keys must exist before any spawn, since the respawn methods read and increment
            // them by name.
            enemyNamesAndNumberInMap.Add("Anubis Warrior", 0);
            enemyNamesAndNumberInMap.Add("Pharaoh Bat", 0);

            #region Barrels
            // Keys "1" to "12" must stay unique; adding a duplicate key to the dictionary throws.
            Barrel pyramidBarrel0 = new Barrel(game, 1486, mapRec.Y + 1225+155, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 },1.08f, true, Barrel.BarrelType.pyramidUrn, false);
            interactiveObjects.Add("1", pyramidBarrel0);

            Barrel pyramidBarrel1 = new Barrel(game, 1374, mapRec.Y + 1222 + 155, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 0.76f, true, Barrel.BarrelType.pyramidPitcher, false);
            interactiveObjects.Add("2", pyramidBarrel1);

            Barrel pyramidBarrel2 = new Barrel(game, 1094, mapRec.Y + 678 + 155, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 0.26f, true, Barrel.BarrelType.pyramidBirdJar, false);
            interactiveObjects.Add("3", pyramidBarrel2);

            Barrel pyramidBarrel3 = new Barrel(game, 228, mapRec.Y + 638 + 155, Game1.interactiveObjects["Barrel"], true, 3, new int[] { 3, 1 }, 0.56f, false, Barrel.BarrelType.pyramidBirdJar, false);
            interactiveObjects.Add("4", pyramidBarrel3);

            Barrel pyramidBarrel4 = new Barrel(game, 348, mapRec.Y + 638 + 155, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 0.46f, false, Barrel.BarrelType.pyramidPitcher, false);
            interactiveObjects.Add("5", pyramidBarrel4);

            Barrel pyramidBarrel5 = new Barrel(game, 561, mapRec.Y + 678 + 155, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.13f, true, Barrel.BarrelType.pyramidPitcher, false);
            interactiveObjects.Add("6", pyramidBarrel5);

            Barrel pyramidBarrel6 = new Barrel(game, 2551, mapRec.Y + 1197+155, Game1.interactiveObjects["Barrel"], true, 3, new int[] { 3, 1 }, 0.6f, false, Barrel.BarrelType.pyramidUrn, false);
            // This is the only jar turned to face left.
            pyramidBarrel6.facingRight = false;
            interactiveObjects.Add("7", pyramidBarrel6);

            Barrel pyramidBarrel7 = new Barrel(game, 2376, mapRec.Y + 1187+155, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 0.13f, false, Barrel.BarrelType.pyramidUrn, false);
            interactiveObjects.Add("8", pyramidBarrel7);

            #endregion
            switch1 = new WallSwitch(Game1.switchTexture, new Rectangle(2350, mapRec.Y + 976, 333, 335), false);
            switches.Add("1", switch1);

            // The rectangle uses an absolute Y rather than a mapRec.Y offset. With mapRec.Y at
            // -720, Y 170 lies 890 pixels below the map's top.
            wall = new Platform(Game1.whiteFilter, new Rectangle(2215, 170, 100, 700), false, false, false, Platform.PlatformType.Room, false);
            platforms.Add(wall);

            flower = new ExplodingFlower(game, 2012, mapRec.Y + 650, false, 300);
            interactiveObjects.Add("9", flower);

            // The wall the flower's blast clears. Y -174 is 546 pixels below the map's top.
            upperWall = new Platform(Game1.whiteFilter, new Rectangle(2204, -174, 50, 250), false,false,false, Platform.PlatformType.Room, false);
            platforms.Add(upperWall);

            chest = new TreasureChest(2400, mapRec.Y + 623 + 180, player, 0, new SandstoneShield(), this, false);
            treasureChests.Add("1", chest);

            interactiveObjects.Add("10",new PyramidTorch(402,mapRec.Y+934,PyramidTorch.FireColor.orange,true,1));
            interactiveObjects.Add("11",new PyramidTorch(732, mapRec.Y + 329, PyramidTorch.FireColor.orange, true, 1));
            interactiveObjects.Add("12",new PyramidTorch(1575, mapRec.Y + 330, PyramidTorch.FireColor.orange, true, 1));

            currentBackgroundMusic = Sound.MusicNames.pyramid;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("pyramid.bnk");

            backgroundTex = content.Load<Texture2D>("Maps\\History\\Pyramid\\Audience Chamber\\background");
            foreground = content.Load<Texture2D>("Maps\\History\\Pyramid\\Audience Chamber\\foreground");
            rocks = content.Load<Texture2D>("Maps\\History\\Pyramid\\Audience Chamber\\rocks");
            wallTexture = content.Load<Texture2D>("Maps\\History\\Pyramid\\Audience Chamber\\wall");

            LoadNPC("Chained Pharaoh Guard", null, "student_male", false);
            LoadNPC("Pharaoh Guard", null, "student_male", false);

            // Runs on every load. A wall opened on an earlier visit is drawn with zero height, and
            // otherwise it is drawn at full height.
            if (game.ChapterTwo.ChapterBooleans["audienceChamberWallOpened"])
            {
                wallPosY = 0;
            }
            else
            {
                wallPosY = wallTexture.Height;
            }

            Sound.LoadSoundEvents(new string[] { "object_breakable_stone_large_destroy" }, 1);

            // Emitters from an earlier load are cleared before the breakable wall's emitter is set
            // at the flower's position.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref breakableWall,2012,mapRec.Y+650,false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Chained Pharaoh Guard",null,"student_male", false);
            UnloadNPC("Pharaoh Guard", null, "student_male", false);

            // Releases the stone-break sound event that LoadContent loads.
            Sound.UnloadSoundEvents(new string[] { "object_breakable_stone_large_destroy" }, 1);
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.AnubisWarriorEnemy(content);
            EnemyContentLoader.PharaohBatEnemy(content);

            EnemyContentLoader.SharedAnubisSounds(MapClass.content);
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            // Caps warriors at enemyAmount - 2, which is 5.
            if (enemyNamesAndNumberInMap["Anubis Warrior"] < enemyAmount-2)
            {
                // Keeps warriors left of x 1900. A base-chosen monsterX of 2500 is re-rolled to
                // 0–1899, because Next's upper bound is exclusive.
                if (monsterX > 1900)
                {
                    monsterX = Game1.randomNumberGen.Next(0, 1900);
                }

                AnubisWarrior walker = new AnubisWarrior(pos, "Anubis Warrior", game, ref player, this,Enemy.EnemyLevel.seventeen);
                // Puts the warrior 10 pixels above the chosen platform's top. For example, a
                // platform at Y 300 with a 100-pixel-tall warrior gives Y 190.
                monsterY = platforms[platformNum].Rec.Y - walker.Rec.Height - 10;
                walker.Position = new Vector2(monsterX, monsterY);
                walker.SpawnWithPoof = false;

                // Next(0, 2) yields 0 or 1, so each facing is equally likely.
                int facing = Game1.randomNumberGen.Next(0, 2);
                if (facing == 0)
                {
                    walker.FacingRight = true;
                }
                else
                {
                    walker.FacingRight = false;
                }

                Rectangle calculateRec = new Rectangle(walker.RecX, monsterY, walker.Rec.Width, walker.Rec.Height);

                // A warrior that would overlap the player is dropped and not counted. Because the
                // count stays below the cap, a later update tries again.
                if (!calculateRec.Intersects(player.Rec))
                {
                    walker.UpdateRectangles();
                    enemyNamesAndNumberInMap["Anubis Warrior"]++;
                    AddEnemyToEnemyList(walker);
                }                
            }
        }

        public override void RespawnFlyingEnemies(Rectangle mapRec)
        {
            base.RespawnFlyingEnemies(mapRec);

            // At most two bats are kept in the room, under the same overlap rule as the warriors.
            if (enemyNamesAndNumberInMap["Pharaoh Bat"] < 2)
            {
                PharaohBat bat = new PharaohBat(pos, "Pharaoh Bat", game, ref player, this, mapRec, false, Enemy.EnemyLevel.basic);
                bat.SpawnWithPoof = true;
                bat.TimeBeforeSpawn = 60;
                Rectangle calculateRec = new Rectangle(bat.RecX, monsterY, bat.Rec.Width, bat.Rec.Height);

                if (!calculateRec.Intersects(player.Rec))
                {
                    enemyNamesAndNumberInMap["Pharaoh Bat"]++;
                    AddEnemyToEnemyList(bat);
                }                
            }
        }

        public override void ResetMapAssetsOnEnter()
        {

            base.ResetMapAssetsOnEnter();

            // Spawning is turned back on at every entry because Update switches it off once the
            // room is full. Enemies killed after that are not replaced until the player re-enters.
            spawnEnemies = true;
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_pyramid_general");
        }

        public override void LeaveMap()
        {
            base.LeaveMap();

            // If the player leaves while the wall is still sliding, the flag is set now, so the
            // next LoadContent sets wallPosY to 0 and Update removes the wall.
            if (opening && !game.ChapterTwo.ChapterBooleans["audienceChamberWallOpened"])
            {
                game.ChapterTwo.ChapterBooleans["audienceChamberWallOpened"] = true;
            }
        }

        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            #region Enemy Stuff

            // Bats are tried before warriors on each update that passes this check.
            if (enemyAmount > enemiesInMap.Count && spawnEnemies)
            {
                RespawnFlyingEnemies(new Rectangle(200, mapRec.Y + 300, 1800, MapHeight - 700));
                RespawnGroundEnemies();
            }

            if (enemiesInMap.Count == enemyAmount)
            {
                spawnEnemies = false;
            }

            #endregion

            #region Chest Stuff

            // The flag makes the found-item notice appear once, even though chest.Opened stays
            // true afterwards.
            if (chest.Opened && !game.ChapterTwo.ChapterBooleans["openedAudienceChamberChest"])
            {
                Chapter.effectsManager.AddFoundItem("Sandstone Shield",Game1.equipmentTextures["Sandstone Shield"],"", 180);

                game.ChapterTwo.ChapterBooleans["openedAudienceChamberChest"] = true;
            }

            #endregion

            #region Switch Stuff

            // Starts the slide only once: the switch must be active, the wall not yet opened and
            // no slide already running.
            if (switch1.Active && !game.ChapterTwo.ChapterBooleans["audienceChamberWallOpened"] && !opening)
            {
                opening = true;
                Sound.PlaySoundEventForPlayer("object_sliding_floor");
            }

            if (opening && wallPosY > 0)
            {
                // Example: 12 becomes 7, then 2, then -3. At -3 the flag is set, and drawing stops
                // because wallPosY is no longer above 0.
                wallPosY -= 5;

                if (wallPosY <= 0)
                {
                    opening = false;
                    game.ChapterTwo.ChapterBooleans["audienceChamberWallOpened"] = true;
                }

                Game1.camera.ShakeCamera(1, 2, false);
            }

            // The wall stays solid for the whole animation. It is removed in the same update that
            // sets the flag, and the Contains check keeps Remove from running on later updates.
            if (game.ChapterTwo.ChapterBooleans["audienceChamberWallOpened"] && platforms.Contains(wall))
            {
                platforms.Remove(wall);
            }

            if (!game.ChapterTwo.ChapterBooleans["audienceChamberWallBlown"])
            {
                // The blast is handled once, because the flag blocks repeats. The upper wall's
                // platform is removed by the else branch on the next update and on every later
                // visit.
                if (flower.flowerState == ExplodingFlower.FlowerState.dead)
                {
                    Sound.PlaySoundEvent(breakableWall.soundObject, "object_breakable_stone_large_destroy");
                    game.ChapterTwo.ChapterBooleans["audienceChamberWallBlown"] = true;
                    game.Camera.ShakeCamera(10,25, false);
                }
            }
            else
            {
                if (platforms.Contains(upperWall))
                {
                    platforms.Remove(upperWall);
                }
            }

            // CheckSwitch is only called while the switch is inactive, so an active switch is
            // never checked again.
            if (!switch1.Active)
            {
                CheckSwitch(switch1);
            }

            #endregion
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // The lock is passed by ref to the Pharaoh's Keep portal only; the other two exits are
            // unlocked.
            lock1 = new DoorLock("Pyramid Key");
            doorLocks.Add("1", lock1);

            toPharaohsKeep = new Portal(1120, 122, "Audience Chamber", ref lock1, Portal.DoorType.none);
            // Both side exits sit on platforms[0], which AddPlatforms must have filled.
            toOuterChamber = new Portal(155, platforms[0], "Audience Chamber", Portal.DoorType.none);
            toCentralHallI = new Portal(2740, platforms[0], "Audience Chamber", Portal.DoorType.none);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Pairs each exit with the matching static portal of the neighbouring room. Those
            // rooms must already have set their portals, or the lookups return null.
            portals.Add(toOuterChamber, OuterChamber.ToAudienceChamber);
            portals.Add(toPharaohsKeep, PharaohsKeep.ToAudienceChamber);
            portals.Add(toCentralHallI, CentralHallI.ToAudienceChamber);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // Objects marked Foreground are drawn before the foreground texture, so the texture
            // covers them.
            foreach (KeyValuePair<string, InteractiveObject> x in interactiveObjects)
            {
                if (x.Value.Foreground)
                {
                    x.Value.Draw(s);
                }
            }

            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);

            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // The background is stretched over the full map rectangle.
            s.Draw(backgroundTex, mapRec, Color.White);

            if (wallPosY > 0)
            {
                // The top edge stays at mapRec.Y + 912 while the bottom wallPosY rows of the
                // texture are drawn, so the wall appears to retract upward. For example, with a
                // 700-pixel texture and wallPosY 200, rows 500–699 fill the 200 pixels below that
                // edge.
                s.Draw(wallTexture, new Rectangle(2201, mapRec.Y + 912, wallTexture.Width, wallPosY),
                    new Rectangle(0, wallTexture.Height - wallPosY, wallTexture.Width, wallPosY), Color.White);
            }

            if (game.ChapterTwo.ChapterBooleans["audienceChamberWallBlown"])
            {
                // The rubble appears once the flower has blown the upper wall, and stays on every
                // later visit.
                s.Draw(rocks, new Vector2(1807, mapRec.Y + 748), Color.White);
            }
            s.End();
        }
    }
}
