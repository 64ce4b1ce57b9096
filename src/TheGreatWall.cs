/*
 * The The Great Wall level: a floor across the room and the way to Forest of Trenches.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TheGreatWall : MapClass
    {
        /// <summary>
        /// Static, so ForestOfTrenches can read it as a destination. It is null until a
        /// TheGreatWall has been constructed.
        /// </summary>
        public static Portal toGlitchMaps;

        public TheGreatWall(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3000;
            mapName = "The Great Wall";
            // Unlike the other maps, the rectangle starts at y 126, so it spans 126 to 846
            // vertically while staying 3000 wide.
            mapRec = new Rectangle(0, 126, mapWidth, mapHeight);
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
            background.Add(content.Load<Texture2D>(@"Maps\History\The Great Wall\background"));
            // NPC content is loaded after the background image.
            LoadNPC("Julius Caesar", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // The arguments match those passed to LoadNPC in LoadContent.
            UnloadNPC("Julius Caesar", null, "student_male", false);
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
            // Placed at x 150 on the first platform with no door, so it needs platforms[0] to
            // exist when SetPortals runs.
            toGlitchMaps = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs this exit with ForestOfTrenches.toGreatWall, which must already be set, or the
            // stored destination is null.
            portals.Add(toGlitchMaps, ForestOfTrenches.toGreatWall);
        }
    }
}
