/*
 * The Main Chamber level: a floor across the room and the ways to Pharaoh's Road (locked: Pyramid
 * Key) and the Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MainChamber : MapClass
    {
        /// <summary>
        /// Static so other code can reach them by class, the same way SetDestinationPortals here
        /// reads PharaohsRoad.toMainChamber and Bathroom.ToLastMap.
        /// </summary>
        public static Portal toPharaohsRoad, toBathroom;
        DoorLock pyramidLock;

        public MainChamber(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3700;
            mapName = "Main Chamber";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.pyramid;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Pyramid\Main Chamber\background"));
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
            // The lock is created and registered under key "1" before the portal that uses it is
            // built; that portal takes it by ref.
            pyramidLock = new DoorLock("Pyramid Key");
            doorLocks.Add("1", pyramidLock);
            // Both doors stand on platforms[0], so AddPlatforms must run before SetPortals, as the
            // constructor orders them. The x values 150 and 3400 put them near either end of the
            // 3700-wide map.
            toPharaohsRoad = new Portal(150, platforms[0], mapName, ref pyramidLock, Portal.DoorType.Door);
            toBathroom = new Portal(3400, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs each door here with its counterpart on the other map, read from those maps'
            // static fields at the time this runs.
            portals.Add(toPharaohsRoad, PharaohsRoad.toMainChamber);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
