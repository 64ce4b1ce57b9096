/*
 * Defines a small 1280×720 treasure room reached from NotABattlefield, with two chests both locked
 * to one captor creature. Its only per-frame work is in UpdateMapAnimations, which slides two
 * scroll offsets. DrawBackgroundAndParallax feeds those offsets, with a wrapping sampler, into two
 * tiled parallax layers that scroll at different speeds. The music and ambience overrides are
 * empty, so the calls in Update do nothing here.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Steamworks;

namespace CynoNix
{
    public class NotABattlefieldTreasureRoomLeft : MapClass
    {
        public NotABattlefieldTreasureRoomLeft(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapWidth = 1280;
            mapHeight = 720;
            mapName = "Not a Battlefield Treasure Room Left";
            displayName = "Treasure Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 6;
            yScroll = false;
            zoomLevel = 1f;

            // AddPlatforms has to come before SetPortals, whose portal stands on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Created before the chests because ImprisonChest takes it by reference.
            hammelt = new RogueHamMelt(714, mapRec.Y + 286, player, false, new List<string>(),
                4, Skill.SkillTag.Stun, Skill.SkillTier.Excellent, false, true);
            interactiveObjects.Add("1", hammelt);

            // Both chests sit at y 455 + 190 = 645, 270 pixels apart. The first passes 250 and the
            // second 0 for the same argument.
            chest1 = new TreasureChest(557, mapRec.Y + 455 + 190, player, 250,
                new Textbook(true), this, false);
            chest2 = new TreasureChest(827, mapRec.Y + 455 + 190, player, 0,
                new EnemyDrop("Diamond", new Rectangle()), this, false);

            // The one creature is passed to both chests.
            chest1.ImprisonChest(ref hammelt);
            chest2.ImprisonChest(ref hammelt);

            treasureChests.Add("1", chest1);
            treasureChests.Add("2", chest2);
        }

        public static Portal toLastMap;

        private Texture2D parallax1;
        private Texture2D parallax2;

        private float posX;
        private float posY;

        private RogueHamMelt hammelt;

        private TreasureChest chest1;
        private TreasureChest chest2;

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

            // Both offsets fall by 1.5 per tick with no limit; after 100 ticks they are -150.
            posX -= 1.5f;
            posY -= 1.5f;
        }

        public override void SetPortals()
        {
            base.SetPortals();

            toLastMap = new Portal(175, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toLastMap, NotABattlefield.toTreasureRoomLeft);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // LinearWrap tiles the texture when the source rectangle lies outside it, so moving
            // the source origin scrolls the pattern instead of clamping at the edge.
            s.Begin(transformMatrix: camera.GetTransform(0.4f, this, game),
                samplerState: SamplerState.LinearWrap);

            // This far layer uses half the offsets: at posX = -150 its source starts at -75, so it
            // drifts half as fast as parallax1.
            s.Draw(parallax2, new Vector2(0, 0), new Rectangle((int) (posX / 2), (int) (posY / 2), MapWidth, MapHeight),
                Color.White);

            s.End();

            s.Begin(transformMatrix: camera.GetTransform(0.4f, this, game),
                samplerState: SamplerState.LinearWrap);

            // Drawn second, so the faster layer lies over the slower one.
            s.Draw(parallax1, new Vector2(0, 0), new Rectangle((int) posX, (int) posY, MapWidth, MapHeight), Color.White);

            s.End();
        }
    }
}
