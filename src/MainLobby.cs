/*
 * The school's Main Lobby, laid out like its chapter-five copy: doors to the South Hall, the Quad
 * and the Main Office. mapName is also reachable by class, as the key other code looks the level
 * up by.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MainLobby : MapClass
    {
        public static Portal toSouthHall, toTheQuad, toMainOffice;
        public static new string mapName = "Main Lobby";

        public MainLobby(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1360;
            mapWidth = 3325;
            base.mapName = mapName;
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1000);
            zoomLevel = 0.9f;
            enemyAmount = 0;
            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\Main Lobby\background"));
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
            toSouthHall = new Portal(620, platforms[0], mapName, Portal.DoorType.Door);
            toTheQuad = new Portal(2095, platforms[0], mapName, Portal.DoorType.Door);
            toMainOffice = new Portal(3060, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toSouthHall, SouthHall.ToMainLobby);
            portals.Add(toTheQuad, TheQuad.toMainLobby);
            portals.Add(toMainOffice, MainOffice.toLobby);
        }
    }
}
