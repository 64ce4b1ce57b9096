/*
 * Defines the second 1280×720 treasure room off NotABattlefield: two chests with no captor, under
 * the same scrolling two-layer parallax backdrop as the left room. UpdateMapAnimations lowers two
 * offsets each tick. DrawBackgroundAndParallax feeds them, halved for the far layer, into source
 * rectangles drawn with a wrapping sampler.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Steamworks;

namespace CynoNix
{
    public class NotABattlefieldTreasureRoomRight : MapClass
    {
        public NotABattlefieldTreasureRoomRight(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapWidth = 1280;
            mapHeight = 720;
            mapName = "Not a Battlefield Treasure Room Right";
            displayName = "Treasure Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 6;
            yScroll = false;
            zoomLevel = 1f;

            // SetPortals reads platforms[0], so platforms are added first.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // The chests use the left room's positions (x 557 and 827, y 645) and are added
            // directly, with no ImprisonChest call.
            treasureChests.Add("1", new TreasureChest(557, mapRec.Y + 455 + 190, player, 64.25f,
                new TimeKnightsHourglass(), this, false));
            treasureChests.Add("2", new TreasureChest(827, mapRec.Y + 455 + 190, player, 0,
                new TimeKnightSpearWeapon(), this, false));
        }

        public static Portal toLastMap;

        private Texture2D parallax1;
        private Texture2D parallax2;

        private float posX;
        private float posY;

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

            // Equal steps on both axes scroll the layers diagonally: 1.5 source pixels per tick
            // for parallax1, and about 0.75 for parallax2 once halved and truncated.
            posX -= 1.5f;
            posY -= 1.5f;
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // At x 175 on platforms[0]; SetDestinationPortals pairs it with
            // NotABattlefield.toTreasureRoomRight.
            toLastMap = new Portal(175, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toLastMap, NotABattlefield.toTreasureRoomRight);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // Both layers use the same 0.4 transform factor; only their source offsets differ.
            s.Begin(transformMatrix: camera.GetTransform(0.4f, this, game),
                samplerState: SamplerState.LinearWrap);

            s.Draw(parallax2, new Vector2(0, 0), new Rectangle((int) (posX / 2), (int) (posY / 2), MapWidth, MapHeight),
                Color.White);

            s.End();

            s.Begin(transformMatrix: camera.GetTransform(0.4f, this, game),
                samplerState: SamplerState.LinearWrap);

            s.Draw(parallax1, new Vector2(0, 0), new Rectangle((int) posX, (int) posY, MapWidth, MapHeight), Color.White);

            s.End();
        }
    }
}
