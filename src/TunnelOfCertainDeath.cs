/*
 * The Tunnel of Certain Death level: a floor across the room and the way to Servant's Tunnel.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TunnelOfCertainDeath : MapClass
    {
        /// <summary>
        /// Static, so every instance shares this one portal and each newly built map replaces it;
        /// other maps reach it only through the read-only ToServantsTunnel.
        /// </summary>
        static Portal toServantsTunnel;
        public static Portal ToServantsTunnel { get { return toServantsTunnel; } }

        /// <summary>
        /// The size fields are set before mapRec, which is built from them, giving a 2400 by 720
        /// room; AddPlatforms runs before SetPortals because SetPortals reads platforms[0].
        /// </summary>
        public TunnelOfCertainDeath(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Tunnel of Certain Death";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.pyramid;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Appends this room's background after base.LoadContent, so it lands after anything
            // the base put in the list.
            background.Add(content.Load<Texture2D>(@"Maps\History\Pyramid\Tunnel of Certain Death\background"));
        }

        public override void Update()
        {
            base.Update();
            // Music and ambience are requested on every update, after the base update has run.
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toServantsTunnel = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Reads ServantsTunnel.toTunnelOfCertainDeath as it stands when this runs, so that
            // portal must already be built or the pair holds null.
            portals.Add(toServantsTunnel, ServantsTunnel.toTunnelOfCertainDeath);
        }
    }
}
