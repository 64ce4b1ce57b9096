/*
 * Stone Fort - West: a floor, the ways back to the central and east parts of the fort, and the
 * end of the Trojan horse's escort, which receives the horse's health from the east part.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Sets up a 2600 by 720 map with yScroll off and an enemyAmount of zero. It places two portals
    /// with DoorType.none at x 150 and 2300, and builds a static TrojanHorse after the portals
    /// exist. Each update runs the base logic, then music and ambience.
    /// </summary>
    public class StoneFortWest : MapClass
    {
        /// <summary>
        /// The fields are private and the properties only read them, so other maps can link to
        /// these portals but not replace them.
        /// </summary>
        static Portal toCentral, toEast;
        public static Portal ToCentral { get { return toCentral; } }
        public static Portal ToEast { get { return toEast; } }
        /// <summary>
        /// Every constructor call replaces this static field, so code elsewhere reaches the horse
        /// of the most recently built West map.
        /// </summary>
        public static TrojanHorse horse;

        public StoneFortWest(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2600;
            mapName = "Stone Fort - West";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // The horse is built after SetPortals, so platforms and portals already exist when it
            // is created.
            horse = new TrojanHorse(0, -105, player, this);
            horse.hasLocker = true;

            currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Stone Fort - West\background"));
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
            toCentral = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
            toEast = new Portal(2300, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toCentral, StoneFortCentral.ToFortWest);
            portals.Add(toEast, StoneFortEast.ToWest);
        }
    }
}
