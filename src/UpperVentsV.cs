/*
 * The Upper Vents V level: a floor across the room and the ways to Trenchcoat Meeting and Upper
 * Vents II. fromTrenchcoatQuest is a spot other code moves the player to.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class UpperVentsV : MapClass
    {
        /// <summary>
        /// fromTrenchcoatQuest is built in SetPortals but never paired in SetDestinationPortals, so
        /// it is not an exit of this map.
        /// </summary>
        public static Portal toTrenchcoatMeeting, fromTrenchcoatQuest;
        /// <summary>
        /// Private and static; Upper Vents II reads it through ToUpperVents2 to pair its own door.
        /// </summary>
        static Portal toUpperVents2;
        public static Portal ToUpperVents2 { get { return toUpperVents2; } }

        /// <summary>
        /// A 2600 by 720 room; platforms are built before SetPortals, which places all three
        /// portals on platforms[0].
        /// </summary>
        public UpperVentsV(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2600;
            mapName = "Upper Vents V";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.ventsnoir;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Vents\Upper Vents V\background"));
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
            // The Trenchcoat Meeting exit uses DoorType.none, while the Upper Vents II exit uses
            // Door.
            toTrenchcoatMeeting = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
            toUpperVents2 = new Portal(1225, platforms[0], mapName, Portal.DoorType.Door);
            // Built with the other portals so it exists whenever this map does, though nothing
            // here pairs it.
            fromTrenchcoatQuest = new Portal(2300, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toTrenchcoatMeeting, TrenchcoatMeeting.toUpperVentsV);
            // Reads UpperVentsII.toUpperVentsV at call time; Upper Vents II sets it only in its
            // own SetPortals, so it is null until an Upper Vents II has been built.
            portals.Add(toUpperVents2, UpperVentsII.toUpperVentsV);
        }
    }
}
