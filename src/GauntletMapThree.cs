/*
 * Runs a two-foe arena room. When the room is uncleared and empty, LoadEnemyData loads Lord
 * Glockenspiel content and places two of them at opposite ends, with no spawn poof. Update has no
 * spawn step of its own: ResetMapAssetsOnEnter arms spawnEnemies, and it drops once the list holds
 * both foes. When the list empties after that, the gauntletThreeCleared chapter flag is set with a
 * shake and a door sound, and from then on both portals stay open. Until then the far door is
 * barred, and the near door bars as soon as either foe is hurt.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace CynoNix
{
    class GauntletMapThree : MapClass
    {
        public static Portal toMapTwo;
        /// <summary>
        /// Both portals are static so rooms two and four can link to them. Each constructor call
        /// replaces them, so linking needs every gauntlet room built first.
        /// </summary>
        public static Portal toMapFour;

        // important textures and rectangles
        Texture2D torch;
        Texture2D foreground;
        Texture2D doorBars;


        public GauntletMapThree(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 1230;
            mapWidth = 2500;
            mapName = "Gauntlet Map Three";
            displayName = "Nondescript Room";
            // mapRec is 885 tall, not mapHeight's 1230. Props, foes and the foreground art are
            // placed against it.
            mapRec = new Rectangle(0, 0, mapWidth, 885);
            // Two is the pair of Glockenspiel foes that LoadEnemyData adds. spawnEnemies stays
            // true until the list holds that many.
            enemyAmount = 2;
            yScroll = true;
            zoomLevel = .84f;
            // AddPlatforms must run before SetPortals, which places both doors on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            enemyNamesAndNumberInMap.Add("Pogo the Mouse", 0);
            

            // INTERACTIVE OBJECTS: 
            interactiveObjects.Add("1", new PyramidTorch(1880, mapRec.Y + 375, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("2", new PyramidTorch(512, mapRec.Y + 375, PyramidTorch.FireColor.orange, true, .7f));

            interactiveObjects.Add("3", new Barrel(game, 1006, mapRec.Y + 456, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("4", new Barrel(game, 703, mapRec.Y + 456, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("5", new Barrel(game, 1612, mapRec.Y + 456, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("6", new Barrel(game, 1307, mapRec.Y + 456, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("7", new Barrel(game, 92, mapRec.Y + 660, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("8", new Barrel(game, 193, mapRec.Y + 656, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("9", new Barrel(game, 1967, mapRec.Y + 611, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("10", new Barrel(game, 2046, mapRec.Y + 629, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("11", new Barrel(game, 2165, mapRec.Y + 619, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));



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
            // Re-arms the spawn gate on each entry, so the empty list seen before the two foes
            // arrive is not taken as a cleared room.
            spawnEnemies = true;
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.XylophoneEnemy(content);

            // Adds the pair only on an uncleared visit with an empty list. A return after clearing
            // brings no foes back, and a list that still holds foes is not doubled.
            if (!game.ChapterThree.ChapterBooleans["gauntletThreeCleared"] && enemiesInMap.Count == 0)
            {
                // Placed at X -20 and 2050, near opposite ends of the 2500 px room, both at
                // mapRec.Y + 450.
                LordXylophone x1 = new LordXylophone(new Vector2(-20, mapRec.Y + 450), "Lord Glockenspiel", game, ref player, this, false, Enemy.EnemyLevel.medium);
                LordXylophone x2 = new LordXylophone(new Vector2(2050, mapRec.Y + 450), "Lord Glockenspiel", game, ref player, this, false, Enemy.EnemyLevel.medium);
                x2.canDoMiddleBarrage = false;
                // Both appear without the poof effect.
                x1.SpawnWithPoof = false; x2.SpawnWithPoof = false;
                AddEnemyToEnemyList(x1);
                AddEnemyToEnemyList(x2);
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
            PlayBackgroundMusic();
            PlayAmbience();

            // Stops the gate once both foes are listed. Only after that can an empty list count as
            // a clear.
            if(enemiesInMap.Count >= enemyAmount)
            {
               spawnEnemies = false;
            }
            // The shake and door sound play only on the frame the flag flips from false to true.
            // Later frames just set it again.
            if (enemiesInMap.Count == 0 && !spawnEnemies)
            {
                if(!game.ChapterThree.ChapterBooleans["gauntletThreeCleared"])
                {
                    game.Camera.ShakeCamera(5, 15f, false);
                    Sound.PlayGlobalSoundEvent("door_bars_open");
                }
              
               game.ChapterThree.ChapterBooleans["gauntletThreeCleared"] = true;
            }

            // Door state is rebuilt from the flag every frame, so a cleared room opens both doors
            // on any later visit.
            if(game.ChapterThree.ChapterBooleans["gauntletThreeCleared"])
            {
                toMapTwo.IsUseable = true; toMapFour.IsUseable = true;
            }
            else
            {
                // The door toward room four stays barred throughout an uncleared fight.
                toMapFour.IsUseable = false;

                // The door back to room two stays usable until either foe has lost health, then
                // bars with a sound and a shake. The IsUseable guard keeps this from running again
                // on later frames.
                if (toMapTwo.IsUseable)
                {
                    foreach (Enemy e in enemiesInMap)
                    {
                        if(e.Health < e.MaxHealth)
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Clear();
                            Chapter.effectsManager.fButtonRecs.Clear();
                    Sound.PlayGlobalSoundEvent("door_bars_close");
                    game.Camera.ShakeCamera(5, 15f, false);
                   toMapTwo.IsUseable = false;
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
            toMapTwo = new Portal((860), (platforms[0]), this.MapName, Portal.DoorType.Door);
            toMapFour = new Portal((1464), (platforms[0]), this.MapName, Portal.DoorType.Door);
       
        }
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs each local door with the static portal of room two or room four, so those
            // portals must already exist.
            portals.Add(toMapTwo, GauntletMapTwo.toMapThree);
            portals.Add(toMapFour, GauntletMapFour.toMapThree);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            s.Draw(torch, new Vector2(1896, mapRec.Y + 461), Color.White);
            s.Draw(torch, new Vector2(528, mapRec.Y + 461), Color.White);
            // Bars are drawn 34 px right of each door's X (860 to 894, 1464 to 1498) at a fixed Y
            // of 459.
            if (!toMapTwo.IsUseable) { s.Draw(doorBars, new Vector2(894, 459), Color.White); }
            if (!toMapFour.IsUseable) { s.Draw(doorBars, new Vector2(1498, 459), Color.White); }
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
