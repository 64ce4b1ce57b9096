/*
 * The Egypt level: a floor across the room and the ways to Boss Desert 1, Road to Egypt and the
 * Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Egypt : MapClass
    {
        /// <summary>
        /// The portals are static so that other maps' SetDestinationPortals can pair them, as this
        /// class does with BossDesert1.toEgypt, RoadToEgypt.toEgypt and Bathroom.ToLastMap.
        /// </summary>
        public static Portal toBossDesert, toBathroom;
        static Portal toRoadToEgypt;
        public static Portal ToRoadToEgypt { get { return toRoadToEgypt; } }

        public Egypt(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3600;
            mapName = "Egypt";
            // The map rectangle starts 10 pixels down instead of at 0 and spans the 3600x720 map.
            mapRec = new Rectangle(0, 10, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // SetPortals must run after AddPlatforms, because every portal is placed on
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.egypt;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Egypt\background"));
            // The three NPC loads here are matched one for one by the UnloadNPC calls in
            // UnloadNPCContent, with the same arguments.
            LoadNPC("Chained Pharaoh Guard", null, "student_male", false);
            LoadNPC("Pharaoh Guard", null, "student_male", false);
            LoadNPC("Time Knight's Scribe", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Chained Pharaoh Guard", null, "student_male", false);
            UnloadNPC("Pharaoh Guard", null, "student_male", false);
            UnloadNPC("Time Knight's Scribe", null, "student_male", false);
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
            // All three portals stand on the floor platform at x 150, 1725 and 3300. Only the one
            // to the Bathroom is a door.
            toBossDesert = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
            toRoadToEgypt = new Portal(1725, platforms[0], mapName, Portal.DoorType.none);
            toBathroom = new Portal(3300, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each pair links a portal here to its destination portal on the other map. Those
            // maps' static portals must already be set when this runs.
            portals.Add(toBossDesert, BossDesert1.toEgypt);
            portals.Add(toRoadToEgypt, RoadToEgypt.toEgypt);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
