/*
 * Runs a timed rift challenge. On entry, ResetMapAssetsOnEnter clears the enemies, counters,
 * switch and started flag. Update then fills the arena to enemyAmount through RespawnGroundEnemies
 * and drops pooled meteors. Once the arena is full, it locks the exit and starts a 120-unit
 * countdown. If the time runs out, the player is forced back to the tower without completing. If
 * every enemy dies first, the wall switch becomes usable and summons one troll, and killing the
 * troll sets the completion flag and unlocks the exit. The drawing methods layer thirteen
 * scrolling water strips: ten behind the ship and three in front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class TheTowerTear : MapClass
    {
        public static Portal toTower;
        Texture2D sky;
        Texture2D ship;
        Texture2D shipForeground;
        Texture2D waterFog;
        Texture2D water1;
        Texture2D backgroundTexture;
        Texture2D farBack;
        Texture2D foreground;
        Texture2D door;
        Texture2D torch;
        List<WaterLayer> waterLayers;
        /// <summary>
        /// Both offsets shift the water layers, fog, ship and ship foreground together, so changing
        /// one value moves the whole ocean scene.
        /// </summary>
        int oceanPartOffset = 593;
        int yOffset = 850;
        /// <summary>
        /// Index into rip by enumeration position through ElementAt. It is advanced by ref in
        /// UpdateMapAnimations, with ripDelay as its frame delay.
        /// </summary>
        int ripFrame;
        Dictionary<string, Texture2D> rip;
        int ripDelay = 5;
        WallSwitch trollButton;
        bool summonedTroll;
        /// <summary>
        /// A pool of 40 meteors rebuilt in LoadContent. Update reuses only meteors flagged dead, so
        /// at most 40 can be in flight.
        /// </summary>
        List<Meteor> meteors;
        int meteorSpawnTimer;
        /// <summary>
        /// Remaining challenge time, lowered by one for every 60 Update calls counted in timer.
        /// </summary>
        double timeToComplete;
        int timer;
        SoundEmitter tear;
        
        public TheTowerTear(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 2493;
            mapWidth = 3884;
            mapName = "The Tower - Rift";
            // mapRec.Y = 1080 - 2493 = -1413, so the map rises above the screen origin, and with
            // height 1943 its bottom edge lies at y 530.
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, 1943);
            enemyAmount = 10;
            yScroll = true;
            zoomLevel = 0.8f;
            cameraOffset.Y = -75;
            hasTimer = true;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            waterLayers = new List<WaterLayer>();
            // Layer y = mapRec.Y + 510 + 40x + 850, so layer 0 sits at -53 and layer 12 at 427.
            // Indices 0–9 are drawn behind the ship and 10–12 in front of it, so the count must
            // stay at least 13.
            for (int x = 0; x < 13; x++)
            {
                waterLayers.Add(new WaterLayer(new Vector2(oceanPartOffset, mapRec.Y + 510 + 40 * x + yOffset), true));
            }

            // The y works out to mapRec.Y + 281, the same base the other objects use.
            trollButton = new WallSwitch(Game1.switchTexture, new Rectangle(1885, 1080 - mapHeight + 281, 333, 335), true);

            switches.Add("1", trollButton);

            // These keys must match the strings RespawnGroundEnemies reads and increments, or the
            // indexer there throws.
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);
            enemyNamesAndNumberInMap.Add("Frankenbat", 0);
            enemyNamesAndNumberInMap.Add("Field Troll", 0);
            enemyNamesAndNumberInMap.Add("Death Drive", 0);

            interactiveObjects.Add("1", new PyramidTorch(414, mapRec.Y + 324, PyramidTorch.FireColor.blue, true, 0.7f));
            interactiveObjects.Add("2", new PyramidTorch(3372, mapRec.Y + 324, PyramidTorch.FireColor.blue, true, 0.7f));
        }

        /// <summary>
        /// Each entry restarts the challenge. Freeing the enemy sound objects before Clear stops
        /// leftover sounds. The started flag goes back to false so Update refills the arena and
        /// starts a new countdown. The switch is made inactive and unusable, which also makes the
        /// door opaque again.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            trollButton.Active = false;
            trollButton.canUse = false;

            ResetEnemyNamesAndNumberInMap();
            foreach (Enemy e in enemiesInMap)
            {
                if (e.soundObject != null)
                {
                    e.soundObject.FreeObject();
                }

            }
            enemiesInMap.Clear();
            game.ChapterThree.ChapterBooleans["frankensteinRiftStarted"] = false;
            spawnEnemies = true;
            summonedTroll = false;

        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            backgroundTexture = content.Load<Texture2D>("Maps\\Literature\\TowerRift\\background");
            sky = content.Load<Texture2D>("Maps\\Literature\\TowerRift\\sky");
            ship = content.Load<Texture2D>("Maps\\Literature\\TowerRift\\boat");
            shipForeground = content.Load<Texture2D>("Maps\\Literature\\TowerRift\\boatFore");
            
            waterFog = content.Load<Texture2D>("Maps\\Literature\\Ocean\\fog");
            water1 = content.Load<Texture2D>("Maps\\Literature\\TowerRift\\wave");
            farBack = content.Load<Texture2D>("Maps\\Literature\\TowerRift\\farBack");
            foreground = content.Load<Texture2D>("Maps\\Literature\\TowerRift\\foreground");
            door = content.Load<Texture2D>("Maps\\Literature\\TowerRift\\door");
            torch = content.Load<Texture2D>("Maps\\Literature\\TowerRift\\torch");
            rip = ContentLoader.LoadContent(content, "Maps\\Music\\Bridge of Armanhand\\rip");

            // The emitter list is cleared so that tear becomes soundEmitters[0], which the next
            // lines address by index. The hum loop starts only while the rift is not yet
            // completed.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref tear, 1786, mapRec.Y + 1228, false);
            if (!game.ChapterThree.ChapterBooleans["frankensteinRiftCompleted"])
            {
                 soundEmitters[0].Update();
                 Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_tear_hum_loop");
            }

            // A fresh pool on every load, so meteors from a previous visit are not reused.
            meteors = new List<Meteor>();
            for (int x = 0; x < 40; x++)
            {
                meteors.Add(new Meteor(game));
            }

            FringeScience103.comet = ContentLoader.LoadContent(content, "Maps\\Science\\CH3\\FringeScience104\\comet");
        }

        /// <summary>
        /// Each call adds at most one enemy of each kind still under its cap: Death Drive 2 on
        /// platforms[1], Castle Creep 3 on platforms[0], Frankenbat 5 on platforms[2]. The caps add
        /// up to 10, equal to enemyAmount, so from empty the arena is full after five calls.
        /// Random.Next needs each platform to be at least 300 wide, or the upper bound falls below
        /// the lower one.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            if (enemyNamesAndNumberInMap["Death Drive"] < 2)
            {
                monsterX = Game1.randomNumberGen.Next(platforms[1].Rec.X, platforms[1].Rec.X
                    + platforms[1].Rec.Width - 300);
                monsterY = 0;
                pos = new Vector2(monsterX, monsterY);
                DeathDrive monster = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.medium, 2, null);
                // The enemy is built at y 0 first so its Rec height is known, then placed 1 pixel
                // above the platform top. For example, a platform top at 500 and a height of 120
                // give y 379.
                monsterY = platforms[1].Rec.Y - monster.Rec.Height - 1;
                monster.Position = new Vector2(monsterX, monsterY);
                monster.Hostile = true;
                AddEnemyToEnemyList(monster);
                enemyNamesAndNumberInMap["Death Drive"]++;
            }

            if (enemyNamesAndNumberInMap["Castle Creep"] < 3)
            {
                monsterX = Game1.randomNumberGen.Next(platforms[0].Rec.X, platforms[0].Rec.X
                    + platforms[0].Rec.Width - 300);
                monsterY = 0;
                pos = new Vector2(monsterX, monsterY);
                CastleCreep monster = new CastleCreep(pos, "Castle Creep", game, ref player, this, Enemy.EnemyLevel.basic);
                monsterY = platforms[0].Rec.Y - monster.Rec.Height - 1;
                monster.Position = new Vector2(monsterX, monsterY);

                monster.Hostile = true;
                AddEnemyToEnemyList(monster);
                enemyNamesAndNumberInMap["Castle Creep"]++;
            }

            if (enemyNamesAndNumberInMap["Frankenbat"] < 5)
            {
                monsterX = Game1.randomNumberGen.Next(platforms[2].Rec.X, platforms[2].Rec.X
                    + platforms[2].Rec.Width - 300);
                monsterY = 0;
                pos = new Vector2(monsterX, monsterY);
                Frankenbat monster = new Frankenbat(pos, "Frankenbat", game, ref player, this, 
                    Enemy.EnemyLevel.basic, 100, 250);
                monsterY = platforms[2].Rec.Y - monster.Rec.Height - 1;
                monster.Position = new Vector2(monsterX, monsterY);
                monster.Hostile = true;
                AddEnemyToEnemyList(monster);
                enemyNamesAndNumberInMap["Frankenbat"]++;
            }
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.FrankenbatEnemy(content);
            EnemyContentLoader.DeathDriveEnemy(content);
            EnemyContentLoader.MikeChipEnemy(content);
            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.TrollEnemy(content, false);
            EnemyContentLoader.GoblinEnemy(content);
            EnemyContentLoader.SharedGoblinSounds();
            
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayBackgroundMusic()
        {
            base.PlayBackgroundMusic();
            Sound.StartMusicBlend(Sound.MusicNames.frankenstein, Sound.MusicNames.antivirus);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            Sound.StopMusicBlend();
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            // The challenge logic runs only until the completion flag is set. After that, each
            // frame just marks the effects timer as cleared.
            if (!game.ChapterThree.ChapterBooleans["frankensteinRiftCompleted"])
            {
                // The counter starts at 0, so the first meteor falls on the first frame. After a
                // spawn it waits 100 frames. If no meteor is dead, the counter stays at or below
                // zero and the search repeats every frame.
                meteorSpawnTimer--;
                if (meteorSpawnTimer <= 0)
                {
                    foreach (Meteor meteor in meteors)
                    {
                        if (meteor.dead)
                        {
                            // Meteor x is drawn from [1100, 2840). The velocity x is Next(-8, 8) /
                            // 10, from -0.8 to 0.7, and the velocity y is from 0.25 to 0.99.
                            meteor.SetUp(Game1.randomNumberGen.Next(1100, 2840), mapRec.Y + 653, new Vector2(Game1.randomNumberGen.Next(-8, 8) / 10f, Game1.randomNumberGen.Next(25, 100) / 100f), Game1.randomNumberGen.Next(8, 14),
                                25, 0f, 300, platforms[0]);
                            projectiles.Add(meteor);
                            meteorSpawnTimer = 100;
                            break;
                        }
                    }
                }

                // Spawning stops once spawnEnemies is false, so enemies killed during the
                // countdown are not replaced.
                if (enemiesInMap.Count < enemyAmount && spawnEnemies)
                {
                    RespawnGroundEnemies();
                }

                // The countdown starts only when the arena first holds enemyAmount enemies. The
                // started flag keeps this block from running again.
                if (enemiesInMap.Count >= enemyAmount && !game.ChapterThree.ChapterBooleans["frankensteinRiftStarted"])
                {
                    spawnEnemies = false;
                    game.ChapterThree.ChapterBooleans["frankensteinRiftStarted"] = true;
                    toTower.IsUseable = false;
                    game.Camera.ShakeCamera(5, 15);
                    timeToComplete = 120;
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.AddTimer(timeToComplete);
                }

                if (game.ChapterThree.ChapterBooleans["frankensteinRiftStarted"])
                {
                    // timer climbs to 60 and resets while timeToComplete drops by one, so 120
                    // units take 7200 Update calls.
                    if (timer < 60)
                    {
                        timer++;
                    }

                    if (timer >= 60)
                    {
                        timeToComplete--;
                        timer = 0;
                    }

                    // The !IsUseable check makes this fire once. The completion flag stays false
                    // here, so the challenge is offered again on the next entry.
                    if (timeToComplete <= 0 && !toTower.IsUseable)
                    {
                        toTower.IsUseable = true;
                        game.Camera.ShakeCamera(5, 15);
                        ForceToNewMap(toTower, TheTower.toRift);
                    }

                    // Once all enemies are dead within the time, the first stage enables and
                    // checks the switch. Activating it adds the troll, so the count stays above
                    // zero until the troll dies. On that next empty arena, summonedTroll routes to
                    // completion instead of a second troll.
                    if (enemiesInMap.Count == 0 && timeToComplete > 0)
                    {
                        if (summonedTroll)
                        {
                            game.ChapterThree.ChapterBooleans["frankensteinRiftCompleted"] = true;
                            toTower.IsUseable = true;
                            game.Camera.ShakeCamera(5, 15);
                            // Setting the time to 0 and pushing it to the effects manager ends the
                            // displayed countdown. Because the completion flag is now set, later
                            // frames take the else branch.
                            timeToComplete = 0;
                            Chapter.effectsManager.AddTimer(timeToComplete);
                        }
                        else
                        {
                            trollButton.canUse = true;
                            CheckSwitch(trollButton);

                            if (trollButton.Active)
                            {
                                Troll monster = new Troll(new Vector2(2780, mapRec.Y + 107), "Field Troll", game, ref player, this, null, Enemy.EnemyLevel.thirty, Enemy.EnemyLevel.thirty);
                                monster.SpawnWithPoof = false;
                                monster.Hostile = true;
                                AddEnemyToEnemyList(monster);
                                summonedTroll = true;
                            }
                        }
                        
                    }
                }
            }
            else
            {
                Chapter.effectsManager.timerCleared = true;
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // The frame index this advances is later used with ElementAt, so rip must hold enough
            // frames for every index it reaches.
            HelperMethods.UpdateAnimation(ref ripDelay, 1, ref ripFrame, 31);
            SetCameraLockY(70f);
            foreach (WaterLayer layer in waterLayers)
            {
                layer.Update();
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // This is the exit that Update locks while the countdown runs, and it is the portal
            // used to force the player out on timeout.
            toTower = new Portal(1702, platforms[0], "The Tower - Rift", Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs the exit with TheTower.toRift, the same destination ForceToNewMap uses.
            portals.Add(toTower, TheTower.toRift);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Uses the same position as the ship in the back pass, so this overlay lines up with
            // the ship.
            s.Draw(shipForeground, new Vector2(401 + oceanPartOffset, mapRec.Y + 256 + yOffset), Color.White);
            s.End();

            // The DrawLinearWrap calls need SamplerState.LinearWrap so the wave texture tiles
            // instead of clamping.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.Transform);
            waterLayers[10].DrawLinearWrap(s, water1);
            waterLayers[11].DrawLinearWrap(s, water1);
            waterLayers[12].DrawLinearWrap(s, water1);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
            s.End();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The door is drawn at alpha 0 once the switch is usable and fully opaque otherwise.
            s.Draw(door, new Vector2(1873, mapRec.Y + 234), Color.White * (trollButton.canUse ? 0 : 1));
            s.Draw(backgroundTexture, new Vector2(1291, mapRec.Y + 25), Color.White);
           
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // The sky is stretched over the full mapHeight, not the shorter mapRec height, so it
            // also covers the area above the playable area.
            s.Draw(sky, new Rectangle(0, mapRec.Y, mapWidth, mapHeight), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.Transform);
            waterLayers[0].DrawLinearWrap(s, water1);
            waterLayers[1].DrawLinearWrap(s, water1);
            waterLayers[2].DrawLinearWrap(s, water1);
            waterLayers[3].DrawLinearWrap(s, water1);
            waterLayers[4].DrawLinearWrap(s, water1);
            waterLayers[5].DrawLinearWrap(s, water1);
            waterLayers[6].DrawLinearWrap(s, water1);
            waterLayers[7].DrawLinearWrap(s, water1);
            waterLayers[8].DrawLinearWrap(s, water1);
            waterLayers[9].DrawLinearWrap(s, water1);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(waterFog, new Vector2(oceanPartOffset, mapRec.Y + 200 + yOffset), Color.White);
            s.Draw(ship, new Vector2(401 + oceanPartOffset, mapRec.Y + 256 + yOffset), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(farBack, new Vector2(0, mapRec.Y), Color.White);
            // The current rip frame is drawn over farBack and under the two torch sprites within
            // the same batch.
            s.Draw(rip.ElementAt(ripFrame).Value, new Vector2(1367, mapRec.Y + 1278), Color.White);
            s.Draw(torch, new Vector2(433, mapRec.Y + 417), Color.White);
            s.Draw(torch, new Vector2(3391, mapRec.Y + 417), Color.White);
            s.End();
        }
    }
}
