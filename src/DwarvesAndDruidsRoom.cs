/*
 * The Dwarves & Druids Club level: a floor across the room and the ways to Realm of the Beta Boss and
 * South Hall.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A 1600 by 720 room with no enemies and no vertical scrolling. It has one door near each end
    /// of the floor.
    /// </summary>
    public class DwarvesAndDruidsRoom : MapClass
    {
        /// <summary>
        /// The portals are static so that Realm of the Beta Boss and South Hall can pair their
        /// portals with these.
        /// </summary>
        public static Portal toBetaBoss, toSouthHall;

        public DwarvesAndDruidsRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1600;
            mapName = "Dwarves & Druids Club";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // The platforms come first, because SetPortals reads platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Adds the club's background after the base content has loaded.
            background.Add(content.Load<Texture2D>(@"Maps\School\Dwarves & Druids Club\background"));
        }

        public override void Update()
        {
            base.Update();
            // Music and ambience are called on every update, after the base update.
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Places a door at x 150 and a door at x 1400, both on the first platform.
            toBetaBoss = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toSouthHall = new Portal(1400, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs each door with the matching static portal of the room it leads to, using the
            // value that portal holds at the time of the call.
            portals.Add(toBetaBoss, RealmofTheBetaBoss.toDDRoom);
            portals.Add(toSouthHall, SouthHall.toDDRoom);
        }
    }
}
