/*
 * The South Hall of the school, laid out like its chapter-five copy: a floor across the hall, the
 * door to the Main Lobby at its east end, the door down to the Dwarves & Druids Club at its west end
 * and Gabe's locker, which his quest opens.
 * mapName is also reachable by class, as the key other code looks the level up by.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SouthHall : MapClass
    {
        static Portal toMainLobby;
        public static Portal toDDRoom;
        public static Portal ToMainLobby { get { return toMainLobby; } }
        public static new string mapName = "South Hall";
        public StudentLocker gabesLocker;

        public SouthHall(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 5000;
            base.mapName = mapName;
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            gabesLocker = new StudentLocker(player, game, new Rectangle(2300, platforms[0].RecY - 200, 100, 200), new List<object>() { new Money(5) }, "Gabe's Locker", Game1.studentLockerTex);
            lockers.Add("1", gabesLocker);

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\South Hall\background"));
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
            toMainLobby = new Portal(4800, platforms[0], mapName, Portal.DoorType.Door);
            toDDRoom = new Portal(800, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toMainLobby, MainLobby.toSouthHall);
            portals.Add(toDDRoom, DwarvesAndDruidsRoom.toSouthHall);
        }
    }
}
