/*
 * The Tenant Hallway East level: a floor across the room and the ways to Tenant Room 4, Xylophone
 * Player's Room and Vienna Storage Room (locked: Silver Key).
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TenantHallwayEast : MapClass
    {
        /// <summary>
        /// Static, so other rooms can read these as their destinations. Each construction of this
        /// hallway replaces all three, and they stay null until one has been built.
        /// </summary>
        static Portal toTrenchcoatRoom, toXylophonePlayersRoom, toStorageRoom;
        public static Portal ToTrenchcoatRoom { get { return toTrenchcoatRoom; } }
        public static Portal ToXylophonePlayersRoom { get { return toXylophonePlayersRoom; } }
        public static Portal ToStorageRoom { get { return toStorageRoom; } }
        /// <summary>
        /// Kept in a field so that the same DoorLock object is both registered in doorLocks and
        /// passed to the storage-room portal.
        /// </summary>
        DoorLock silverLock;

        public TenantHallwayEast(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 6000;
            mapName = "Tenant Hallway East";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals uses platforms[0], so it follows AddPlatforms here.
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.beethoven_nonsense;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Music\Tenant Hallway East\background"));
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
            // The lock is named by the item that opens it. It is registered under key "1" before
            // the portal that uses it is built.
            silverLock = new DoorLock("Silver Key");
            doorLocks.Add("1", silverLock);
            // The three doors stand along the 6000-wide floor at x 150, 2925 and 5700, all on
            // platforms[0]. Only the last one, at 5700, takes the lock.
            toTrenchcoatRoom = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toXylophonePlayersRoom = new Portal(2925, platforms[0], mapName, Portal.DoorType.Door);
            toStorageRoom = new Portal(5700, platforms[0], mapName, ref silverLock, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Reads the other rooms' static portals, so those rooms must have run their SetPortals
            // first, or the values stored here are still null.
            portals.Add(toTrenchcoatRoom, TrenchcoatTenantRoom.ToTenantHallway);
            portals.Add(toXylophonePlayersRoom, XylophonePlayersRoom.ToTenantHallway);
            portals.Add(toStorageRoom, StorageTenantRoom.ToTenantHallway);
        }
    }
}
