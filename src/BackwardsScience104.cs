/*
 * The Backwards Science 104 level: a floor across the room and the ways to Backwards Science 105
 * and the Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class BackwardsScience104 : MapClass
    {
        /// <summary>
        /// Both doors are static so the rooms at their other ends can name them.
        /// </summary>
        public static Portal toScience105, toBathroom;

        public BackwardsScience104(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "Backwards Science 104";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals comes after AddPlatforms, since both doors are placed on platforms[0].
            SetPortals();

            // Uses the doingsciencemed track, like 101 and 103.
            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Science\Backwards Science 104\background"));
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
            // The door to 105 is at x 150 and the bathroom door at x 1900, both on the first
            // platform.
            toScience105 = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toBathroom = new Portal(1900, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs with BackwardsScience105.toScience104, so SetPortals must already have run on
            // that map.
            portals.Add(toScience105, BackwardsScience105.toScience104);
            // The bathroom end is Bathroom's ToLastMap property, not a field named for this room.
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
