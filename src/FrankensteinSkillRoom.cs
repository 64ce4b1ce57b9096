/*
 * Runs a locked-room fight around the "Steel Yourself" skill. Update polls the skill, and the
 * first frame it is picked up, the chapter flag is set, the gate drops, the hallway portal is
 * disabled and spawning starts. While spawning, four ceiling cannons are added whenever the room
 * is empty, and RespawnGroundEnemies tops up ground enemies every frame until the room holds
 * enemyAmount enemies. Once everything is dead, the chapter flag "invincibilityRoomCleared" raises
 * the gate and re-enables the portal, now and on every later visit. Both the gate platform and its
 * sprite are placed from leftGateY, so collision and drawing move together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using static CynoNix.Enemy;

using static CynoNix.Platform;

namespace CynoNix
{
    class FrankensteinSkillRoom : MapClass
    {
        /// <summary>
        /// Static, so other maps can pair with it without an instance, the same way
        /// SetDestinationPortals reaches NonDescriptHallOne.toSkillRoom.
        /// </summary>
        public static Portal toHallway;

        private Texture2D backroundTexture, leftGate, foreground, torch, sky;
        /// <summary>
        /// Vertical offset of the gate from its closed spot at mapRec.Y + 165. A value of 0 means
        /// closed, and -leftGate.Height means fully raised.
        /// </summary>
        private int leftGateY;
        private CollectibleSkill invincibilitySkill;
        /// <summary>
        /// Solid blocker whose rectangle Update moves each frame to follow leftGateY.
        /// </summary>
        private Platform gate;
        private List<Vector2> torchPositions;
        private SoundEmitter gateSound;

        public FrankensteinSkillRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1230;
            mapWidth = 3500;
            mapName = "Frankenstein Skill Room";
            displayName = "Nondescript Room";
            mapRec = new Rectangle(0, 0, mapWidth, 885);
            zoomLevel = 0.95f;
            // Spawning stops once enemiesInMap reaches this count. Four ceiling cannons plus at
            // most 3 creeps, 2 bats and 2 ground cannons make exactly 11.
            enemyAmount = 11;
            yScroll = true;

            // AddPlatforms must run before SetPortals, because the portal is built on
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            invincibilitySkill = new CollectibleSkill(1150, mapRec.Y + 400, "Steel Yourself", game);
            collectibles.Add("1", invincibilitySkill);

            // The counters start at 0 and are raised in RespawnGroundEnemies. The keys must match
            // the names used there.
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);
            enemyNamesAndNumberInMap.Add("Ground Defense System", 0);
            enemyNamesAndNumberInMap.Add("Frankenbat", 0);

            // The rectangle is 120 wide and 500 tall. Its x of 2626 sits 3 pixels left of where
            // the gate sprite is drawn (2629).
            gate = new Platform(Game1.whiteFilter, new Rectangle(2626, mapRec.Y + 165, 120, 500), false, false, false, PlatformType.Stone, false);
            platforms.Add(gate);

            interactiveObjects.Add("1", new PyramidTorch(3032, mapRec.Y + 475, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("2", new PyramidTorch(2387, mapRec.Y + 311, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("3", new PyramidTorch(1319, mapRec.Y + 292, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("4", new PyramidTorch(984, mapRec.Y + 289, PyramidTorch.FireColor.orange, true, 0.7f));

            interactiveObjects.Add("5", new Barrel(game, 3123, mapRec.Y + 663, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("6", new Barrel(game, 3044, mapRec.Y + 672, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("7", new Barrel(game, 88, mapRec.Y + 504, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("8", new Barrel(game, 285, mapRec.Y + 503, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("9", new Barrel(game, 185, mapRec.Y + 503, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("10", new Barrel(game, 525, mapRec.Y + 295, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 5, 4 }, 2.36f, false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("11", new Barrel(game, 1693, mapRec.Y + 295, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 5, 4 }, 2.36f, false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("12", new Barrel(game, 1445, mapRec.Y + 340, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("13", new Barrel(game, 766, mapRec.Y + 341, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            // Flame sprites drawn by Draw, each offset (+17, +86) from its PyramidTorch above. For
            // example, 3032, 475 becomes 3049, 561.
            torchPositions = new List<Vector2>
            {
                new Vector2(3049, mapRec.Y + 561),
                new Vector2(2404, mapRec.Y + 397),
                new Vector2(1336, mapRec.Y + 378),
                new Vector2(1001, mapRec.Y + 375)
            };
            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            backroundTexture = content.Load<Texture2D>(@"Maps\Literature\LargeRoom\background");
            leftGate = content.Load<Texture2D>(@"Maps/Literature/Chapel/singleGate");
            torch = content.Load<Texture2D>(@"Maps/Literature/FrankensteinsCastle/torch");
            foreground = content.Load<Texture2D>(@"Maps\Literature\LargeRoom\foreground");
            sky = content.Load<Texture2D>(@"Maps\Literature\LargeRoom\sky");

            // The gate starts raised when the room is already cleared or the skill is not yet
            // taken. Otherwise leftGateY keeps its current value, which is 0, the closed position,
            // unless Update has changed it.
            if (game.ChapterThree.ChapterBooleans["invincibilityRoomCleared"] || !game.ChapterThree.ChapterBooleans["invincibilitySkillPickedUp"])
            {
                leftGateY = -leftGate.Height;
            }
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.MovingCannonEnemy(content);
            EnemyContentLoader.FrankenbatEnemy(content);
        }

        /// <summary>
        /// Adds at most one enemy of each type per call while that type is under its cap: 3 Castle
        /// Creeps, 2 Frankenbats, 2 Ground Defense Systems. It reads pos, monsterX and platformNum
        /// as they stand after base.RespawnGroundEnemies.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            if (enemyNamesAndNumberInMap["Castle Creep"] < 3)
            {
                CastleCreep enemy = new CastleCreep(pos, "Castle Creep", game, ref player, this, EnemyLevel.basic);
                // Places the enemy's bottom 10 pixels above the top of the chosen platform.
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                enemy.Position = new Vector2(monsterX, monsterY);
                enemy.SpawnWithPoof = true;
                // Staggers appearances by 60 frames per enemy already present. With the four
                // ceiling cannons in the map, the first creep waits 240.
                enemy.TimeBeforeSpawn = (enemiesInMap.Count) * 60;

                Rectangle tempRec = new Rectangle(enemy.RecX, monsterY, enemy.Rec.Width, enemy.Rec.Height);
                // A spawn that would overlap the player is dropped without raising the counter, so
                // the next call tries again.
                if (!tempRec.Intersects(player.Rec))
                {
                    enemy.UpdateRectangles();
                    enemyNamesAndNumberInMap["Castle Creep"]++;
                    AddEnemyToEnemyList(enemy);
                }
            }

            if (enemyNamesAndNumberInMap["Frankenbat"] < 2)
            {
                Frankenbat enemy = new Frankenbat(pos, "Frankenbat", game, ref player, this, EnemyLevel.basic, 100, 250);
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                enemy.Position = new Vector2(monsterX, monsterY);
                enemy.SpawnWithPoof = true;
                enemy.TimeBeforeSpawn = (enemiesInMap.Count) * 60;

                Rectangle tempRec = new Rectangle(enemy.RecX, monsterY, enemy.Rec.Width, enemy.Rec.Height);
                if (!tempRec.Intersects(player.Rec))
                {
                    enemy.UpdateRectangles();
                    enemyNamesAndNumberInMap["Frankenbat"]++;
                    AddEnemyToEnemyList(enemy);
                }
            }

            if (enemyNamesAndNumberInMap["Ground Defense System"] < 2)
            {
                MovingCannon enemy = new MovingCannon(pos, "Ground Defense System", game, ref player, this, EnemyLevel.basic, MovingCannon.ShotType.random);
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                enemy.Position = new Vector2(monsterX, monsterY);
                enemy.SpawnWithPoof = true;
                enemy.TimeBeforeSpawn = (enemiesInMap.Count) * 60;

                Rectangle tempRec = new Rectangle(enemy.RecX, monsterY, enemy.Rec.Width, enemy.Rec.Height);
                if (!tempRec.Intersects(player.Rec))
                {
                    enemy.UpdateRectangles();
                    enemyNamesAndNumberInMap["Ground Defense System"]++;
                    AddEnemyToEnemyList(enemy);
                }
            }
            // Rebuilds the gate's sound emitter at the gate's current position. gateSound is only
            // assigned here, so the clear step in Update relies on a spawning pass having run
            // first.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref gateSound, gate.RecX, gate.RecY, false);
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            // No waves on entry unless the skill was taken and the room is not yet cleared;
            // otherwise only the skill pickup in Update turns spawning on.
            spawnEnemies = game.ChapterThree.ChapterBooleans["invincibilitySkillPickedUp"] && !game.ChapterThree.ChapterBooleans["invincibilityRoomCleared"];
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // One-time trigger. Setting the chapter flag first keeps this block from running
            // again, and it also makes LoadContent keep the gate down on a reload before the room
            // is cleared.
            if (invincibilitySkill.PickedUp && !game.ChapterThree.ChapterBooleans["invincibilitySkillPickedUp"])
            {
                game.ChapterThree.ChapterBooleans["invincibilitySkillPickedUp"] = true;
                leftGateY = 0;
                toHallway.IsUseable = false;
                spawnEnemies = true;
                Sound.PlayGlobalSoundEvent("door_bars_close");
                game.Camera.ShakeCamera(5, 15, false);
            }

            if (spawnEnemies)
            {
                // The ceiling wave is added whenever spawning is on and the room is empty, with
                // spawn delays 20 frames apart (20, 40, 60, 80).
                if (enemiesInMap.Count == 0)
                {
                    CeilingCannon enemy = new CeilingCannon(
                        new Vector2(67, mapRec.Y + 85),
                        "Ceiling Defense System",
                        game, ref player, this, 800, EnemyLevel.basic, CeilingCannon.ShotType.poison, 0f);
                    CeilingCannon enemy2 = new CeilingCannon(
                        new Vector2(581, mapRec.Y + 85),
                        "Ceiling Defense System",
                        game, ref player, this, 800, EnemyLevel.basic, CeilingCannon.ShotType.exploding, 0f);
                    CeilingCannon enemy3 = new CeilingCannon(
                        new Vector2(1125, mapRec.Y + 85),
                        "Ceiling Defense System",
                        game, ref player, this, 800, EnemyLevel.basic, CeilingCannon.ShotType.exploding, 0f);
                    CeilingCannon enemy4 = new CeilingCannon(
                        new Vector2(1811, mapRec.Y + 85),
                        "Ceiling Defense System",
                        game, ref player, this, 800, EnemyLevel.basic, CeilingCannon.ShotType.flash, 0f);
                    enemy.TimeBeforeSpawn = 20;
                    enemy2.TimeBeforeSpawn = 40;
                    enemy3.TimeBeforeSpawn = 60;
                    enemy4.TimeBeforeSpawn = 80;
                    AddEnemyToEnemyList(enemy);
                    AddEnemyToEnemyList(enemy2);
                    AddEnemyToEnemyList(enemy3);
                    AddEnemyToEnemyList(enemy4);
                }
                // Runs every frame while spawning, so ground enemies refill as they die until the
                // cap below ends spawning.
                RespawnGroundEnemies();
            }

            // Once the count reaches 11, spawning ends. From then on, killing everything clears
            // the room.
            if (enemiesInMap.Count >= enemyAmount)
                spawnEnemies = false;

            // Needs an empty room, the skill taken, no earlier clear and spawning finished.
            // Setting the flag here makes the gate sound play only once.
            if (enemiesInMap.Count == 0 && game.ChapterThree.ChapterBooleans["invincibilitySkillPickedUp"] && !game.ChapterThree.ChapterBooleans["invincibilityRoomCleared"] && !spawnEnemies)
            {
                game.ChapterThree.ChapterBooleans["invincibilityRoomCleared"] = true;
                Sound.PlaySoundEvent(gateSound.soundObject, "frankenstein_gate_raise");
            }

            // Runs every frame after clearing, on this visit and on later ones. The gate rises 6
            // pixels per frame until its offset reaches -leftGate.Height.
            if (game.ChapterThree.ChapterBooleans["invincibilityRoomCleared"])
            {
                toHallway.IsUseable = true;
                if (leftGateY > -leftGate.Height)
                {
                    leftGateY -= 6;
                }
            }
            // Moves the collision rectangle to the same y the gate sprite is drawn at; the x
            // argument is passed as null.
            gate.SetPosition(null, mapRec.Y + 165 + leftGateY);
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Left of x 2717, the camera offset eases up to -150 at 2 per frame, taking 75 frames
            // from 0. On the right, it eases back to 0.
            if (player.VitalRec.X < 2717)
            {
                if (cameraOffset.Y > -150)
                    cameraOffset.Y -= 2;
            }
            else
            {
                if (cameraOffset.Y < 0)
                    cameraOffset.Y += 2;
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The door stands at x 3222 on the first platform.
            toHallway = new Portal(3222, platforms[0], "Frankenstein Skill Room", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toHallway, NonDescriptHallOne.toSkillRoom);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Flames are drawn after base.Draw, so they appear over whatever the base draws.
            foreach (Vector2 tempVect in torchPositions)
            {
                s.Draw(torch, tempVect, Color.White);
            }

            // Uses the same leftGateY as the gate platform, so the sprite and its collision rise
            // together.
            s.Draw(leftGate, new Vector2(2629, mapRec.Y + 165 + leftGateY), Color.White);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            // Foreground objects and the foreground art go in their own batch using the camera's
            // plain transform, drawn after the base layers.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // The sky comes first and the room background second, both stretched over mapRec with
            // a transform factor of 1.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(sky, mapRec, Color.White);
            s.Draw(backroundTexture, mapRec, null, Color.White);
            s.End();
        }
    }
}
