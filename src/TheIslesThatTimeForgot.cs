/*
 * The The Isles that Time Forgot level: a floor across the room and the ways to Forest of
 * Trenches, Inside Bat Island and the Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TheIslesThatTimeForgot : MapClass
    {
        /// <summary>
        /// Static, so all instances share these four portals and each call to SetPortals replaces
        /// them. Other maps read them by class name.
        /// </summary>
        public static Portal toForestLeft, toForestRight, toRoger, toBathroom;

        public TheIslesThatTimeForgot(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3000;
            mapName = "The Isles that Time Forgot";
            // Built after mapWidth and mapHeight are assigned, because Rectangle copies the two
            // ints when it is constructed. Moving this line up would keep the old size.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // AddPlatforms must run before SetPortals, which places every portal on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\The Isles that Time Forgot\background"));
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
            // The first arguments 150, 1000, 1850 and 2700 step by 850 across the 3000-wide map.
            // All four portals use platforms[0] and the Door type.
            toForestLeft = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toForestRight = new Portal(1000, platforms[0], mapName, Portal.DoorType.Door);
            toRoger = new Portal(1850, platforms[0], mapName, Portal.DoorType.Door);
            toBathroom = new Portal(2700, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs each local portal with the destination map's static portal. Those maps must
            // have assigned their fields first, or the partner read here is null.
            portals.Add(toForestLeft, ForestOfTrenches.toIslesLeft);
            portals.Add(toForestRight, ForestOfTrenches.toIslesRight);
            portals.Add(toRoger, InsideBatIsland.toIsles);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
