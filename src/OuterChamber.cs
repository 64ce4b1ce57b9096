/*
 * The Outer Chamber level: a floor across the room and the way to Audience Chamber.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class OuterChamber : MapClass
    {
        /// <summary>
        /// Static, so every OuterChamber shares one portal and each construction replaces it; other
        /// rooms read it through ToAudienceChamber.
        /// </summary>
        static Portal toAudienceChamber;
        public static Portal ToAudienceChamber { get { return toAudienceChamber; } }

        public OuterChamber(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Outer Chamber";
            // mapRec takes the size values at this moment, so they must be set above it.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // SetPortals reads platforms[0], so AddPlatforms must run first; with an empty
            // platform list that index would throw.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.pyramid;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Pyramid\Outer Chamber\background"));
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
            toAudienceChamber = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs this exit with the portal AudienceChamber exposes as ToOuterChamber; the value
            // is read at this call, so that room's portal must already be set by then.
            portals.Add(toAudienceChamber, AudienceChamber.ToOuterChamber);
        }
    }
}
