/*
 * The Center of the Pyramid level: a floor across the room and the ways to Lair of the Asp and the
 * Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// One fixed 1280 by 720 screen with no vertical scrolling and no enemies. Its two exits are
    /// both placed on the first platform.
    /// </summary>
    public class CenterOfThePyramid : MapClass
    {
        /// <summary>
        /// These are public and static so the paired maps can name them as destinations. They stay
        /// null until SetPortals runs at the end of the constructor.
        /// </summary>
        public static Portal toLairOfTheAsp, toBathroom;

        public CenterOfThePyramid(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Center of the Pyramid";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // SetPortals must come after AddPlatforms because it reads platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.pyramid;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Pyramid\Center of the Pyramid\background"));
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
            toLairOfTheAsp = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
            toBathroom = new Portal(980, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each link is keyed by this map's portal and valued with the other map's static
            // portal. If that map's SetPortals has not run yet, the value stored is null.
            portals.Add(toLairOfTheAsp, LairOfTheAsp.toCenterOfThePyramid);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
