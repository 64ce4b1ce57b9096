/*
 * The Unused Bedroom level: a floor across the room and the way to Central Corridor.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class UnusedBedroom : MapClass
    {
        /// <summary>
        /// Public and static: one field shared by all instances, replaced each time an Unused
        /// Bedroom is built, and read by Central Corridor's pairing.
        /// </summary>
        public static Portal toCentralCorridor;

        /// <summary>
        /// Sets the 2400 by 720 size before building mapRec from it; AddPlatforms must precede
        /// SetPortals, which reads platforms[0].
        /// </summary>
        public UnusedBedroom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Unused Bedroom";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.scrooge;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Added after base.LoadContent, so this image follows any the base loaded.
            background.Add(content.Load<Texture2D>(@"Maps\Literature\Unused Bedroom\background"));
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
            // The door stands on platforms[0], so the platform list must be filled first, which
            // the constructor's call order ensures.
            toCentralCorridor = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // CentralCorridor.toUnusedBedroom is read as it is when this runs; if Central Corridor
            // has not yet set it, the pair holds null.
            portals.Add(toCentralCorridor, CentralCorridor.toUnusedBedroom);
        }
    }
}
