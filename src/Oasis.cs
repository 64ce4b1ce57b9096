/*
 * The Oasis level: a floor across the room and the way to Pillars of Creation.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Builds a 2400 by 720 desert room with no enemies and no vertical scroll, plays the egypt
    /// track, and links the room to Pillars of Creation. The constructor sets size and name before
    /// platforms, bounds, NPCs and portals. SetPortals makes the exit, and SetDestinationPortals
    /// pairs it with the other map's door.
    /// </summary>
    public class Oasis : MapClass
    {
        public static Portal toPillars;

        public Oasis(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Oasis";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.egypt;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Oasis\background"));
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
            // The exit stands 150 pixels in from the left on the floor, with door type none.
            toPillars = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toPillars, PillarsOfCreation.toOasis);
        }
    }
}
