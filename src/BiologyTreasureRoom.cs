/*
 * A small treasure room, 1280 by 720, with no enemies placed by code, no ambience and no music. It
 * holds a locker combo, a textbook, a chest that drops a ruby, and a portal back to Biology 101.
 * Two tiling parallax layers drift diagonally behind it at different speeds, driven by the offsets
 * advanced in UpdateMapAnimations.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class BiologyTreasureRoom : MapClass
    {
        public static Portal toBiology101;

        Texture2D parallax1;
        Texture2D parallax2;

        /// <summary>
        /// Scroll offsets for the parallax source rectangles; they only decrease, 1.5 per frame.
        /// </summary>
        float posX, posY;

        public BiologyTreasureRoom(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapWidth = 1280;
            mapHeight = 720;

            mapName = "Biology Treasure Room";
            displayName = "Treasure Room";

            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 6;
            yScroll = false;
            zoomLevel = 1f;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Both collectibles sit at y 828 - 404 = 424.
            collectibles.Add("1", new LockerCombo(963, 828 - 404, "Abby", game, true));
            collectibles.Add("2", new Textbook(376, 828 - 404, 0, false));

            treasureChests.Add("1", new TreasureChest(557, mapRec.Y + 645, player, 13.64f,
                new EnemyDrop("Ruby"), this));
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
            // The offsets grow more negative forever; the wrap sampler in the draw call turns them
            // into endless tiling.
            posX -= 1.5f;
            posY -= 1.5f;
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toBiology101 = new Portal(175, platforms[0], "Biology Treasure Room", Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toBiology101, Biology101.toTreasureRoom);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // LinearWrap lets the source rectangle run outside the texture, so negative offsets
            // tile it. The far layer uses half the offset, so it moves at 0.75 per frame against
            // 1.5 for the near layer. Casting to int truncates toward zero: -1.5 becomes -1.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.4f, this, game));
            s.Draw(parallax2, new Vector2(0, 0), new Rectangle((int)(posX / 2), (int)(posY / 2), MapWidth, MapHeight), Color.White);
            s.End();

            // The near layer is drawn second, so it covers the far one.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.4f, this, game));
            s.Draw(parallax1, new Vector2(0, 0), new Rectangle((int)(posX), (int)(posY), MapWidth, MapHeight), Color.White);
            s.End();
        }
    }
}
