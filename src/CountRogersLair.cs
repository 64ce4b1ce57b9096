/*
 * Sets up a fixed 1280x720 room that never scrolls vertically, then loads its sound bank, textures
 * and resident character when content is loaded. It asks for its music and ambience again on every
 * frame update. Its one portal is created in SetPortals and then paired with a static portal in
 * ServantsTunnel. The foreground is drawn in its own camera-transformed batch.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static CynoNix.Sound;
using static CynoNix.Game1;

namespace CynoNix
{
    internal class CountRogersLair : MapClass
    {
        /// <summary>
        /// Static, like ServantsTunnel.toCountRoger, and replaced with a new Portal each time
        /// SetPortals runs.
        /// </summary>
        public static Portal toServantsTunnel;

        Texture2D foreground, bars;

        public CountRogersLair(List<Texture2D> bg, Game1 g, ref CynoNix.Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Count Roger's Lair";
            displayName = "Dark, Wet Place";
            // Covers the whole map from the origin, so the foreground texture is stretched to
            // exactly 1280x720.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 25;
            yScroll = false;

            // AddPlatforms must run before SetPortals, because SetPortals reads platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = MusicNames.pyramid_basement;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("pyramid.bnk");

            background.Add(content.Load<Texture2D>("Maps\\History\\Pyramid\\DarkWetPlace\\background"));
            foreground = content.Load<Texture2D>("Maps\\History\\Pyramid\\DarkWetPlace\\foreground");

            LoadNPC("Count Roger", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Count Roger", null, "student_male", false);
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_pyramid_general");
        }

        public override void Update()
        {
            base.Update();

            // Runs on every frame after base.Update, so music and ambience are requested on each
            // tick rather than once on entry.
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The doorway sits at x 580 on the first platform.
            toServantsTunnel = new Portal(580, platforms[0], "Count Roger's Lair", Portal.DoorType.none);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Uses whatever ServantsTunnel.toCountRoger holds at the moment this runs.
            portals.Add(toServantsTunnel, ServantsTunnel.toCountRoger);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // Its own batch uses camera.Transform so the foreground scrolls with the world, and it
            // is drawn after the base layers so it appears on top.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
        }
    }
}
