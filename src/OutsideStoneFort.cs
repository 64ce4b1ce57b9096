/*
 * The Stone Fort Gate level: a floor across the room and the ways to Stone Fort - Central and the
 * Bathroom.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class OutsideStoneFort : MapClass
    {
        /// <summary>
        /// toBathroom is a public static field that any code can overwrite, while toCampMiddle is
        /// only readable from outside through ToCampMiddle; both are replaced on each construction.
        /// </summary>
        public static Portal toBathroom;
        static Portal toCampMiddle;
        public static Portal ToCampMiddle { get { return toCampMiddle; } }

        public OutsideStoneFort(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "Stone Fort Gate";
            // Copies the 2200 by 720 size set just above, so the size lines must stay before it.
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
            background.Add(content.Load<Texture2D>(@"Maps\History\Stone Fort Gate\background"));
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
            // Both exits are built on platforms[0], so the platform list must be filled before
            // SetPortals runs, as the constructor's order makes sure.
            toCampMiddle = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
            toBathroom = new Portal(1900, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toCampMiddle, StoneFortCentral.ToOutsideCamp);
            // The bathroom door leads to Bathroom.ToLastMap, the same destination PharaohsRoad
            // gives its bathroom door; both destinations are read at call time and must already be
            // set.
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
