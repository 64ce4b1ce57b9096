/*
 * The Upper Vents III level: a floor across the room and the ways to Coal Shaft (locked: Silver
 * Key) and the Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class UpperVentsIII : MapClass
    {
        /// <summary>
        /// Both are static, shared by every instance and replaced whenever this map is built again.
        /// </summary>
        public static Portal toCoalShaft, toBathroom;
        /// <summary>
        /// The lock for the Coal Shaft door; it is held here so it can be passed by ref to that
        /// portal.
        /// </summary>
        DoorLock silverLock;

        public UpperVentsIII(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 4100;
            mapName = "Upper Vents III";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // AddPlatforms must run before SetPortals, since both doors stand on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.ventsnoir;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Vents\Upper Vents III\background"));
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
            // The lock names the Silver Key and is registered in doorLocks under "1" before the
            // portal that uses it is built.
            silverLock = new DoorLock("Silver Key");
            doorLocks.Add("1", silverLock);
            // Only the Coal Shaft door takes the lock; it is passed by ref, so the Portal may
            // replace the field's reference.
            toCoalShaft = new Portal(150, platforms[0], mapName, ref silverLock, Portal.DoorType.Door);
            // The Bathroom door is built without a lock, so it stays open.
            toBathroom = new Portal(3800, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toCoalShaft, CoalShaft.toUpperVentsIII);
            // Upstairs pairs its own bathroom door with the same Bathroom.ToLastMap portal, so
            // both maps lead to that one portal.
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
