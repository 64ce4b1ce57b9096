/*
 * The Mongolian Camp level: a floor across the room and the ways to Dry Desert and the Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MongolCamp : MapClass
    {
        /// <summary>
        /// Static, so other maps can pair their own portals with this map's exits; each SetPortals
        /// call replaces them.
        /// </summary>
        public static Portal toBathroom;
        static Portal toDesert;
        public static Portal ToDesert { get { return toDesert; } }

        public MongolCamp(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3500;
            mapName = "Mongolian Camp";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals reads platforms[0], so AddPlatforms has to run before it.
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Mongolian Camp\background"));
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
            // Both exits stand on the first platform, one at X 150 near the left edge and one at X
            // 3200 near the 3500-pixel right edge.
            toDesert = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
            toBathroom = new Portal(3200, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Reads static portals held by DryDesert and Bathroom, so each pairing gets whatever
            // those fields hold when this method runs.
            portals.Add(toDesert, DryDesert.ToMongols);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
