/*
 * The Bridge of Armanhand level: a floor across the room and the way to The Grand Canal.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class BridgeOfArmanhand : MapClass
    {
        public static Portal toGrandCanal;

        public BridgeOfArmanhand(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            // The room is 2200 pixels wide and one screen high.
            mapWidth = 2200;
            mapName = "Bridge of Armanhand";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // Platforms are added before SetPortals, which places the door on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // This track plays through PlayBackgroundMusic on every update.
            currentBackgroundMusic = Sound.MusicNames.artroom;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Music\Bridge of Armanhand\background"));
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
            // A door at x 150 on the first platform; it is replaced each time SetPortals runs.
            toGrandCanal = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // GrandCanal.toBridge is read when this runs, so GrandCanal's portals must already be
            // set.
            portals.Add(toGrandCanal, GrandCanal.toBridge);
        }
    }
}
