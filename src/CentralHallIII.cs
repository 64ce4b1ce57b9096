/*
 * The Central Hall II level: a floor across the room.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A 2400 by 720 room without vertical scrolling, enemies or exits of its own.
    /// </summary>
    public class CentralHallIII : MapClass
    {
        public CentralHallIII(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            // Both mapName and the background folder below use "Central Hall II".
            mapName = "Central Hall II";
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
            background.Add(content.Load<Texture2D>(@"Maps\History\Pyramid\Central Hall II\background"));
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
        }

        /// <summary>
        /// Only the base portal setup runs, so this room adds no portals.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();
        }

        /// <summary>
        /// There are no portals here to link, so only the base step runs.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
        }
    }
}
