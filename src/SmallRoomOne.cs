/*
 * Builds a side room with three torches, two breakable props and a treasure chest imprisoned with
 * a hostile RogueHamMelt beside it. No enemies are spawned (enemyAmount is 0). Each frame, the
 * castle music track is requested and the camera is shifted up when the player moves right.
 * Drawing layers the flame sprites, the foreground and the sky around the base drawing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


using static CynoNix.Platform;

namespace CynoNix
{
    class SmallRoomOne : MapClass
    {
        public static Portal toHallway;

        private Texture2D foreground, torch, sky;
        private RogueHamMelt evilMelt;
        private TreasureChest chest;

        public SmallRoomOne(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1230;
            mapWidth = 2500;
            mapName = "Small Room One";
            displayName = "Nondescript Room";
            mapRec = new Rectangle(0, 0, mapWidth, 885);
            zoomLevel = 0.95f;
            // A cap of 0 enemies; this room's threat is the RogueHamMelt, which is added as an
            // interactive object.
            enemyAmount = 0;
            yScroll = true;

            // AddPlatforms runs before SetPortals, because the door is built on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            interactiveObjects.Add("1", new PyramidTorch(373, mapRec.Y + 475, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("2", new PyramidTorch(896, mapRec.Y + 311, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("3", new PyramidTorch(1761, mapRec.Y + 292, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("4", new Barrel(game, 2306, mapRec.Y + 392, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("5", new Barrel(game, 1175, mapRec.Y + 296, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 2.46f, false, Barrel.BarrelType.armor, true));

            // The RogueHamMelt is set to face left and stored in the field as well as in
            // interactiveObjects, so the chest below can be tied to it.
            evilMelt = new RogueHamMelt(1874, mapRec.Y + 298, player, false, new List<string>(), 4, Skill.SkillTag.Burn, Skill.SkillTier.Great, true, true);
            evilMelt.facingRight = false;
            interactiveObjects.Add("6", evilMelt);

            // The chest's contents are a bare new object().
            chest = new TreasureChest(2035, mapRec.Y + 454 + 190, player, 350f, new object(), this, false);
            // Passes the RogueHamMelt by reference to link the chest to it.
            chest.ImprisonChest(ref evilMelt);
            treasureChests.Add("1", chest);

            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");

            torch = content.Load<Texture2D>(@"Maps/Literature/FrankensteinsCastle/torch");

            background.Add(content.Load<Texture2D>(@"Maps\Literature\SmallRoom\background"));
            foreground = content.Load<Texture2D>(@"Maps\Literature\SmallRoom\foreground");
            sky = content.Load<Texture2D>(@"Maps\Literature\LargeRoom\sky");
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
            // Called every frame, so the castle track is requested on each update.
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // This works the reverse way from the skill room. Right of x 756, the offset eases to
            // -150 at 2 per frame; left of it, the offset returns to 0.
            if (player.VitalRec.X > 756)
            {
                if (cameraOffset.Y > -150)
                    cameraOffset.Y -= 2;
            }
            else
            {
                if (cameraOffset.Y < 0)
                    cameraOffset.Y += 2;
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The exit door stands at x 94 on the first platform.
            toHallway = new Portal(94, platforms[0], "Small Room One", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs this door with NonDescriptHallOne.tosmallRoom, which must exist before this
            // runs.
            portals.Add(toHallway, NonDescriptHallOne.tosmallRoom);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Flame positions are fixed numbers rather than being built from mapRec.Y like the
            // torch objects, so they line up only while mapRec.Y stays 0.
            s.Draw(torch, new Vector2(390, 560), Color.White);
            s.Draw(torch, new Vector2(912, 378), Color.White);
            s.Draw(torch, new Vector2(1777, 378), Color.White);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // Foreground objects are drawn before the foreground art, so the art covers them.
            DrawForegroundObjects(s);
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Only the sky is drawn here, over mapRec with a factor of 1. The background texture
            // added in LoadContent goes into the base background list.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            s.Draw(sky, mapRec, Color.White);
            s.End();
        }
    }
}
