/*
 * The Musical Trial Two level: a floor across the room and the way to Musical Trial One.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MusicalTrialTwo : MapClass
    {
        /// <summary>
        /// Static so MusicalTrialOne can pair its own portal with this one; each SetPortals call
        /// rebuilds it, replacing the earlier instance.
        /// </summary>
        public static Portal toTrial1;

        public MusicalTrialTwo(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 4100;
            mapName = "Musical Trial Two";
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
            background.Add(content.Load<Texture2D>(@"Maps\Music\Musical Trial Two\background"));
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
            // A portal with DoorType.none at 150 on platforms[0]; it relies on AddPlatforms having
            // run first, as the constructor orders the calls.
            toTrial1 = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs this portal with MusicalTrialOne.toTrial2 as that field stands now; if that
            // map has not set its portals yet, the pair takes whatever the field holds at this
            // moment.
            portals.Add(toTrial1, MusicalTrialOne.toTrial2);
        }
    }
}
