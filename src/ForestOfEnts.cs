/*
 * The Forest of Ents, where the Jarod Stones rescued across the world come to live: every level
 * that holds one adds it to jarods, and the Jarod quests count how many are finished.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ForestOfEnts : MapClass
    {
        public static Portal toBathroom;
        public List<JarodKhan> jarods;

        public ForestOfEnts(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3600;
            mapName = "Forest of Ents";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            jarods = new List<JarodKhan>();

            currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Literature\Forest of Ents\background"));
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
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
