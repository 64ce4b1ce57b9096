/*
 * The Manager's Office level: a floor across the room and the way to Axis of Creativity -
 * Outskirts.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A level with one floor and a single door leading to Axis of Creativity - Outskirts;
    /// enemyAmount is 0. The constructor sets the size and mapRec before building platforms, bounds
    /// and portals, because SetPortals places the door on platforms[0]. The door is static so the
    /// other level can pair with it, and SetDestinationPortals links the two once both levels
    /// exist.
    /// </summary>
    public class ManagersOffice : MapClass
    {
        static Portal toAxisOfMusic;
        public static Portal ToAxisOfMusic { get { return toAxisOfMusic; } }

        public ManagersOffice(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2800;
            mapName = "Manager's Office";
            // Must come before AddPlatforms, which puts the floor's top at mapRec.Bottom - 90,
            // which is 720 - 90 = 630.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.artroom;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Music\Manager's Office\background"));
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
            toAxisOfMusic = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // AxisOfCreativityOutskirts.ToManagersOffice has to be set already, so this call waits
            // until every level is built.
            portals.Add(toAxisOfMusic, AxisOfCreativityOutskirts.ToManagersOffice);
        }
    }
}
