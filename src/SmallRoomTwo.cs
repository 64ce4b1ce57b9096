/*
 * Builds a 2500 by 885 room reached only from the troll hallway, with three orange torches, six
 * barrels, a table and two candelabra. The background and foreground art are drawn mirrored with
 * SpriteEffects.FlipHorizontally, with the unflipped sky behind them, and three torch sprites are
 * drawn at fixed spots in the map pass. UpdateMapAnimations eases the camera offset upward while
 * the player is in the left part of the room and back to zero on the right. The room's one door is
 * a public static that TrollHall pairs with its own small-room door.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class SmallRoomTwo : MapClass
    {
        public static Portal toHallway;
        Texture2D backgroundTexture;
        Texture2D foreground;
        Texture2D torch;
        Texture2D sky;
        public SmallRoomTwo(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1230;
            mapWidth = 2500;
            mapName = "Small Room Two";
            displayName = "Nondescript Room";
            // mapRec is what the sky and the art are stretched over, and with Y 0 every mapRec.Y +
            // n below is just n.
            mapRec = new Rectangle(0, 0, mapWidth, 885);
            zoomLevel = .95f;
            enemyAmount = 0;
            yScroll = true;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            interactiveObjects.Add("1", new PyramidTorch(2032, mapRec.Y + 475, PyramidTorch.FireColor.orange, true,.7f));
            interactiveObjects.Add("2", new PyramidTorch(1509, mapRec.Y + 311, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("3", new PyramidTorch(644, mapRec.Y + 292, PyramidTorch.FireColor.orange, true, .7f));
            // These six barrels pass true as the ninth argument, where the hallway barrels pass
            // false. The table and the candelabra differ from them in the int array, the float and
            // the last flag.
            interactiveObjects.Add("4", new Barrel(game, 1947, mapRec.Y + 711, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("5", new Barrel(game, 1755, mapRec.Y + 596, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("6", new Barrel(game, 311, mapRec.Y + 531, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("7", new Barrel(game, 459, mapRec.Y + 531, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("8", new Barrel(game, 311, mapRec.Y + 404, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("9", new Barrel(game, 65, mapRec.Y + 531, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel, true));


            interactiveObjects.Add("10", new Barrel(game, 2111, mapRec.Y + 689, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.table,false));
            interactiveObjects.Add("11", new Barrel(game, 90, mapRec.Y + 341, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, false));
            interactiveObjects.Add("12", new Barrel(game, 1098, mapRec.Y + 341, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra, false));





            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            backgroundTexture = MapClass.content.Load<Texture2D>("Maps\\Literature\\SmallRoom\\background");
            torch = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");
            foreground = content.Load<Texture2D>("Maps\\Literature\\SmallRoom\\foreground");
            sky = content.Load<Texture2D>("Maps\\Literature\\LargeRoom\\sky");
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

        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Left of X 1752, the offset drops by 2 per update until it is no longer above -150;
            // from 0 that takes 75 updates and lands exactly on -150. Elsewhere it climbs by 2 per
            // update back to exactly 0, so the change is gradual both ways.
            if(player.VitalRec.X < 1752)
            {
                if(cameraOffset.Y > -150)
                {
                    cameraOffset.Y -= 2;
                }
            }else if (cameraOffset.Y < 0)
            {
                cameraOffset.Y += 2;
            }

        }

        
        public override void SetPortals()
        {
            base.SetPortals();
            // X is 2500 - 94 - game.portalSize.X, so a span game.portalSize.X wide ends at 2406,
            // 94 pixels short of the right edge. The value follows mapWidth and portalSize.
            toHallway = new Portal(mapWidth - 94 - (int)game.portalSize.X, platforms[0], "Small Room Two", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // This pairs with TrollHall.tosmallRoom, which TrollHall pairs back to this door;
            // TrollHall disables that door while its fight runs.
            portals.Add(toHallway, TrollHall.tosmallRoom);
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The torch sprites use plain coordinates with no mapRec.Y term. Each sits 17 pixels
            // right of a PyramidTorch and below it, e.g. 2049, 560 against the torch at 2032, 475.
            s.Draw(torch, new Vector2(2049, 560), Color.White);
            s.Draw(torch, new Vector2(1526, 378), Color.White);
            s.Draw(torch, new Vector2(661, 378), Color.White);
        }
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            // The foreground is stretched over mapRec with the same horizontal flip as the
            // background texture.
            s.Draw(foreground, mapRec, null, Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // This override does not call base. The sky is drawn first and unflipped, then the
            // mirrored background over it, both with camera.GetTransform(1, ...).
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(sky, mapRec, Color.White);
            s.Draw(backgroundTexture, mapRec, null, Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
            s.End();
        }
    }
}
