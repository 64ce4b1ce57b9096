/*
 * Sets up a quiet treasure room holding a textbook and two treasure chests. It spawns no enemies
 * of its own and plays no music or ambience. Behind the base background, two texture layers scroll
 * diagonally at different speeds, driven by offsets that UpdateMapAnimations lowers every frame.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static CynoNix.Platform;

namespace CynoNix
{
    public class FrankensteinTreasureRoom : MapClass
    {
        public static Portal toHallway;

        private Texture2D parallax1, parallax2;
        /// <summary>
        /// Scroll offsets into the parallax textures. They only ever decrease, by 1.5 per frame
        /// each.
        /// </summary>
        private float posX, posY;

        public FrankensteinTreasureRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapWidth = 1280;
            mapHeight = 720;
            mapName = "Frankenstein Treasure Room";
            displayName = "Treasure Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 6;
            yScroll = false;
            zoomLevel = 1f;

            // AddPlatforms must come first, because SetPortals builds the exit on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            collectibles.Add("1", new Textbook(1070, 424, 0, true));
            // Both chests stand at y 455 + 190 = 645.
            treasureChests.Add("1", new TreasureChest(557, mapRec.Y + 455 + 190, player, 0.64f, new EighthOfButter(), this, false));
            treasureChests.Add("2", new TreasureChest(827, mapRec.Y + 455 + 190, player, 0f, new RoyalArmor(), this, false));
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            background.Add(content.Load<Texture2D>(@"Maps\TreasureRoom\background"));
            parallax1 = content.Load<Texture2D>(@"Maps\TreasureRoom\parallax");
            parallax2 = content.Load<Texture2D>(@"Maps\TreasureRoom\parallax2");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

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

                // The offsets grow more negative without limit. The wrapping sampler in
                // DrawBackgroundAndParallax turns any value into a repeating tile.
                posX -= 1.5f;
                posY -= 1.5f;
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The exit at x 175 uses DoorType.none.
            toHallway = new Portal(175, platforms[0], "Frankenstein Treasure Room", Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toHallway, FrankensteinsCastle.toTreasureRoom);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // LinearWrap repeats the texture where the source rectangle runs past its edges, which
            // is what lets the negative offsets scroll endlessly.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.4f, this, game));

            // Halving the offsets makes this layer move at half speed. After 100 frames, posX is
            // -150 and this layer's source x is -75.
            s.Draw(parallax2, new Vector2(0, 0), new Rectangle((int)(posX / 2), (int)(posY / 2), MapWidth, MapHeight), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.4f, this, game));
            // The full-speed layer is drawn second, so it sits in front of parallax2.
            s.Draw(parallax1, new Vector2(0, 0), new Rectangle((int)posX, (int)posY, MapWidth, MapHeight), Color.White);
            s.End();
        }
    }
}
