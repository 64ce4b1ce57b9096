/*
 * The Break Treasure Room level: a floor across the room and the way to The Break Room.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class BreakTreasureRoom : MapClass
    {
        public static Portal toCompSci;

        /// <summary>
        /// The size, name and map rectangle are set before the setup calls below, which run in this
        /// order from the constructor.
        /// </summary>
        public BreakTreasureRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Break Treasure Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // AddPlatforms runs before SetPortals because the portal is placed on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Science\Break Treasure Room\background"));
        }

        public override void Update()
        {
            base.Update();
            // Music and ambience are started or kept going on every update, after the base map has
            // updated.
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The portal is created anew each time SetPortals runs, at x 150 on the first
            // platform.
            toCompSci = new Portal(150, platforms[0], mapName, Portal.DoorType.Tear);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // The destination is read from ScienceBreakRoom's static field at this moment, so that
            // room's portal must already exist when this is called.
            portals.Add(toCompSci, ScienceBreakRoom.toTreasureRoom);
        }
    }
}
