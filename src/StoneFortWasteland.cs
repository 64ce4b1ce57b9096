/*
 * The Stone Fort Wasteland level: a floor across the room, the way to the Bathroom and the way on
 * to the Axis of Historical Reality.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Sets up a 1400 by 720 map with yScroll off and an enemyAmount of zero, and loads its
    /// background. Each update runs the base logic, then music and ambience. SetPortals creates two
    /// doors on the first platform, and SetDestinationPortals pairs each with a static portal on
    /// another map.
    /// </summary>
    public class StoneFortWasteland : MapClass
    {
        /// <summary>
        /// These are static so other maps can link to them. Each SetPortals call replaces them with
        /// new Portal objects.
        /// </summary>
        public static Portal toBathroom;
        public static Portal toAxis;

        public StoneFortWasteland(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1400;
            mapName = "Stone Fort Wasteland";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Stone Fort Wasteland\background"));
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
            toAxis = new Portal(1250, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // This must run after the Bathroom and Axis maps have built their portals, since their
            // static fields are read here.
            portals.Add(toBathroom, Bathroom.ToLastMap);
            portals.Add(toAxis, AxisOfHistoricalReality.toWasteland);
        }
    }
}
