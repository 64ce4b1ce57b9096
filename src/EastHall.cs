/*
 * The East Hall level: a floor across the room and the way to Janitor's Closet.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A 1600 by 720 hall with no enemies and no vertical scrolling. It has a single door.
    /// </summary>
    public class EastHall : MapClass
    {
        /// <summary>
        /// The portal is static so that it can be reached from other maps.
        /// </summary>
        public static Portal toJanitorCloset;

        public EastHall(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1600;
            mapName = "East Hall";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // The platforms are built before SetPortals, which places the door on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Adds the hall's background after the base content has loaded.
            background.Add(content.Load<Texture2D>(@"Maps\School\East Hall\background"));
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
            // The door sits at x 150 on the first platform.
            toJanitorCloset = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs this door with the static portal JanitorCloset.ToArtHall.
            portals.Add(toJanitorCloset, JanitorCloset.ToArtHall);
        }
    }
}
