/*
 * Sets up one room of the school map: it gives its size and name, loads its textures and two
 * characters, and wires three exits to the neighbouring rooms. The constructor builds platforms
 * before portals because every portal is anchored to the first platform. A per-frame counter
 * switches a ceiling-light overlay on and off in short bursts. The background pass reads that
 * light state, and the foreground pass draws one character frame under the foreground art.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class LibraryTwo : MapClass
    {
        /// <summary>
        /// Static, so other rooms can pair their own portals with these fields; they hold whatever
        /// the latest constructor assigned.
        /// </summary>
        public static Portal toLibrary3;
        public static Portal toBathroom;
        public static Portal toLibrary1;
        Texture2D farBack, fore, parallax, parallax2, parallax3, flash;
        Texture2D outhouse;
        public LibraryTwo(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            //length of map
            mapWidth = 2318;

            //length of map, should probably be 720
            mapHeight = 720;

            //Map Name
            mapName = "Library Two";

            displayName = "The Library";

            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0;

            //add all map platforms and portals
            AddPlatforms();
            AddBounds();
            // Must follow AddPlatforms, since SetPortals indexes platforms[0].
            SetPortals();
        }
        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>("Maps\\School\\Library2\\background"));
            parallax = content.Load<Texture2D>("Maps\\School\\Library2\\parallax");
            parallax2 = content.Load<Texture2D>("Maps\\School\\Library2\\parallax2");
            parallax3 = content.Load<Texture2D>("Maps\\School\\Library2\\parallax3");
            fore = content.Load<Texture2D>("Maps\\School\\Library2\\foreground");
            farBack = content.Load<Texture2D>("Maps\\School\\Library2\\farBack");
            outhouse = content.Load<Texture2D>("Maps\\Outhouse");
            flash = content.Load<Texture2D>("Maps\\School\\Library2\\flash");
            // The same names and arguments are repeated in UnloadNPCContent, so both places must
            // change together.
            LoadNPC("Principal Hangerman", new List<string>{"Dying"}, "student_male", false);
            LoadNPC("The Janitor", null, "student_male", false);
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Principal Hangerman", new List<string> { "Dying" }, "student_male", false);
            UnloadNPC("The Janitor", null, "student_male", false);
        }
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_elis_office");
        }
        public override void Update()
        {
            base.Update();
            // Runs on every update, not once on entering the room.
            PlayAmbience();
        }
        /// <summary>
        /// lightTime counts frames until the next toggle, flickAmount counts the toggles in the
        /// current burst, and maxFlick is the burst length.
        /// </summary>
        private int lightTime = 0, flickAmount = 0, maxFlick = 0;
        private bool lightOn = false;
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            lightTime--;
            if (lightTime <= 0)
            {
                lightOn = !lightOn;
                // Next's upper bound is exclusive, so each toggle lasts 4 to 6 frames.
                lightTime = Game1.randomNumberGen.Next(4, 7);
                flickAmount++;
                // Because maxFlick starts at 0, the first toggle ends a burst at once. Later, with
                // maxFlick at 3, the light goes on, off and on, then the third toggle forces it
                // off and starts a pause of 60 to 299 frames.
                if (flickAmount >= maxFlick)
                {
                    lightOn = false;
                    flickAmount = 0;
                    maxFlick = Game1.randomNumberGen.Next(2, 6);
                    lightTime = Game1.randomNumberGen.Next(60, 300);
                }
            }
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Placed relative to the bathroom portal, so moving that portal moves the doorway art
            // with it. toBathroom must already be set.
            s.Draw(outhouse, new Rectangle(toBathroom.PortalRecX - 110, toBathroom.PortalRecY - 15, outhouse.Width, outhouse.Height), Color.White);
        }
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            // Takes the 516 by 388 cell that starts at x 516 on the sheet, that is, its second
            // column. It is drawn before fore so the foreground covers it.
            s.Draw(game.NPCSprites["Principal Hangerman"], new Vector2(651, 323), new Rectangle(516, 0, 516, 388), Color.White);
            s.Draw(fore, new Vector2(0, 0), Color.White);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            // Stretched to the full map width at factor 1, so it scrolls with the play area.
            s.Draw(farBack, new Rectangle(0, 0, mapWidth, 720), Color.White);
            if (lightOn)
            {
                s.Draw(flash, new Vector2(275, 115), Color.White);
            }
            s.End();
            // Each following layer is drawn over the previous one, using scroll factors 0.4, 0.6
            // and 0.7 in turn.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.4f, this, game));
            s.Draw(parallax3, new Vector2(212, 0), Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.6f, this, game));
            s.Draw(parallax2, new Vector2(626, 0), Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.7f, this, game));
            s.Draw(parallax, new Vector2(363, 0), Color.White);
            s.End();
        }
        public override void SetPortals()
        {
            base.SetPortals();
            toLibrary1 = new Portal(10, platforms[0], mapName, Portal.DoorType.none);
            // Sits 200 pixels in from the right edge, so it moves if mapWidth changes.
            toLibrary3 = new Portal(mapWidth - 200, platforms[0], mapName, Portal.DoorType.none);
            toBathroom = new Portal(1540, platforms[0], mapName, Portal.DoorType.none);
        }
        public override void SetDestinationPortals ()
        {
            base.SetDestinationPortals();
            // Reads the other rooms' static portals at call time, so those rooms must have set
            // them by then.
            portals.Add(toLibrary3, LibraryThree.toLibrary2);
            portals.Add(toLibrary1, LibraryOne.toLibrary2);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
