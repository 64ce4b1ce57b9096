/*
 * Runs a fixed one-screen treasure room with a textbook, two chests and one portal back to the
 * computer lab. `UpdateMapAnimations` moves two scroll offsets by 1.5 each call.
 * `DrawBackgroundAndParallax` uses those offsets as source rectangles on two wrapped textures, so
 * the backdrop drifts diagonally, with the back layer at half speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Steamworks;
using System.Collections.Generic;

namespace CynoNix
{
    public class CompSciTreasureRoom : MapClass
    {
        public static Portal toCompSci;
        Texture2D parallax1, parallax2;
        /// <summary>
        /// These offsets only ever decrease and are never reset, so they grow more negative for as
        /// long as the room updates.
        /// </summary>
        private float posX, posY;

        public CompSciTreasureRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            // With `yScroll` off and the map exactly 1280x720, the room never scrolls vertically.
            MapWidth = 1280; MapHeight = 720; mapName = "Comp Sci Treasure Room"; displayName = "Treasure Room"; mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 6;
            yScroll = false;
            zoomLevel = 1f;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            collectibles.Add("1", new Textbook(1070, 424, 0, true));
            // With `mapRec.Y` at 0, both chests sit at y = 455 + 190 = 645.
            treasureChests.Add("1", new TreasureChest(557, mapRec.Y + 455 + 190, player, 0, new LabCoatPlus(), this, false));
            treasureChests.Add("2", new TreasureChest(827, mapRec.Y + 455 + 190, player, 0, new ShadowHand(), this, false));
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>("Maps\\TreasureRoom\\background"));
            parallax1 = content.Load<Texture2D>("Maps\\TreasureRoom\\parallax");
            parallax2 = content.Load<Texture2D>("Maps\\TreasureRoom\\parallax2");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        /// <summary>
        /// Left empty, so the room plays no ambience or music of its own.
        /// </summary>
        public override void PlayAmbience()
        {
        }

        public override void PlayBackgroundMusic()
        {
        }

        public override void Update()
        {
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // After 100 calls both offsets are -150. `parallax1` then samples from -150 and
            // `parallax2` from -75.
            posX -= 1.5f;
            posY -= 1.5f;
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toCompSci = new Portal(175, platforms[0], "Comp Sci Treasure Room", Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // This pairs with `ComputerScience103.toCOmpSciTreasureRoom`, which links back to this
            // portal.
            portals.Add(toCompSci, ComputerScience103.toCOmpSciTreasureRoom);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // `LinearWrap` makes source coordinates outside the texture repeat it, so negative,
            // ever-growing offsets still tile.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.4f, this, game)); //Create 2nd sprite batch. This one will be effected by the camera
            // The cast happens before the division, so the integer division truncates toward zero:
            // -3.7 becomes -3, then -1.
            s.Draw(parallax2, new Vector2(0, 0), new Rectangle((int)posX / 2, (int)posY / 2, MapWidth, MapHeight), Color.White);
            s.End(); //End of drawing relating to PARALLAX BACKGROUND
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.4f, this, game)); //Create 2nd sprite batch. This one will be effected by the camera
            s.Draw(parallax1, new Vector2(0, 0), new Rectangle((int)posX, (int)posY, MapWidth, MapHeight), Color.White);
            s.End(); //End of drawing relating to PARALLAX BACKGROUND
        }
    }
}
