/*
 * Sets up and runs one arena room. The constructor fixes the room's size, camera, props, portals
 * and music, and LoadContent and LoadEnemyData load its art, sound bank and foe content. Each
 * frame, Update drives a fight that adds three staggered ceiling cannons, plus up to ten Pogo the
 * Mouse foes through RespawnGroundEnemies. The far door is barred for the whole fight, and the
 * near door bars once any foe is hurt. When the room empties, Update sets the chapter flag
 * gauntletTwoCleared. That flag, not the enemy list, decides which doors are open, so a cleared
 * room stays open on later visits.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace CynoNix
{
    class GauntletMapTwo : MapClass
    {
        //Portals
        public static Portal toMapOne;
        /// <summary>
        /// Both portals are static so the neighbouring rooms can link to them in
        /// SetDestinationPortals. Each constructor call replaces them, so linking needs every
        /// gauntlet room built first.
        /// </summary>
        public static Portal toMapThree;

        // important textures and rectangles
        Texture2D torch;
        Texture2D foreground;
        Texture2D doorBars;

        public GauntletMapTwo(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 1230;
            mapWidth = 2500;
            mapName = "Gauntlet Map Two";
            displayName = "Nondescript Room";
            // mapRec is only 885 tall against a mapHeight of 1230. It is the rectangle the
            // foreground is stretched over, and its Y is the base for the props and cannons.
            mapRec = new Rectangle(0, 0, mapWidth, 885);
            // Thirteen is the full wave: three ceiling cannons plus ten Pogo the Mouse spawns.
            // Spawning stops once the list holds that many.
            enemyAmount = 13;
            yScroll = true;
            zoomLevel = .84f;
            // AddPlatforms must run before SetPortals, which places both doors on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            // RespawnGroundEnemies reads and increments this counter by key, so the entry must
            // exist before the first Update.
            enemyNamesAndNumberInMap.Add("Pogo the Mouse", 0);


            // INTERACTIVE OBJECTS: 
            interactiveObjects.Add("1", new PyramidTorch(1880, mapRec.Y + 375, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("2", new PyramidTorch(512, mapRec.Y + 375, PyramidTorch.FireColor.orange, true, .7f));

            // CHAIRS/TABLES
            interactiveObjects.Add("3", new Barrel(game, 1074, mapRec.Y + 637, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("4", new Barrel(game, 2112, mapRec.Y + 637, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("5", new Barrel(game, 214, mapRec.Y + 555, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.96f, true, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("6", new Barrel(game, 1986, mapRec.Y + 512, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.chair, true));


            // MUSIC:
            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");

            background.Add(content.Load<Texture2D>(@"Maps\Literature\GauntletRoom\background"));
            // This bar texture is drawn over any door whose portal is unusable.
            doorBars = content.Load<Texture2D>(@"Maps\Literature\TrollHall\Door Bars");
            torch = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");
            foreground = content.Load<Texture2D>(@"Maps\Literature\GauntletRoom\foreground");
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            // Re-arms spawning on every entry. While this is true, an empty enemy list is not read
            // as a cleared room, so the doors cannot open before the first foes appear.
            spawnEnemies = true;
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.PogoTheMouseEnemy(content);
            EnemyContentLoader.MovingCannonEnemy(content);
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            // Caps Pogo spawns at ten. The counter only rises here, so after ten spawns no more
            // appear, and each call adds at most one.
            if (enemyNamesAndNumberInMap["Pogo the Mouse"] < 10)
            {
                PogoTheMouse p = new PogoTheMouse(pos, "Pogo the Mouse", game, ref player, this, Enemy.EnemyLevel.medium);
                // Lifts the foe so its bottom sits 10 px above the chosen platform's top. For
                // example, a platform at Y 800 and a 60 px tall mouse give Y 730.
                monsterY = platforms[platformNum].Rec.Y - p.Rec.Height - 10;
                p.Position = new Vector2(monsterX, monsterY);
                p.SpawnWithPoof = true;
                // Position changed after construction, so the rectangles are refreshed to match
                // before the foe joins the list.
                p.UpdateRectangles();
                enemyNamesAndNumberInMap["Pogo the Mouse"]++;
                AddEnemyToEnemyList(p);
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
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
            // Called every frame, not only once on entry.
            PlayBackgroundMusic();
            PlayAmbience();

            // An empty room at this point gets the three cannons, whose TimeBeforeSpawn values of
            // 20, 40 and 60 stagger their arrival. RespawnGroundEnemies then runs on each armed
            // frame until the Pogo cap or the enemyAmount check stops it.
            if (!game.ChapterThree.ChapterBooleans["gauntletTwoCleared"] && spawnEnemies)
            {
                if (enemiesInMap.Count == 0)
                {
                    CeilingCannon c1 = new CeilingCannon(new Vector2(85, mapRec.Y + 85), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.poison, 0);
                    CeilingCannon c2 = new CeilingCannon(new Vector2(1471, mapRec.Y + 85), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.poison, 0);
                    CeilingCannon c3 = new CeilingCannon(new Vector2(2049, mapRec.Y + 85), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.poison, 0);
                    c1.TimeBeforeSpawn = 20; c2.TimeBeforeSpawn = 40; c3.TimeBeforeSpawn = 60;
                    AddEnemyToEnemyList(c1); AddEnemyToEnemyList(c2); AddEnemyToEnemyList(c3);
                }
                RespawnGroundEnemies();
            }
            // Runs after the spawn step in the same frame, so spawning stops on the frame the list
            // reaches 13.
            if (enemiesInMap.Count >= enemyAmount)
            {
                spawnEnemies = false;
            }
            // The room counts as cleared only once spawning has stopped and every foe is gone. The
            // shake and door sound play only on the frame the flag first flips.
            if (enemiesInMap.Count == 0 && !spawnEnemies)
            {
                if (!game.ChapterThree.ChapterBooleans["gauntletTwoCleared"])
                {
                    game.Camera.ShakeCamera(5, 15f, false);
                    Sound.PlayGlobalSoundEvent("door_bars_open");
                }

                game.ChapterThree.ChapterBooleans["gauntletTwoCleared"] = true;
            }

            // Door state is recomputed from the flag every frame.
            if (game.ChapterThree.ChapterBooleans["gauntletTwoCleared"])
            {
                toMapOne.IsUseable = true; toMapThree.IsUseable = true;
            }
            else
            {
                toMapThree.IsUseable = false;

                // The entry door stays usable until any foe has lost health, then bars with a
                // sound and a shake. The IsUseable guard keeps this from running again on later
                // frames.
                if (toMapOne.IsUseable)
                {
                    foreach (Enemy e in enemiesInMap)
                    {
                        if (e.Health < e.MaxHealth)
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Clear();
                            Chapter.effectsManager.fButtonRecs.Clear();
                            Sound.PlayGlobalSoundEvent("door_bars_close");
                            game.Camera.ShakeCamera(5, 15f, false);
                            toMapOne.IsUseable = false;
                            break;
                        }
                    }
                }
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Re-applies a camera Y lock of 450 every frame.
            SetCameraLockY(450);
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The doors sit at X 860 and 1464 on the first platform.
            toMapOne = new Portal((860), (platforms[0]), this.MapName, Portal.DoorType.Door);
            toMapThree = new Portal((1464), (platforms[0]), this.MapName, Portal.DoorType.Door);

        }
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs each local door with the partner room's static portal, so those rooms'
            // SetPortals must already have run.
            portals.Add(toMapOne, GauntletMapOne.toMapTwo);
            portals.Add(toMapThree, GauntletMapThree.toMapTwo);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            s.Draw(torch, new Vector2(1896, mapRec.Y + 461), Color.White);
            s.Draw(torch, new Vector2(528, mapRec.Y + 461), Color.White);
            // Bars are drawn 34 px right of each door's X (860 to 894, 1464 to 1498) at a fixed Y
            // of 459.
            if (!toMapOne.IsUseable) { s.Draw(doorBars, new Vector2(894, 459), Color.White); }
            if (!toMapThree.IsUseable) { s.Draw(doorBars, new Vector2(1498, 459), Color.White); }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // After the base pass, a separate camera-space batch draws the foreground objects and
            // then the foreground art stretched over mapRec.
            s.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            s.End();
        }
    }
}
