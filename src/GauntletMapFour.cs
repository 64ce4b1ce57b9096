/*
 * Runs an arena room whose wave is three ceiling cannons and two Death Drives. On an uncleared
 * visit with an empty list, Update adds the cannons with staggered TimeBeforeSpawn values, and
 * RespawnGroundEnemies adds a Death Drive at each end of the floor. Spawning stops once five foes
 * are listed. When they are all gone, the gauntletFourCleared flag is set with a shake and a door
 * sound. That flag keeps both doors open on every later visit. Until it is set, the door toward
 * GauntletEnd stays barred, and the door back to room three bars when any foe is hurt.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace CynoNix
{
    class GauntletMapFour : MapClass
    {
        //Portals
        public static Portal toMapFive;
        /// <summary>
        /// Both portals are static so room three and GauntletEnd can link to them. Each constructor
        /// call replaces them, so linking needs every room built first.
        /// </summary>
        public static Portal toMapThree;

        // important textures and rectangles
        Texture2D torch;
        Texture2D foreground;
        Texture2D doorBars;

        public GauntletMapFour(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 1230;
            mapWidth = 2500;
            mapName = "Gauntlet Map Four";
            displayName = "Nondescript Room";
            // mapRec is 885 tall, not mapHeight's 1230. Props, cannons and the foreground art are
            // placed against it.
            mapRec = new Rectangle(0, 0, mapWidth, 885);
            // Five is three cannons plus two Death Drives. RespawnGroundEnemies has no cap of its
            // own and adds two per call, so this count is what stops further spawns.
            enemyAmount = 5;
            yScroll = true;
            zoomLevel = .84f;
            // AddPlatforms must run before SetPortals, which places both doors on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // INTERACTIVE OBJECTS: 
            interactiveObjects.Add("1", new PyramidTorch(1880, mapRec.Y + 375, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("2", new PyramidTorch(512, mapRec.Y + 375, PyramidTorch.FireColor.orange, true, .7f));

            interactiveObjects.Add("3", new Barrel(game, 75, mapRec.Y + 411, Game1.interactiveObjects["Barrel"], true, 2, new int[] {5,4}, 2.36f, false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("4", new Barrel(game, 1039, mapRec.Y + 416, Game1.interactiveObjects["Barrel"], true, 2, new int[] {5,4}, 2.36f, false, Barrel.BarrelType.armor, true));
            interactiveObjects.Add("5", new Barrel(game, 1303, mapRec.Y + 416, Game1.interactiveObjects["Barrel"], true, 2, new int[] {5,4}, 2.36f, false, Barrel.BarrelType.armor, true));

            interactiveObjects.Add("6", new Barrel(game, 2123, mapRec.Y + 610, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("7", new Barrel(game, 2202, mapRec.Y + 628, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("8", new Barrel(game, 2321, mapRec.Y + 618, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));



            // MUSIC:
            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");

            background.Add(content.Load<Texture2D>(@"Maps\Literature\GauntletRoom\background"));
            doorBars = content.Load<Texture2D>(@"Maps\Literature\TrollHall\Door Bars");
            torch = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");
            foreground = content.Load<Texture2D>(@"Maps\Literature\GauntletRoom\foreground");
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            // Re-arms spawning on each entry, so the empty list before the wave appears is not
            // read as a clear.
            spawnEnemies = true;
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.DeathDriveEnemy(content);
            EnemyContentLoader.MikeChipEnemy(content);
            EnemyContentLoader.MovingCannonEnemy(content);
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            // Both Death Drives stand on platforms[0], with their bottom 1 px above its top, one
            // at X 18 and one at X 2038. For example, a platform top at 800 and a 100 px tall
            // drive give Y 699.
            DeathDrive d = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.medium, 5,null);
            monsterY = platforms[0].Rec.Y - d.Rec.Height - 1;
            d.Position = new Vector2(18, monsterY);
            d.Hostile = true;
            DeathDrive d2 = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.medium, 5, null);
            d2.Position = new Vector2(2038, platforms[0].Rec.Y - d2.Rec.Height - 1);
            d2.Hostile = true;
            AddEnemyToEnemyList(d);
            AddEnemyToEnemyList(d2);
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
            PlayBackgroundMusic();
            PlayAmbience();

            // Spawns only while the room is uncleared and spawning is armed. The cannons are added
            // only when the list is empty, arriving 20, 40 and 60 apart by TimeBeforeSpawn, and
            // then the two Death Drives follow.
            if (!game.ChapterThree.ChapterBooleans["gauntletFourCleared"] && spawnEnemies)
            {
                if (enemiesInMap.Count == 0)
                {
                    CeilingCannon c1 = new CeilingCannon(new Vector2(694, mapRec.Y + 85), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.poison, 0);
                    CeilingCannon c2 = new CeilingCannon(new Vector2(1129, mapRec.Y + 85), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.poison, 0);
                    CeilingCannon c3 = new CeilingCannon(new Vector2(1547, mapRec.Y + 85), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.poison, 0);
                    c1.TimeBeforeSpawn = 20; c2.TimeBeforeSpawn = 40; c3.TimeBeforeSpawn = 60;
                    AddEnemyToEnemyList(c1); AddEnemyToEnemyList(c2); AddEnemyToEnemyList(c3);
                }
                RespawnGroundEnemies();
            }
            // Runs after the spawn step in the same frame, so spawning stops on the frame the list
            // reaches five.
            if (enemiesInMap.Count >= enemyAmount)
            {
                spawnEnemies = false;
            }
            // The room counts as cleared only after spawning has stopped and every foe is gone.
            // The shake and door sound play only on the frame the flag first flips.
            if (enemiesInMap.Count == 0 && !spawnEnemies)
            {
                if (!game.ChapterThree.ChapterBooleans["gauntletFourCleared"])
                {
                    game.Camera.ShakeCamera(5, 15f, false);
                    Sound.PlayGlobalSoundEvent("door_bars_open");
                }
                game.ChapterThree.ChapterBooleans["gauntletFourCleared"] = true;
            }

            // Door state is rebuilt from the flag every frame.
            if (game.ChapterThree.ChapterBooleans["gauntletFourCleared"])
            {
                toMapThree.IsUseable = true; toMapFive.IsUseable = true;
            }
            else
            {
                // The door toward GauntletEnd stays barred throughout an uncleared fight.
                toMapFive.IsUseable = false;

                // The door back to room three stays usable until any foe has lost health, then
                // bars with a sound and a shake. The IsUseable guard keeps this from running again
                // on later frames.
                if (toMapThree.IsUseable)
                {
                    foreach (Enemy e in enemiesInMap)
                    {
                        if (e.Health < e.MaxHealth)
                        {

                            Chapter.effectsManager.foregroundFButtonRecs.Clear();
                            Chapter.effectsManager.fButtonRecs.Clear();
                            Sound.PlayGlobalSoundEvent("door_bars_close");
                            game.Camera.ShakeCamera(5, 15f, false);
                            toMapThree.IsUseable = false;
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
            toMapThree = new Portal((860), (platforms[0]), this.MapName, Portal.DoorType.Door);
            // The back door sits at X 860 and the forward door at X 1464, both on the first
            // platform.
            toMapFive = new Portal((1464), (platforms[0]), this.MapName, Portal.DoorType.Door);

        }
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // The forward door links to GauntletEnd's toMapFour and the back door to
            // GauntletMapThree's toMapFour. Both partners must exist before this runs.
            portals.Add(toMapFive, GauntletEnd.toMapFour);
            portals.Add(toMapThree, GauntletMapThree.toMapFour);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            s.Draw(torch, new Vector2(1896, mapRec.Y + 461), Color.White);
            s.Draw(torch, new Vector2(528, mapRec.Y + 461), Color.White);
            // Bars are drawn 34 px right of each door's X (860 to 894, 1464 to 1498) at a fixed Y
            // of 459.
            if (!toMapThree.IsUseable) { s.Draw(doorBars, new Vector2(894, 459), Color.White); }
            if (!toMapFive.IsUseable) { s.Draw(doorBars, new Vector2(1498, 459), Color.White); }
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
