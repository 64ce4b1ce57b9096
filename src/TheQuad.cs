/*
 * The The Quad level: a floor across the room and the ways to Main Lobby and The Far Side.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TheQuad : MapClass
    {
        /// <summary>
        /// Static fields are overwritten each time a TheQuad runs SetPortals. MainLobby and
        /// TheFarSide refer to them by class name.
        /// </summary>
        public static Portal toMainLobby, toFarSide;

        public TheQuad(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2000;
            mapName = "The Quad";
            // Depends on the width and height above, so it must stay after them.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals is called last, after AddPlatforms has had its chance to fill
            // platforms[0].
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\The Quad\background"));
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
            // toMainLobby uses the Door type while toFarSide uses DoorType.none. Both rest on
            // platforms[0].
            toMainLobby = new Portal(10, platforms[0], mapName, Portal.DoorType.Door);
            toFarSide = new Portal(1750, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // The other maps' static portals are read at this moment. If they have not been
            // assigned yet, the pair holds null.
            portals.Add(toMainLobby, MainLobby.toTheQuad);
            portals.Add(toFarSide, TheFarSide.toTheQuad);
        }
    }
}
