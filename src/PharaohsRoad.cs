/*
 * The Pharaoh's Road level: a floor across the room and the ways to Main Chamber and the Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class PharaohsRoad : MapClass
    {
        /// <summary>
        /// Both are public static fields, shared by every PharaohsRoad, replaced on each
        /// construction and writable from any code.
        /// </summary>
        public static Portal toMainChamber, toBathroom;

        public PharaohsRoad(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Pharaoh's Road";
            // Built from the size fields as set above, so they have to come first.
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
            background.Add(content.Load<Texture2D>(@"Maps\History\Pyramid\Pharaoh's Road\background"));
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
            // Both doors stand on platforms[0], which must exist by now; the constructor runs
            // AddPlatforms before SetPortals for that.
            toMainChamber = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toBathroom = new Portal(2100, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toMainChamber, MainChamber.toPharaohsRoad);
            // The bathroom door leads to Bathroom.ToLastMap, the same destination OutsideStoneFort
            // uses for its own bathroom door; both destination values are read at this call.
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
