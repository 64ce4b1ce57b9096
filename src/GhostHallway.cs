/*
 * The Ghost Hallway level: a floor across the room and the ways to Fringe Science 103, Greed,
 * Intermediate Science, Not a Battlefield, Outside the Castle, Road to Egypt, Road's End,
 * Servant's Tunnel, Tenant Room 4 and the Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class GhostHallway : MapClass
    {
        /// <summary>
        /// Public and static so other maps can name these doors as their destinations; each new
        /// GhostHallway replaces all ten in SetPortals.
        /// </summary>
        public static Portal toFringe102, toGreed, toIntermediateScience, toFortBranch, toOutsideTheCastle, toRoadToEgypt, toRoadsEnd, toServantsTunnel, toTenantRoom4, toBathroom;

        /// <summary>
        /// A 5200 by 720 corridor with no enemies; AddPlatforms must run before SetPortals, since
        /// every door stands on platforms[0].
        /// </summary>
        public GhostHallway(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 5200;
            mapName = "Ghost Hallway";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\Ghost Hallway\background"));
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
            // Ten doors on the floor, spaced about 528 pixels apart from x 150 to 4900: (4900 -
            // 150) / 9 is about 527.8, so the gaps alternate between 527 and 528.
            toFringe102 = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toGreed = new Portal(677, platforms[0], mapName, Portal.DoorType.Door);
            toIntermediateScience = new Portal(1205, platforms[0], mapName, Portal.DoorType.Door);
            toFortBranch = new Portal(1733, platforms[0], mapName, Portal.DoorType.Door);
            toOutsideTheCastle = new Portal(2261, platforms[0], mapName, Portal.DoorType.Door);
            toRoadToEgypt = new Portal(2788, platforms[0], mapName, Portal.DoorType.Door);
            toRoadsEnd = new Portal(3316, platforms[0], mapName, Portal.DoorType.Door);
            toServantsTunnel = new Portal(3844, platforms[0], mapName, Portal.DoorType.Door);
            toTenantRoom4 = new Portal(4372, platforms[0], mapName, Portal.DoorType.Door);
            toBathroom = new Portal(4900, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            // Pairs each door with a portal owned by the destination map, so those maps' portals
            // must already exist when this runs; Dictionary.Add throws on a repeated key, so a
            // second call on the same portals dictionary fails.
            base.SetDestinationPortals();
            portals.Add(toFringe102, FringeScience103.toLostHallway);
            portals.Add(toGreed, Greed.toLostHallway);
            portals.Add(toIntermediateScience, IntermediateScience.toLostHallway);
            // toFortBranch leads to NotABattlefield and toFringe102 to FringeScience103; the field
            // names differ from the map classes they reach.
            portals.Add(toFortBranch, NotABattlefield.toLostHallway);
            portals.Add(toOutsideTheCastle, OutsideTheCastle.toGhostHall);
            portals.Add(toRoadToEgypt, RoadToEgypt.toLostHallway);
            portals.Add(toRoadsEnd, RoadsEnd.toLostHallway);
            portals.Add(toServantsTunnel, ServantsTunnel.toLostHallway);
            portals.Add(toTenantRoom4, TrenchcoatTenantRoom.toLostHallway);
            // The bathroom door pairs with Bathroom.ToLastMap rather than a portal named for this
            // hallway.
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
