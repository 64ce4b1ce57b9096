/*
 * The Upper Vents II level: a floor across the room and the way to Upper Vents V.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class UpperVentsII : MapClass
    {
        /// <summary>
        /// Static and shared by all instances; Upper Vents V pairs its own door with this field, so
        /// it must be built before that pairing runs.
        /// </summary>
        public static Portal toUpperVentsV;

        /// <summary>
        /// A 1600 by 720 room; mapRec is made from the size fields, and platforms are built before
        /// SetPortals reads platforms[0].
        /// </summary>
        public UpperVentsII(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1600;
            mapName = "Upper Vents II";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.ventsnoir;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Vents\Upper Vents II\background"));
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
            // Rebuilding this map replaces the shared portal, so Upper Vents V's pairing made
            // earlier keeps pointing at the old one.
            toUpperVentsV = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Together with Upper Vents V's own pairing, this links the two doors both ways: each
            // side pairs its door with the other's static portal.
            portals.Add(toUpperVentsV, UpperVentsV.ToUpperVents2);
        }
    }
}
