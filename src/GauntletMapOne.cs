/*
 * Runs a one-time arena fight. Each entry switches spawning back on, and Update then adds up to
 * two Castle Creeps with staggered poof delays and three Frankenbats until five enemies are
 * present. The exit to map two stays barred until the chapter flag "gauntletOneCleared" is set.
 * The hallway door stays open until some enemy takes damage, and then its bars drop. When the room
 * is empty and spawning has stopped, the flag is set with a camera shake and a sound, and from
 * then on both doors open every frame and nothing spawns. The map scrolls vertically at 0.84 zoom,
 * but its camera centre is pinned at y 450.
 */
namespace CynoNix
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;

    internal class GauntletMapOne : MapClass
    {
        public static Portal toHallway;
        /// <summary>
        /// Assigned in SetPortals. Update and Draw read it every frame to decide whether the door
        /// is usable and whether to draw bars.
        /// </summary>
        public static Portal toMapTwo;

        private Texture2D torch;
        private Texture2D foreground;
        /// <summary>
        /// Drawn over each door whose portal is not usable.
        /// </summary>
        private Texture2D doorBars;

        public GauntletMapOne(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            this.mapHeight = 1230;
            this.mapWidth = 2500;

            this.mapName = "Gauntlet Map One";
            this.displayName = "Nondescript Room";

            // The rectangle is 885 tall, shorter than mapHeight of 1230. Object placements add
            // mapRec.Y, which is 0.
            this.mapRec = new Rectangle(0, 0, this.mapWidth, 885);

            this.enemyAmount = 5;

            this.yScroll = true;
            this.zoomLevel = 0.84f;

            this.AddPlatforms();

            this.AddBounds();

            this.AddNPCs();
            
            this.SetPortals();

            // The spawn caps in RespawnGroundEnemies index these exact keys.
            this.enemyNamesAndNumberInMap.Add("Castle Creep", 0);
            this.enemyNamesAndNumberInMap.Add("Frankenbat", 0);

            this.interactiveObjects.Add("1", new PyramidTorch(1880, this.mapRec.Y + 375, PyramidTorch.FireColor.orange, true, 0.7f));
            this.interactiveObjects.Add("2", new PyramidTorch(512, this.mapRec.Y + 375, PyramidTorch.FireColor.orange, true, 0.7f));
            this.interactiveObjects.Add("3", new Barrel(this.game, 92, this.mapRec.Y + 620, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("4", new Barrel(this.game, 1039, this.mapRec.Y + 611, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("5", new Barrel(this.game, 1155, this.mapRec.Y + 611, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("6", new Barrel(this.game, 1108, this.mapRec.Y + 629, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("7", new Barrel(this.game, 179, this.mapRec.Y + 660, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("8", new Barrel(this.game, 2321, this.mapRec.Y + 660, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("9", new Barrel(this.game, 2209, this.mapRec.Y + 660, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));

            this.currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Sound.LoadZoneBank("frankenstein.bnk");
            // Load all map textures here
            this.background.Add(MapClass.content.Load<Texture2D>("Maps\\Literature\\GauntletRoom\\background"));
            this.doorBars = MapClass.content.Load<Texture2D>("Maps\\Literature\\TrollHall\\Door Bars");
            this.torch = MapClass.content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");
            this.foreground = MapClass.content.Load<Texture2D>("Maps\\Literature\\GauntletRoom\\foreground");

        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

            // Runs on every entry, so an uncleared arena fills again each time the player comes
            // in.
            this.spawnEnemies = true;
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.FrankenbatEnemy(content);
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            // At most two creeps. Unlike the hallway, there is no check for overlap with the
            // player, so every attempt is added.
            if (this.enemyNamesAndNumberInMap["Castle Creep"] < 2)
            {
                CastleCreep test = new CastleCreep(this.pos, "Castle Creep", this.game, ref this.player, this, Enemy.EnemyLevel.basic);
                this.monsterY = this.platforms[this.platformNum].Rec.Y - test.Rec.Height - 10;
                test.Position = new Vector2(this.monsterX, this.monsterY);
                test.SpawnWithPoof = true;
                // The delay grows with the number of enemies already listed. For example, 2
                // enemies present gives 120, so later creeps appear one after another.
                test.TimeBeforeSpawn = this.enemiesInMap.Count * 60;
                test.UpdateRectangles();
                this.enemyNamesAndNumberInMap["Castle Creep"]++;
                this.AddEnemyToEnemyList(test);
            }

            if (this.enemyNamesAndNumberInMap["Frankenbat"] < 3)
            {
                // At most three bats, with no delay set. Two creeps plus three bats equals the
                // enemyAmount of 5.
                Frankenbat test = new Frankenbat(this.pos, "Frankenbat", this.game, ref this.player, this, Enemy.EnemyLevel.basic, 100, 250);
                this.monsterY = this.platforms[this.platformNum].Rec.Y - test.Rec.Height - 10;
                test.Position = new Vector2(this.monsterX, this.monsterY);
                test.SpawnWithPoof = true;
                test.UpdateRectangles();
                this.enemyNamesAndNumberInMap["Frankenbat"]++;
                this.AddEnemyToEnemyList(test);
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayBackgroundMusic()
        {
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

            // Spawning runs only while the arena is uncleared and spawnEnemies is still on.
            if (!this.game.ChapterThree.ChapterBooleans["gauntletOneCleared"] && this.spawnEnemies)
            {
                this.RespawnGroundEnemies();
            }

            // Reaching five enemies stops spawning. This is what lets the clear check below fire
            // once they are all dead.
            if (this.enemiesInMap.Count >= this.enemyAmount)
            {
                this.spawnEnemies = false;
            }

            // spawnEnemies must already be off, so an empty room just after entry, while spawning
            // is still on, does not count as cleared. Setting the flag makes this run only once.
            if (this.enemiesInMap.Count == 0 && !this.spawnEnemies && !this.game.ChapterThree.ChapterBooleans["gauntletOneCleared"])
            {
                this.game.Camera.ShakeCamera(5, 15);
                Sound.PlayGlobalSoundEvent("door_bars_open");
                this.game.ChapterThree.ChapterBooleans["gauntletOneCleared"] = true;
            }

            // Door states are recomputed from the flag every frame, so clearing the arena opens
            // both exits for good.
            if (this.game.ChapterThree.ChapterBooleans["gauntletOneCleared"])
            {
                toMapTwo.IsUseable = true;
                toHallway.IsUseable = true;
            }
            else
            {
                toMapTwo.IsUseable = false;

                // The hallway door stays open until combat starts. The first enemy found below
                // full health clears the button prompts, plays the bar sound, shakes the camera
                // and bars the door. It is checked only while the door is still open.
                if (toHallway.IsUseable)
                {
                    foreach (Enemy enemy in this.enemiesInMap)
                    {
                        if (enemy.Health < enemy.MaxHealth)
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Clear();
                            Chapter.effectsManager.fButtonRecs.Clear();
                            Sound.PlayGlobalSoundEvent("door_bars_close");
                            this.game.Camera.ShakeCamera(5, 15);
                            toHallway.IsUseable = false;
                            break;
                        }
                    }
                }
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Pins the camera's vertical centre to 450 on every animation update, even though
            // yScroll is on.
            this.game.Camera.LockCameraCenterY(450);
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // The doors stand at x 860 and 1464. Their bars are drawn 34 pixels to the right, at
            // 894 and 1498.
            toHallway = new Portal(860, this.platforms[0], this.mapName, Portal.DoorType.Door);
            toMapTwo = new Portal(1464, this.platforms[0], this.mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Pairs with the hallway's toGauntlet and with map two's toMapOne, which must already
            // be assigned.
            this.portals.Add(toHallway, NonDescriptHallTwo.toGauntlet);
            this.portals.Add(toMapTwo, GauntletMapTwo.toMapOne);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The flat torch sprites sit 16 pixels right of the PyramidTorches at 1880 and 512, at
            // y 461.
            s.Draw(this.torch, new Vector2(1896, this.mapRec.Y + 461), Color.White);
            s.Draw(this.torch, new Vector2(72 + 456, this.mapRec.Y + 461), Color.White);

            if (!toHallway.IsUseable)
            {
                // Bar positions are absolute and do not add mapRec.Y.
                s.Draw(this.doorBars, new Vector2(894, 459), Color.White);
            }

            if (!toMapTwo.IsUseable)
            {
                s.Draw(this.doorBars, new Vector2(1498, 459), Color.White);
            }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            this.DrawForegroundObjects(s);
            // The foreground is stretched over mapRec after the foreground objects, so it covers
            // them.
            s.Draw(this.foreground, this.mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, this.game));
            s.End();
        }
    }
}
