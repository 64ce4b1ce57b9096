/*
 * The Tenant Hallway West level: a floor across the room and the ways to Locker Room, Theater
 * Manager's Room and Beethoven's Room (locked: Portable Ghost Sucker).
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TenantHallwayWest : MapClass
    {
        /// <summary>
        /// A public field, writable from outside, unlike the other two portals, which are exposed
        /// through read-only properties.
        /// </summary>
        public static Portal toBeethovensRoom;
        static Portal toVacantRoom, toRoomFive;
        public static Portal ToVacantRoom { get { return toVacantRoom; } }
        public static Portal ToRoomFive { get { return toRoomFive; } }
        /// <summary>
        /// Held in a field so the same lock object is both added to doorLocks and passed by ref to
        /// the Beethoven's Room portal.
        /// </summary>
        DoorLock ghostLock;

        public TenantHallwayWest(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 6000;
            mapName = "Tenant Hallway West";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.beethoven_nonsense;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Music\Tenant Hallway West\background"));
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
            // Opened by the "Portable Ghost Sucker" item. It is stored under key "1" before the
            // locked portal is created.
            ghostLock = new DoorLock("Portable Ghost Sucker");
            doorLocks.Add("1", ghostLock);
            // Doors stand at x 150, 2925 and 5700 on platforms[0] of the 6000-wide hall. Only the
            // eastmost one, at 5700, is locked.
            toVacantRoom = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toRoomFive = new Portal(2925, platforms[0], mapName, Portal.DoorType.Door);
            toBeethovensRoom = new Portal(5700, platforms[0], mapName, ref ghostLock, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each pair links a door here to the matching room's exit. Those rooms must already be
            // constructed, since their static portals are null until then.
            portals.Add(toVacantRoom, LockerTenantRoom.ToTenantHallway);
            portals.Add(toRoomFive, TheaterManagersRoom.ToTenantHallway);
            portals.Add(toBeethovensRoom, BeethovensRoom.toTenantHallway);
        }
    }
}
