/*
 * The Central Corridor level: a floor across the room and the ways to Walk In Safe (locked: Silver
 * Key) and Unused Bedroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A 2400 by 720 corridor with no vertical scrolling and no enemies. One of its two exits is
    /// held by a Silver Key lock.
    /// </summary>
    public class CentralCorridor : MapClass
    {
        public static Portal toWalkInSafe, toUnusedBedroom;
        /// <summary>
        /// The lock is kept in a field because the same object is both stored in doorLocks and
        /// handed by ref to the portal it guards.
        /// </summary>
        DoorLock silverLock;

        public CentralCorridor(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Central Corridor";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // SetPortals runs last because it reads platforms[0], which AddPlatforms fills.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.scrooge;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Literature\Central Corridor\background"));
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
            // The lock is built before the portals so it exists when toWalkInSafe takes it. It is
            // also registered in doorLocks under the key "1".
            silverLock = new DoorLock("Silver Key");
            doorLocks.Add("1", silverLock);
            // Only toWalkInSafe carries the lock. toUnusedBedroom below is an ordinary door.
            toWalkInSafe = new Portal(150, platforms[0], mapName, ref silverLock, Portal.DoorType.none);
            toUnusedBedroom = new Portal(2100, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Both values are static portals of the other maps, so those maps must have built them
            // before this runs.
            portals.Add(toWalkInSafe, WalkInSafe.toCentralCorridor);
            portals.Add(toUnusedBedroom, UnusedBedroom.toCentralCorridor);
        }
    }
}
