/*
 * The Distant Desert level: a floor across the room and the ways to Road to Egypt and Tower of
 * Hands.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A 2400 by 720 map with no enemies and no vertical scrolling. Its two portals sit on the
    /// first platform.
    /// </summary>
    public class DistantDesert : MapClass
    {
        /// <summary>
        /// The portals are static so that other maps can pair their own portals with these ones.
        /// </summary>
        public static Portal toRoadToEgypt, toTowerOfHands;

        public DistantDesert(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Distant Desert";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // The platforms must be built before SetPortals, because the portals are placed on
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.egypt;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Adds the map's background after the base loading, so it comes after anything the
            // base has already put in the list.
            background.Add(content.Load<Texture2D>(@"Maps\History\Distant Desert\background"));
        }

        public override void Update()
        {
            base.Update();
            // Background music and ambience are called on every update, after the base update.
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Leads to Road to Egypt from x 150 on the first platform, drawn as a Tear.
            toRoadToEgypt = new Portal(150, platforms[0], mapName, Portal.DoorType.Tear);
            // Sits near the right end at x 2100 and uses DoorType.none.
            toTowerOfHands = new Portal(2100, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Stores whatever object the other map's static portal holds at the time of this call,
            // so that map's portals must already be set.
            portals.Add(toRoadToEgypt, RoadToEgypt.toDistantDesert);
            portals.Add(toTowerOfHands, TowerOfHands.toDistantDesert);
        }
    }
}
