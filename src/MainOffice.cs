/*
 * Builds the 2000-by-720 office room, whose look depends on the chapter's movedToDetention flag.
 * While the flag is false, the room loads its evil background and foreground and plays a looping
 * TV animation. Once the flag is true, it loads the plain art and hides the TV. The constructor
 * sets the size and then adds platforms, bounds, NPCs and the lobby portal in that order, since
 * the portal stands on the first platform. Each update keeps the music and the empty-school
 * ambience going, and the animation hook advances the TV frame.
 */
#region

using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace CynoNix
{
    class MainOffice : MapClass
    {

        public static Portal toLobby;


        Texture2D fore;

        /// <summary>
        /// TV frames keyed "footage" plus a frame index; the shared animation helper steps
        /// footageFrame, and footageDelay counts between steps.
        /// </summary>
        Dictionary<string, Texture2D> footage;
        int footageFrame = 0;
        int footageDelay = 5;
        public MainOffice(List<Texture2D> bg, Game1 g, ref Player play) 
            : base(bg, g, ref play) 
        {
            mapHeight = 720;
            mapWidth = 2000;

            mapName = "Main Office";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_school_empty");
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
            // Steps the TV frame with a delay of 10 and 29 as the helper's frame argument. Draw
            // builds its texture key from footageFrame, so every index the helper produces needs a
            // matching texture in the TV folder.
            HelperMethods.UpdateAnimation(ref footageDelay, 10, ref footageFrame, 29);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            if (game.ChapterFive.ChapterBooleans["movedToDetention"])
            {
                // The flag being true selects the plain art here, while the false branch loads the
                // evil variants that go with the TV drawn in Draw.
                background.Add(content.Load<Texture2D>("Maps/School/Office/background"));
                fore = content.Load<Texture2D>("Maps/School/Office/fore");
            }
            else
            {
                background.Add(content.Load<Texture2D>("Maps/School/Office/backgroundEvil"));
                fore = content.Load<Texture2D>("Maps/School/Office/foreEvil");
            }

            footage = ContentLoader.LoadContent(content, "Maps/School/Office/TV");

            LoadNPC("Principal Hangerman", new List<string>() { { "Smiling" } }, "student_male", false);
        }

        public override void UnloadNPCContent()
        {           
            UnloadNPC("Principal Hangerman", new List<string>() { { "Smiling" } }, "student_male", false);
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Placed at x 45 on platforms[0], so AddPlatforms must have run first. The two -50
            // offsets lift the F-button prompt and the portal name label.
            toLobby = new Portal(45, platforms[0], "Main Office", Portal.DoorType.Door);
            toLobby.FButtonYOffset = -50;
            toLobby.PortalNameYOffset = -50;
        }
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Reads the lobby map's static portal at call time, so that map's SetPortals must
            // already have run for the pair to point at a real portal.
            portals.Add(toLobby, CH5MainLobby.toMainOffice);
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if (!game.ChapterFive.ChapterBooleans["movedToDetention"])
            {
                s.Draw(footage["footage" + footageFrame], new Vector2(1268, 368), Color.White);
            }
        }

        //mainly foreground
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            // Opens its own batch with the camera transform so the foreground scrolls with the
            // world, and ends it so later drawing can begin afresh.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            s.Draw(fore, new Vector2(1295, 534), Color.White);

            s.End();
        }
    }
}
