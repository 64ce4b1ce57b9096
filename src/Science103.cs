/*
 * The Science 103 level: a floor across the room and the way to Intermediate Science.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Sets up the Science 103 room, 2200 by 720 with no enemies and no vertical scroll, with a
    /// portal to Intermediate Science. Music and ambience play on each update.
    /// </summary>
    public class Science103 : MapClass
    {
        /// <summary>
        /// Static and shared by all instances; each SetPortals call replaces it, and
        /// IntermediateScience can read it.
        /// </summary>
        public static Portal toIntermediateScience;

        public Science103(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "Science 103";
            // The map rectangle is built from the width and height set just above, so their order
            // matters.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals comes after AddPlatforms since the portal stands on platforms[0].
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // This room's background goes in after whatever base.LoadContent adds.
            background.Add(content.Load<Texture2D>(@"Maps\Science\Science 103\background"));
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
            // Unlike the Science 102 and 104 doors, this one is a portal, not a door.
            toIntermediateScience = new Portal(150, platforms[0], mapName, Portal.DoorType.Portal);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Links this portal to IntermediateScience.ToScience103; toIntermediateScience must
            // already be set by SetPortals.
            portals.Add(toIntermediateScience, IntermediateScience.ToScience103);
        }
    }
}
