/*
 * The The Far Side level: a floor across the room and the ways to The Quad and the Gym Lobby.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TheFarSide : MapClass
    {
        public static Portal toTheQuad, toGymLobby;

        public TheFarSide(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2500;
            mapName = "The Far Side";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\The Far Side\background"));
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
            // As in its chapter-five copy, The Quad lies east and the west end faces the Gym Lobby.
            toTheQuad = new Portal(2200, platforms[0], mapName, Portal.DoorType.none);
            toGymLobby = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toTheQuad, TheQuad.toFarSide);
            portals.Add(toGymLobby, GymLobby.toFarSide);
        }
    }
}
