/*
 * The The Tower level: a floor across the room and the ways to Frankenstein's Castle,
 * Frankenstein's Lab, Room 4 and The Tower - Rift.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TheTower : MapClass
    {
        /// <summary>
        /// The four portal fields are static, so a new TheTower replaces them when its SetPortals
        /// runs.
        /// </summary>
        public static Portal toFrankensteinsCastle, toLab, toToaster, toRift;

        public TheTower(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2700;
            mapName = "The Tower";
            // Comes after mapWidth and mapHeight because the Rectangle copies the ints when it is
            // made.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals runs after AddPlatforms, since every portal below stands on platforms[0].
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Literature\The Tower\background"));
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
            // The first arguments 150, 900, 1650 and 2400 step by 750 across the 2700-wide map.
            toFrankensteinsCastle = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            // toLab and toRift use DoorType.none, while the other two use Door.
            toLab = new Portal(900, platforms[0], mapName, Portal.DoorType.none);
            toToaster = new Portal(1650, platforms[0], mapName, Portal.DoorType.Door);
            toRift = new Portal(2400, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each pair reads a static field of another map, so that map's SetPortals must already
            // have run for the link to hold a real portal.
            portals.Add(toFrankensteinsCastle, FrankensteinsCastle.toTower);
            portals.Add(toLab, FrankensteinsLab.toTower);
            portals.Add(toToaster, Room4.toTower);
            portals.Add(toRift, TheTowerTear.toTower);
        }
    }
}
