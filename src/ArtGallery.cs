/*
 * The Art Gallery level: a floor across the room.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A plain room with one NPC, no doors and no enemies.
    /// </summary>
    public class ArtGallery : MapClass
    {
        public ArtGallery(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "Art Gallery";
            // mapRec starts at y 1 here, not 0 as in most maps.
            mapRec = new Rectangle(0, 1, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // AddPlatforms runs before the other setup calls, as in every map here.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.artroom;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Music\Art Gallery\background"));
            // The NPC is loaded with the same four arguments that UnloadNPCContent passes to
            // UnloadNPC, and the two calls must stay matched.
            LoadNPC("Percy von Lugsworth", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // base.UnloadNPCContent runs first, then this map's own NPC is released.
            UnloadNPC("Percy von Lugsworth", null, "student_male", false);
        }

        public override void Update()
        {
            base.Update();
            // The artroom track set in the constructor is played from here on every update.
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
        }
    }
}
