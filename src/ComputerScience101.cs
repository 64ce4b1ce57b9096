/*
 * Runs a room with three cloning tanks that keep spawning Virus and Mike Chip enemies on a
 * countdown until each tank's health reaches zero. The constructor builds the tanks, a textbook
 * that cannot be picked up yet, and fixed and bobbing barrels. Update drives the countdowns, marks
 * dead tanks as finished and sets the chapter flag once all three are gone. That flag then slides
 * the door open, enables the exit portal and brings back enemies carrying stolen items. The three
 * Draw methods read each tank's Finished, Health and spawn-frame values to choose what to show.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    class ComputerScience101: MapClass
    {
        /// <summary>
        /// Static so another room can pair its own portal with these in SetDestinationPortals; each
        /// new instance replaces them.
        /// </summary>
        public static Portal toIntermediateScience, toComputerScience102;
        /// <summary>
        /// Update counts each timer down by one per call; when it reaches zero its tank spawns an
        /// enemy and the timer is reset from that tank's health.
        /// </summary>
        int spawnTimer1, spawnTimer2, spawnTimer3;
        BreakableObject tankOne, tankTwo, tankThree;

        Texture2D damagedBothTube, healthyBothTube, destroyedBothTube, damagedMikeTube, healthyMikeTube, destroyedMikeTube, damagedVirusTube, healthyVirusTube, destroyedVirusTube;
        Texture2D line1, line2, doorLine, farBack, door, ring1, ring2, ring3, spawnEffect1, spawnEffect2;

        /// <summary>
        /// Spawn-effect frame per tank: -1 means idle, 0 and 1 are drawn in
        /// DrawParallaxAndForeground, and a spawn resets the frame to 0 and the delay to 5.
        /// </summary>
        int tank1Frame = -1, tank1Delay = 5, tank2Frame = -1, tank2Delay = 5, tank3Frame = -1, tank3Delay = 5;

        /// <summary>
        /// Downward offset of the door sprite; 0 is closed, and it grows up to door.Height + 10
        /// once the room is cleared.
        /// </summary>
        int doorY;

        Textbook tankTextbook;

        /// <summary>
        /// Kept in fields because Update moves these two barrels up and down each frame; the other
        /// barrels go straight into interactiveObjects.
        /// </summary>
        Barrel bar, bar2;

        public ComputerScience101(List<Texture2D> bg, Game1 g, ref Player play): base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2600;
            mapName = "Computer Science 101";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight); 

            enemyAmount = 0;

            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();

            SetPortals();

            // Staggered first spawns: tank one fires after about 300 updates, tank two after 500
            // and tank three after 800.
            spawnTimer1 = 300;
            spawnTimer2 = 500;
            spawnTimer3 = 800;

            tankOne = new BreakableObject(game, 316, 180, Game1.whiteFilter, true, 20, 0, 0);
            // The hit area is set explicitly after construction, and VitalRec is made to match it,
            // so the whole drawn tube is the damageable region.
            tankOne.Rec = new Rectangle(316, 180, 178, 406);
            tankOne.VitalRec = tankOne.Rec; interactiveObjects.Add("1", tankOne);

            tankTwo = new BreakableObject(game, 1106, 184, Game1.whiteFilter, true, 30, 0, 0);
            tankTwo.Rec = new Rectangle(1106, 184, 172, 388);
            tankTwo.VitalRec = tankTwo.Rec; interactiveObjects.Add("2", tankTwo);

            tankThree = new BreakableObject(game, 1206, 180, Game1.whiteFilter, true, 40, 0, 0);
            tankThree.Rec = new Rectangle(1900, 180, 172, 388);
            tankThree.VitalRec = tankThree.Rec; interactiveObjects.Add("3", tankThree);

            // All three tanks use the metal hit type, which sets how hits on them are handled.
            tankOne.SetHitType(InteractiveObject.HitType.metal);
            tankTwo.SetHitType(InteractiveObject.HitType.metal);
            tankThree.SetHitType(InteractiveObject.HitType.metal);

            // In the igf demo state the tanks' maximum health is halved before their health is
            // set.
            if (game.demoState == Game1.DemoState.igf)
            {
                tankOne.MaxHealth /= 2; tankTwo.MaxHealth /= 2; tankThree.MaxHealth /= 2;
                tankOne.Health = tankOne.MaxHealth;
                tankTwo.Health = tankOne.MaxHealth;
                tankThree.Health = tankThree.MaxHealth;
            }

            tankTwo.Health = tankTwo.MaxHealth;

            // The textbook sits in front of tank three and stays locked until Update sees tank
            // three finished.
            tankTextbook = new Textbook(1935, 400, 2, false); tankTextbook.AbleToPickUp = false;
            collectibles.Add("1", tankTextbook);

            currentBackgroundMusic = Sound.MusicNames.none;

            // The vertical position given here is replaced on every Update by the bobbing formula,
            // which uses offsets 137 and 159 plus y1 and y2.
            bar = new Barrel(game, 756, mapRec.Y + 237 + 155, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.ScienceTube);
            bar2 = new Barrel(game, 925, mapRec.Y + 359 + 155, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.ScienceFlask);
            interactiveObjects.Add("4", new Barrel(game, 182, mapRec.Y + 560 + 155, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, true, Barrel.BarrelType.ScienceBarrel));
            interactiveObjects.Add("5", new Barrel(game, 289, mapRec.Y + 571 + 155, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, true, Barrel.BarrelType.ScienceBarrel));
            interactiveObjects.Add("6", new Barrel(game, 1724, mapRec.Y + 491 + 155, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.ScienceBarrel));

            interactiveObjects.Add("7", bar);
            interactiveObjects.Add("8", bar2);

            // The two floats start in opposite phases: barrel one first accelerates upward (v1
            // falling), barrel two downward.
            up1 = true;
            up2 = false;
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            // Both enemy types the tanks clone need their content loaded before Update can create
            // them.
            EnemyContentLoader.MikeChipEnemy(content);
            EnemyContentLoader.VirusEnemy(content);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/background"));
            damagedBothTube = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/damagedBothTube");
            healthyBothTube = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/healthyBothTube");
            destroyedBothTube = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/destroyedBothTube");
            damagedMikeTube = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/damagedMikeTube");
            healthyMikeTube = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/healthyMikeTube");
            destroyedMikeTube = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/destroyedMikeTube");
            damagedVirusTube = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/damagedVirusTube");
            healthyVirusTube = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/healthyVirusTube");
            destroyedVirusTube = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/destroyedVirusTube");

            line1 = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/line1");
            line2 = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/line2");
            doorLine = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/doorLine");
            farBack = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/farBack");
            door = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/door");
            ring1 = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/ring1");
            ring2 = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/ring2");
            ring3 = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/ring3");
            spawnEffect1 = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/spawnEffect1");
            spawnEffect2 = content.Load<Texture2D>("Maps/Science/CH3/ComputerScience101/spawnEffect2");

            Sound.LoadZoneBank("science.bnk");

            // If the room was already cleared on an earlier visit, the door starts fully open
            // instead of sliding again.
            if (game.ChapterThree.ChapterBooleans["clearedCloneRoom"])
            {
                doorY = door.Height + 10;
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        /// <summary>
        /// For every stolen item that belongs to this map and is not yet carried, spawns a basic
        /// Virus holding it on a platform.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            foreach (StolenItem s in game.stolenItems)
            {
                if (s.mapName == mapName && s.heldByEnemy == false)
                {

                    Virus newVirus = new Virus(pos, "Virus", game, ref player, this, Enemy.EnemyLevel.basic);
                    // The enemy is placed 10 pixels above the top of the chosen platform.
                    monsterY = platforms[platformNum].Rec.Y - newVirus.Rec.Height - (10);
                    newVirus.Position = new Vector2(monsterX, monsterY);

                    Rectangle rec = new Rectangle(newVirus.RecX, monsterY, newVirus.Rec.Width, newVirus.Rec.Height);

                    // The enemy is added only if its box misses the player. Otherwise the item
                    // stays free and is tried again on a later call, since Update calls this every
                    // frame after clearing.
                    if (!rec.Intersects(player.Rec))
                    {
                        // Marking the item as held keeps later calls from spawning a second
                        // carrier for it.
                        s.heldByEnemy = true;
                        newVirus.SetStolenItem(s);
                        newVirus.UpdateRectangles();
                        AddEnemyToEnemyList(newVirus);
                    }
                }
            }
        }

        public override void PlayAmbience()
        {
            //Background ambience
            Sound.PlayAmbience("ambience_comp_sci_101");
        }

        public override void PlayBackgroundMusic()
        {
            // The music is set to none in the constructor, so this requests that track every
            // frame.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        

        public override void Update()
        {
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();

            // The timer stops falling once it is below zero, so while the enemy cap blocks a spawn
            // it waits at -1 and fires as soon as fewer than 10 enemies remain.
            if (spawnTimer1 >= 0 && !tankOne.Finished)
                spawnTimer1 -= 1;
            if (spawnTimer1 <= 0 && enemiesInMap.Count < 10 && !tankOne.Finished)
            {
                Sound.PlaySoundEvent(tankOne.soundObject, "science_cloner_spawn");
                // The next delay scales with remaining health over 20, so a damaged tank clones
                // faster; at Health 10 the delay is (10 / 20) * 800 = 400 updates.
                spawnTimer1 = (int)((tankOne.Health / 20f) * 800);

                tank1Frame = 0; tank1Delay = 5;

                Virus newVirus1 = new Virus(pos, "Virus", game, ref player, this, Enemy.EnemyLevel.basic);
                // Spawned enemies stand 1 pixel above platform 0 at a fixed x beside their tank,
                // with the spawn poof turned off.
                monsterY = platforms[0].RecY - newVirus1.Rec.Height - (1);
                newVirus1.Position = new Vector2(301, monsterY);
                newVirus1.SpawnWithPoof = false;
                AddEnemyToEnemyList(newVirus1);
            }

            if (spawnTimer2 >= 0 && !tankTwo.Finished)
                spawnTimer2 -= 1;
            if (spawnTimer2 <= 0 && enemiesInMap.Count < 10 && !tankTwo.Finished)
            {
                Sound.PlaySoundEvent(tankTwo.soundObject, "science_cloner_spawn");
                // Tank two uses 30 as its divisor; at Health 14 the delay is (int)((14 / 30f) *
                // 800) = 373 updates.
                spawnTimer2 = (int)((tankTwo.Health / 30f) * 800);

                tank2Frame = 0; tank2Delay = 5;

                MikeChip newMike = new MikeChip(pos, "Mike Chip", game, ref player, this, Enemy.EnemyLevel.basic);
                monsterY = platforms[0].RecY - newMike.Rec.Height - (1);
                newMike.Position = new Vector2(1247, monsterY);
                newMike.SpawnWithPoof = false;
                AddEnemyToEnemyList(newMike);
            }

            if (spawnTimer3 >= 0 && !tankThree.Finished)
                spawnTimer3 -= 1;
            if (spawnTimer3 <= 0 && enemiesInMap.Count < 10 && !tankThree.Finished)
            {
                tank3Frame = 0;
                Sound.PlaySoundEvent(tankThree.soundObject, "science_cloner_spawn");
                tank3Delay = 5;
                // Tank three uses 40 as its divisor, then picks either enemy type with equal
                // chance, placing a Virus at x 1880 or a Mike Chip at x 2040.
                spawnTimer3 = (int)((tankThree.Health / 40f) * 800);

                if (Game1.randomNumberGen.Next(2) == 0)
                {
                    Virus newVirus2 = new Virus(pos, "Virus", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = platforms[0].RecY - newVirus2.Rec.Height - (1);
                    newVirus2.Position = new Vector2(1880, monsterY);
                    newVirus2.SpawnWithPoof = false;
                    AddEnemyToEnemyList(newVirus2);
                }
                else
                {
                    MikeChip newMike = new MikeChip(pos, "Mike Chip", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = platforms[0].RecY - newMike.Rec.Height - (1);
                    newMike.Position = new Vector2(2040, monsterY);
                    newMike.SpawnWithPoof = false;
                    AddEnemyToEnemyList(newMike);
                }
            }

            // Runs once per tank, because Finished is set inside. It plays a 350-pixel smoke puff
            // centred on the tank and shakes the camera, and Finished then stops that tank's timer
            // and spawns.
            if (tankOne.Health <= 0 && !tankOne.Finished)
            {
                Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(tankOne.Rec.Center.X - 175, tankOne.Rec.Center.Y - 175, 350, 350)
                    , 2, true, null);
                tankOne.Finished = true;
                game.Camera.ShakeCamera(5, 15, false);
            }

            if (tankTwo.Health <= 0 && !tankTwo.Finished)
            {
                Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(tankTwo.Rec.Center.X - 175, tankTwo.Rec.Center.Y - 175, 350, 350)
                    , 2, true, null);
                tankTwo.Finished = true;
                game.Camera.ShakeCamera(5, 15, false);
            }

            if (tankThree.Health <= 0 && !tankThree.Finished)
            {
                Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(tankThree.Rec.Center.X - 175, tankThree.Rec.Center.Y - 175, 350, 350)
                    , 2, true, null);
                tankThree.Finished = true;
                game.Camera.ShakeCamera(5, 15, false);
            }

            // Only tank three gates the textbook; the other two tanks do not affect it.
            if (!tankTextbook.AbleToPickUp && tankThree.Finished)
            {
                tankTextbook.AbleToPickUp = true;
            }

            // The flag check makes the unlock sound play only once, and the flag lets later visits
            // skip the fight.
            if (tankOne.Finished && tankThree.Finished && tankTwo.Finished && game.ChapterThree.ChapterBooleans["clearedCloneRoom"] == false)
            {
                game.ChapterThree.ChapterBooleans["clearedCloneRoom"] = true;
                Sound.PlayGlobalSoundEvent("cutscene_door_unlocked");
            }

            if (game.ChapterThree.ChapterBooleans["clearedCloneRoom"])
            {
                // The door slides down 4 pixels per update until it is door.Height + 10 below its
                // closed position.
                if (doorY < door.Height + 10)
                    doorY += 4;

                RespawnGroundEnemies();
                // Set every frame after clearing, because SetPortals creates this portal as
                // unusable.
                toComputerScience102.IsUseable = true;
            }

            // Frames 0 and 1 are the two drawn spawn-effect stages; the update stops once a frame
            // reaches 2, and a new spawn resets it to 0.
            if (tank1Frame < 2)
                HelperMethods.UpdateAnimation(ref tank1Delay, 4, ref tank1Frame, 2);
            if (tank2Frame < 2)
                HelperMethods.UpdateAnimation(ref tank2Delay, 4, ref tank2Frame, 2);
            if (tank3Frame < 2)
                HelperMethods.UpdateAnimation(ref tank3Delay, 4, ref tank3Frame, 2);

            // Each bobbing barrel's height is its base offset plus the float accumulated in y1 or
            // y2, cast to int.
            bar.RecY = mapRec.Y + 137 + 155 + (int)y1;
            bar2.RecY = mapRec.Y + 159 + 155 + (int)y2;

            // A simple oscillator: the velocity changes by 0.006 per update until it reaches ±0.5,
            // then reverses. Going from -0.5 to 0.5 therefore takes about 167 updates, and the
            // position swings smoothly up and down.
            if (up1 == false)
            {
                v1 += 0.006f;
                y1 += v1;
                if (v1 >= 0.5)
                    up1 = true;
            }
            else
            {
                v1 -= 0.006f;
                y1 += v1;
                if (v1 <= -0.5)
                    up1 = false;
            }

            if (up2 == false)
            {
                v2 += 0.006f;
                y2 += v2;
                if (v2 >= 0.5)
                    up2 = true;
            }
            else
            {
                v2 -= 0.006f;
                y2 += v2;
                if (v2 <= -0.5)
                    up2 = false;
            }
        }


        /// <summary>
        /// Bobbing state for bar and bar2: velocity, accumulated offset, and the direction the
        /// velocity is heading.
        /// </summary>
        float v1, v2;
        float y1, y2;
        bool up1, up2;

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            // Drawn in world space with the camera transform, behind the main layer, so the
            // sliding door appears behind the room art.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(farBack, mapRec, Color.White);
            // The door's y is 370 plus doorY, so opening moves it downward.
            s.Draw(door, new Vector2(2488, 370 + doorY), Color.White);
            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // Frame 0 draws only the first spawn sprite; frame 1 adds the second one at half
            // opacity. Any other value, including idle -1, draws nothing.
            if (tank1Frame == 0)
                s.Draw(spawnEffect1, new Vector2(84, 17), Color.White);
            else if (tank1Frame == 1)
            {
                s.Draw(spawnEffect1, new Vector2(84, 17), Color.White);
                s.Draw(spawnEffect2, new Vector2(84, 17), Color.White * 0.5f);
            }

            if (tank2Frame == 0)
                s.Draw(spawnEffect1, new Vector2(880, 17), Color.White);
            else if (tank2Frame == 1)
            {
                s.Draw(spawnEffect1, new Vector2(880, 17), Color.White);
                s.Draw(spawnEffect2, new Vector2(880, 17), Color.White * 0.5f);
            }

            if (tank3Frame == 0)
                s.Draw(spawnEffect1, new Vector2(1682, 17), Color.White);
            else if (tank3Frame == 1)
            {
                s.Draw(spawnEffect1, new Vector2(1682, 17), Color.White);
                s.Draw(spawnEffect2, new Vector2(1682, 17), Color.White * 0.5f);
            }

            DrawForegroundObjects(s);

            s.End();
        }

        public override void Draw(SpriteBatch s)
        {
            // Each tube shows a destroyed texture once Finished, and otherwise a ring plus a
            // healthy or damaged texture. The split uses integer half of MaxHealth, so health
            // equal to exactly half already shows as damaged.
            base.Draw(s);

            //lines
            if (tankOne.Finished)
            {
                s.Draw(destroyedVirusTube, new Vector2(137, 0), Color.White);
            }
            else
            {
                s.Draw(ring1, new Vector2(304, 596), Color.White);
                s.Draw(line1, new Vector2(338, 653), Color.White);

                if (tankOne.Health > tankOne.MaxHealth / 2)
                    s.Draw(healthyVirusTube, new Vector2(137, 0), Color.White);
                else
                    s.Draw(damagedVirusTube, new Vector2(137, 0), Color.White);
            }

            // The middle line stays until both tank one and tank two are finished.
            if (!tankOne.Finished || !tankTwo.Finished)
                s.Draw(line2, new Vector2(1177, 655), Color.White);

            if (tankTwo.Finished)
            {
                s.Draw(destroyedMikeTube, new Vector2(931, 0), Color.White);
            }
            else
            {
                s.Draw(ring2, new Vector2(1097, 596), Color.White);
                if (tankTwo.Health > tankTwo.MaxHealth / 2)
                    s.Draw(healthyMikeTube, new Vector2(931, 0), Color.White);
                else
                    s.Draw(damagedMikeTube, new Vector2(931, 0), Color.White);
            }

            if (tankThree.Finished)
            {
                s.Draw(destroyedBothTube, new Vector2(1724, 0), Color.White);
            }
            else
            {
                s.Draw(ring3, new Vector2(1891, 597), Color.White);
                if (tankThree.Health > tankThree.MaxHealth / 2)
                    s.Draw(healthyBothTube, new Vector2(1724, 0), Color.White);
                else
                    s.Draw(damagedBothTube, new Vector2(1724, 0), Color.White);
            }

            // The door line is drawn until the cleared-room flag is set.
            if (!game.ChapterThree.ChapterBooleans["clearedCloneRoom"])
                s.Draw(doorLine, new Vector2(2006, 287), Color.White);
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Both portals stand on platform 0, at the left edge and at x 2400.
            toIntermediateScience = new Portal(0, platforms[0], "Computer Science 101", Portal.DoorType.none);
            toComputerScience102 = new Portal(2400, platforms[0], "Computer Science 101", Portal.DoorType.none);
            toComputerScience102.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toIntermediateScience, IntermediateScience.ToInsideI73);
            // Pairs each exit with the static arrival portal of the neighbouring room, so those
            // rooms' SetPortals must already have run for the values to be set.
            portals.Add(toComputerScience102, ComputerScience102.toComputerScience101);
        }
    }
}
