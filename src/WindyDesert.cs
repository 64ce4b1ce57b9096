/*
 * The Windy Desert level: a floor across the room.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class WindyDesert : MapClass
    {
        /// <summary>
        /// A 2000 by 720 room; mapRec is built from the size fields, and platforms are added before
        /// SetPortals.
        /// </summary>
        public WindyDesert(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2000;
            mapName = "Windy Desert";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // The egypt track is set after the portals and played from Update each frame.
            currentBackgroundMusic = Sound.MusicNames.egypt;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Added after base.LoadContent, so it follows whatever the base loaded.
            background.Add(content.Load<Texture2D>(@"Maps\History\Windy Desert\background"));
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            // Only the base portals are set; this room adds no exits, so nothing is paired below.
            base.SetPortals();
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
        }
    }
}
