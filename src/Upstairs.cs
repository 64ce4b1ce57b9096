/*
 * The Upstairs level: a floor across the room and the ways to North Hall and the Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Upstairs : MapClass
    {
        /// <summary>
        /// Static: shared by every instance and replaced whenever Upstairs is built again.
        /// </summary>
        public static Portal toNorthHall, toBathroom;

        public Upstairs(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 5200;
            mapName = "Upstairs";
            // Unlike the other rooms, this rectangle starts 41 pixels above zero, so it spans y
            // from -41 to 679 rather than 0 to 720.
            mapRec = new Rectangle(0, -41, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // Both doors are placed on platforms[0], so platforms are built before SetPortals.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\Upstairs\background"));
            // The NPC load here and the unload in UnloadNPCContent take the same four arguments;
            // change them together so the pair stays matched.
            LoadNPC("Abby", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // The base unload runs first, then this map's own NPC is released with the arguments
            // LoadContent used.
            UnloadNPC("Abby", null, "student_male", false);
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
            toNorthHall = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            // The two exits share platforms[0], one for North Hall and one for the Bathroom.
            toBathroom = new Portal(4900, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toNorthHall, NorthHall.ToUpstairsRight);
            // Upper Vents III also pairs its bathroom door with Bathroom.ToLastMap, so both maps
            // lead to the same portal.
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
