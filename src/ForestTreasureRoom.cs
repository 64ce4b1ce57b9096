/*
 * The Forest Treasure Room level: a floor across the room and the way to Forest of Trenches.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A 1300x720 room with no enemies whose one door, toForest, leads to Forest of Trenches. Each
    /// Update plays music and ambience after the base update.
    /// </summary>
    public class ForestTreasureRoom : MapClass
    {
        /// <summary>
        /// Static so the other map can link to it; building another of these rooms replaces it.
        /// </summary>
        public static Portal toForest;

        public ForestTreasureRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1300;
            mapName = "Forest Treasure Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // AddPlatforms must run before SetPortals, which places the door on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Forest Treasure Room\background"));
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
            toForest = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Reads ForestOfTrenches.toForestTreasureRoom, so that map's SetPortals must have run
            // before this is called, or the link gets whatever that field holds at the time.
            portals.Add(toForest, ForestOfTrenches.toForestTreasureRoom);
        }
    }
}
