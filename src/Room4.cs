/*
 * Builds and runs a long castle hall that scrolls vertically: the constructor lays out platforms,
 * bounds, NPCs, portals, torches, breakable barrels and tables, and a mimic chest, all at fixed
 * coordinates relative to mapRec. LoadContent must run before any Draw call, because it loads the
 * textures the draw methods use and adds the background image. Each time the player enters,
 * ResetMapAssetsOnEnter re-arms the mimic until a chapter flag records that it was killed. Drawing
 * happens in three passes: sky and moon under two different camera transforms, then the base scene
 * with torch sprites on top, then foreground objects and the foreground overlay.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace CynoNix
{
    class Room4 : MapClass
    {
        /// <summary>
        /// These portals are public and static so that other rooms' SetDestinationPortals can pair
        /// with them; SetPortals replaces them with new instances on every call.
        /// </summary>
        public static Portal toRoom2;
        public static Portal toTower;
        Texture2D sky;
        Texture2D torch;
        Texture2D foreground;
        Texture2D moon;

        /// <summary>
        /// Each sprite sits 17 px right of and 85 px below its PyramidTorch; for example, the torch
        /// object at (646, 397) pairs with the sprite at (663, 482).
        /// </summary>
        List<Vector2> torchPositions;

        /// <summary>
        /// The mimic is held here as well as in treasureChests so that ResetMapAssetsOnEnter can
        /// reset it directly.
        /// </summary>
        TreasureChest mimic;

        float doorAlpha = 1f;
        public Room4(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            // The map height is 1200, but mapRec is only 852 tall; since mapRec.Y is 0, every
            // "mapRec.Y + n" coordinate below is in effect absolute, and changing mapRec.Y would
            // shift all of them together.
            mapHeight = 1200;
            mapWidth = 4096;
            mapName = "Room 4";
            displayName = "Dead End";
            mapRec = new Rectangle(0, 0, mapWidth, 852);
            this.zoomLevel = 0.95f;

            this.enemyAmount = 0;
            this.yScroll = true;

            // AddPlatforms has to run before the mimic is created, because the mimic's y comes
            // from platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            interactiveObjects.Add("1", new PyramidTorch(646, mapRec.Y + 397, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("2", new PyramidTorch(1267, mapRec.Y + 397, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("3", new PyramidTorch(2096, mapRec.Y + 397, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("4", new PyramidTorch(3075, mapRec.Y + 397, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("5", new PyramidTorch(3849, mapRec.Y + 397, PyramidTorch.FireColor.orange, true, 0.7f));

            //first barrel cluster
            interactiveObjects.Add("6", new Barrel(game, 494, mapRec.Y + 576, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("7", new Barrel(game, 601, mapRec.Y + 576, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("8", new Barrel(game, 548, mapRec.Y + 589, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));

            //second barrel cluster
            interactiveObjects.Add("9", new Barrel(game, 1424, mapRec.Y + 576, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("10", new Barrel(game, 1354, mapRec.Y + 589, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("11", new Barrel(game, 1540, mapRec.Y + 576, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));

            //tables
            interactiveObjects.Add("12", new Barrel(game, 1768, mapRec.Y + 598, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("13", new Barrel(game, 2419, mapRec.Y + 601, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("14", new Barrel(game, 2747, mapRec.Y + 598, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("15", new Barrel(game, 3397, mapRec.Y + 594, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.96f, false, Barrel.BarrelType.table, true));

            //third barrel cluster
            interactiveObjects.Add("16", new Barrel(game, 2019, mapRec.Y + 630, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("17", new Barrel(game, 2136, mapRec.Y + 630, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("18", new Barrel(game, 2252, mapRec.Y + 630, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));



            torchPositions = new List<Vector2>()
            {
                new Vector2(663, mapRec.Y + 482),
                new Vector2(1284, mapRec.Y + 482),
                new Vector2(2112, mapRec.Y + 482),
                new Vector2(3091, mapRec.Y + 482),
                new Vector2(3866, mapRec.Y + 482)
            };

            // The mimic stands on the first platform's top at x 3526 and holds no item object; its
            // drops come from the flags set below.
            mimic = new TreasureChest(3526, platforms[0].RecY, player, 0f, null, this)
            { isMimic = true, dropCasserole = true, dropKey = true, };

            treasureChests.Add("1", mimic);

            // Shifts the camera upward by 165 px for this map.
            cameraOffset.Y = -165f;

            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            background.Add(content.Load<Texture2D>("Maps\\Literature\\Room4\\background"));
            torch = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");
            foreground = content.Load<Texture2D>("Maps\\Literature\\Room4\\foreground");
            sky = content.Load<Texture2D>("Maps\\Literature\\Room4\\sky");
            moon = content.Load<Texture2D>("Maps\\Literature\\Room4\\moon");
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

            // A mimic the player has opened and emptied reappears closed and visible on the next
            // entry; once the "killedMimic" flag is true, it stays empty for good.
            if (!game.ChapterThree.ChapterBooleans["killedMimic"] && mimic.Empty)
            {
                mimic.isHidden = false;
                mimic.Empty = false;
                mimic.Opened = false;
            }
        }


        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayBackgroundMusic()
        {
            // Update calls this every frame, not once when the player enters.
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
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            // The mimic's enemy content is loaded together with the base enemy data, so the chest
            // can fight when opened.
            EnemyContentLoader.MimicEnemy(content);
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            
        }
        public override void SetPortals()
        {
            base.SetPortals();
            // Both doors stand at the same height (y 746), 659 px apart, and both give "Room 4" as
            // their name.
            toTower = new Portal(940, mapRec.Y + 746, "Room 4", Portal.DoorType.Door);
            toRoom2 = new Portal(281 , mapRec.Y + 746, "Room 4", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // This reads static portals that other rooms set, so those rooms' SetPortals must
            // already have run, or the pairing will hold a null.
            portals.Add(toRoom2, Room2.toRoom4);
            portals.Add(toTower, TheTower.toToaster);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The loop variable named torch hides the texture field of the same name, which is why
            // the texture is reached through this.torch.
            foreach (Vector2 torch in torchPositions)
            {
                s.Draw(this.torch, torch, Color.White);
            }
            
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            
            // Foreground objects are drawn first, and the full-map foreground image is then drawn
            // over them in the same batch.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, transformMatrix: camera.Transform);
            DrawForegroundObjects(s);
            s.Draw(foreground, mapRec, Color.White);

            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // The sky fills mapRec with factor 1f, while the moon uses 0.75f in a separate batch,
            // so the two are drawn under different camera transforms.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, transformMatrix: camera.GetTransform(1f, this, game));
            s.Draw(sky, mapRec, Color.White);

            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, transformMatrix: camera.GetTransform(0.75f, this, game));
            s.Draw(moon, new Vector2(2074, mapRec.Y + 97), Color.White);

            s.End();
        }
    }
}
