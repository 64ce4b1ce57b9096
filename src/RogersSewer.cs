/*
 * Sets up a single-screen sewer map of 1280 by 720 with no enemies, no vertical scrolling and one
 * exit portal. Its background music is requested on every Update. Loading adds the background
 * image to the inherited background list and keeps the foreground for a pass drawn over the whole
 * map.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class RogersSewer : MapClass
    {

        /// <summary>
        /// Static so the portal can be referenced by name; SetDestinationPortals pairs it with
        /// ExperimentalWing.toRoger.
        /// </summary>
        public static Portal toRoom3;

        Texture2D foreground;

        public RogersSewer(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Roger's Sewer";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            zoomLevel = 1;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals reads platforms[0], so it has to run after AddPlatforms.
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Sound.LoadZoneBank("frankenstein.bnk");
                       
            // The background goes into the inherited list rather than a field; the
            // DrawBackgroundAndParallax override below draws nothing itself.
            background.Add(content.Load<Texture2D>(@"Maps\Literature\Sewer\background"));

            foreground = content.Load<Texture2D>(@"Maps\Literature\Sewer\foreground");
            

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
           
       }

        public override void Update()
        {
            base.Update();

            // The music call repeats every frame rather than once on entry, and PlayAmbience is an
            // empty override.
            PlayBackgroundMusic();
            PlayAmbience();

        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
        }

        public override void SetPortals()
        {
            base.SetPortals();

            toRoom3 = new Portal(871, platforms[0], mapName, Portal.DoorType.none);
            
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toRoom3, ExperimentalWing.toRoger);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // Stretched over the full 1280 by 720 map rectangle using the world camera transform.
            s.Draw(foreground, mapRec, Color.White);

            s.End();


        }


        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Begins and ends a batch without drawing anything, so this pass adds nothing to the
            // screen.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));

            s.End();
        }
    }
}
