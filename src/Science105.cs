/*
 * The Science 105 level: a floor across the room.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Sets up the Science 105 room, 2200 by 720 with no enemies and no vertical scroll, and plays
    /// its music and ambience on each update. Its portal methods only call the base versions.
    /// </summary>
    public class Science105 : MapClass
    {
        public Science105(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "Science 105";
            // mapRec takes the width and height assigned just above, so those lines must stay
            // first.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // Platforms and bounds come before SetPortals, which in the rooms with doors places
            // them on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // This room's background is added after whatever the base load puts in the list.
            background.Add(content.Load<Texture2D>(@"Maps\Science\Science 105\background"));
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
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
        }
    }
}
