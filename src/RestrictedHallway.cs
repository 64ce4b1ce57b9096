/*
 * The Musical Trial 666 level: a floor across the room and the way to the Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class RestrictedHallway : MapClass
    {
        /// <summary>
        /// Static, so other maps can name this door as a destination; each new RestrictedHallway
        /// replaces it when its constructor calls SetPortals.
        /// </summary>
        public static Portal toBathroom;

        public RestrictedHallway(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 4100;
            mapName = "Musical Trial 666";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // Called after the platform setup because SetPortals places the door on platforms[0].
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.artroom;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Added after base.LoadContent, so this texture follows anything the base puts in the
            // list.
            background.Add(content.Load<Texture2D>(@"Maps\Music\Musical Trial 666\background"));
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
            toBathroom = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Bathroom.ToLastMap is read at call time, so the Bathroom's portals have to exist
            // already.
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
