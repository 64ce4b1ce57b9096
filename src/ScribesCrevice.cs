/*
 * The The Scribe's Room level: a floor across the room and the way to Ancient Altar.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Sets up The Scribe's Room, 1800 by 720 with no enemies, no vertical scroll and the pyramid
    /// music, with a door to the Ancient Altar. Music and ambience play on each update.
    /// </summary>
    public class ScribesCrevice : MapClass
    {
        /// <summary>
        /// Static and shared by every instance; each SetPortals call replaces it, and AncientAltar
        /// can read it.
        /// </summary>
        public static Portal toAncientAltar;

        public ScribesCrevice(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1800;
            mapName = "The Scribe's Room";
            // mapRec is built from the narrower 1800 width and the height set just above.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals follows AddPlatforms since the door is placed on platforms[0].
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.pyramid;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The room's background loads from the pyramid folder and is added after the base
            // load.
            background.Add(content.Load<Texture2D>(@"Maps\History\Pyramid\The Scribe's Room\background"));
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
            toAncientAltar = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Links the door to AncientAltar.toScribesCrevice; SetPortals must have run first to
            // set toAncientAltar.
            portals.Add(toAncientAltar, AncientAltar.toScribesCrevice);
        }
    }
}
