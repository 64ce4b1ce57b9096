/*
 * The The Grand Canal level: a floor across the room and the way to Bridge of Armanhand.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A 2200 by 720 room with no enemies. Its one door, toBridge, is paired with
    /// BridgeOfArmanhand.toGrandCanal.
    /// </summary>
    public class GrandCanal : MapClass
    {
        /// <summary>
        /// This field is static, so all instances share it, and it is replaced each time SetPortals
        /// runs.
        /// </summary>
        public static Portal toBridge;

        public GrandCanal(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "The Grand Canal";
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
            // The background is appended after the base content has loaded.
            background.Add(content.Load<Texture2D>(@"Maps\Music\The Grand Canal\background"));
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
            // A door at x 150, standing on the first platform. It relies on AddPlatforms having
            // filled platforms before SetPortals is called.
            toBridge = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // This pairing reads another map's static portal. If that map's SetPortals has not run
            // yet, the field is still null and null is what gets stored.
            portals.Add(toBridge, BridgeOfArmanhand.toGrandCanal);
        }
    }
}
