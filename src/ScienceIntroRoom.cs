/*
 * The Intro to Science level: a floor across the room and the way to North Hall.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Sets up the Intro to Science room, 2200 by 720 with no enemies and no vertical scroll, with
    /// a door to North Hall. Music and ambience play on each update.
    /// </summary>
    public class ScienceIntroRoom : MapClass
    {
        /// <summary>
        /// Static and shared by every instance; each SetPortals call replaces it, and NorthHall can
        /// read it to link back here.
        /// </summary>
        public static Portal toNorthHall;

        public ScienceIntroRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "Intro to Science";
            // mapRec is built from the width and height set just above, so their order matters.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals follows AddPlatforms because the door stands on platforms[0].
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The room background is added after the base load fills the list.
            background.Add(content.Load<Texture2D>(@"Maps\Science\Intro to Science\background"));
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toNorthHall = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs this door with NorthHall.toScienceIntroRoom; toNorthHall must already be set
            // by SetPortals.
            portals.Add(toNorthHall, NorthHall.toScienceIntroRoom);
        }
    }
}
