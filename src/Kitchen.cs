/*
 * The Kitchen level: a floor across the room.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Kitchen : MapClass
    {
        public Kitchen(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1600;
            mapName = "Kitchen";
            // mapRec matches the 1600x720 room exactly and starts at the origin.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // Platforms are built first because, in maps such as JanitorCloset, portals and items
            // are placed on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\Kitchen\background"));
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            // The Kitchen adds no doors of its own. Both portal methods only run the base steps,
            // so nothing here links it to another room.
            base.SetPortals();
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
        }
    }
}
