/*
 * The Boss Desert 2 level: a floor across the room and the ways to Boss Desert 1 and Boss Desert
 * 3.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class BossDesert2 : MapClass
    {
        /// <summary>
        /// These fields are static so the neighbouring maps can pair with them. BossDesert1 and
        /// BossDesert3 expose matching toBossDesert2 fields for the same purpose.
        /// </summary>
        public static Portal toBossDesert1, toBossDesert3;

        public BossDesert2(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Boss Desert 2";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            // The room has no enemies and does not scroll vertically: a single screen 720 pixels
            // tall and 2400 wide.
            enemyAmount = 0;
            yScroll = false;

            // Platforms must exist before SetPortals runs, because both portals are placed on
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
            background.Add(content.Load<Texture2D>(@"Maps\History\Boss Desert 2\background"));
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
            // The two exits sit near either end of the floor, at x 150 and x 2100.
            toBossDesert1 = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
            toBossDesert3 = new Portal(2100, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each exit is paired with its arrival portal in the neighbouring map. Because this
            // reads their static fields, those maps must already have set their portals.
            portals.Add(toBossDesert1, BossDesert1.toBossDesert2);
            portals.Add(toBossDesert3, BossDesert3.toBossDesert2);
        }
    }
}
