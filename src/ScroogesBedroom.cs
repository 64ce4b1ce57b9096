/*
 * The Scrooge's Bedroom level: a floor across the room.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Sets up Scrooge's Bedroom, 2400 by 720 with no enemies, no vertical scroll and its own
    /// Scrooge music track, then plays music and ambience on each update. Its portal methods only
    /// call the base versions.
    /// </summary>
    public class ScroogesBedroom : MapClass
    {
        public ScroogesBedroom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Scrooge's Bedroom";
            // mapRec uses the 2400 width and the height set above, so those assignments must come
            // first.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // Platforms and bounds are added before SetPortals, matching the order every room here
            // uses.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.scrooge;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The bedroom background is added after whatever base.LoadContent puts in the list.
            background.Add(content.Load<Texture2D>(@"Maps\Literature\Scrooge's Bedroom\background"));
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
