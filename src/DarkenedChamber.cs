/*
 * The Darkened Chamber level: a floor across the room and the way to Small Treasure Room (locked:
 * Silver Key).
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class DarkenedChamber : MapClass
    {
        /// <summary>
        /// Static so that SmallTreasureRoom can pair its own door with this portal; each SetPortals
        /// call replaces it.
        /// </summary>
        static Portal toSmallTreasureRoom;
        public static Portal ToSmallTreasureRoom { get { return toSmallTreasureRoom; } }
        DoorLock silverLock;

        public DarkenedChamber(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 5500;
            mapName = "Darkened Chamber";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // Platforms come first because SetPortals stands the treasure-room door on
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.pyramid;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Pyramid\Darkened Chamber\background"));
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
            silverLock = new DoorLock("Silver Key");
            // The lock is filed in doorLocks under the key "1".
            doorLocks.Add("1", silverLock);
            // The door sits at x 150 on the first platform and takes the silver lock by reference,
            // so it is locked until the Silver Key opens it.
            toSmallTreasureRoom = new Portal(150, platforms[0], mapName, ref silverLock, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Links this door to SmallTreasureRoom's matching one, so it relies on SetPortals
            // having already run in both rooms.
            portals.Add(toSmallTreasureRoom, SmallTreasureRoom.ToDarkenedChamber);
        }
    }
}
