/*
 * The The Stage level: a floor across the room and the way to Backstage.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TheStage : MapClass
    {
        /// <summary>
        /// The only portal here. Backstage.toStage is its partner, linked in SetDestinationPortals.
        /// </summary>
        public static Portal toBackstage;

        public TheStage(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3600;
            mapName = "The Stage";
            // Unlike the other maps here, the rectangle starts at Y = -2, not 0.
            mapRec = new Rectangle(0, -2, mapWidth, mapHeight);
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
            background.Add(content.Load<Texture2D>(@"Maps\Music\The Stage\background"));
            // Beethoven is loaded after the base content. UnloadNPCContent below calls UnloadNPC
            // with the same four arguments, so the load and unload stay matched.
            LoadNPC("Beethoven", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // Uses the same name, null, "student_male" and false as the LoadNPC call. If one set
            // of arguments changes, the other must change with it.
            UnloadNPC("Beethoven", null, "student_male", false);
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
            // Created on platforms[0], which AddPlatforms has already set up by the time the
            // constructor gets here.
            toBackstage = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Links toBackstage to Backstage's static toStage. That field holds whatever Backstage
            // last assigned, or null if it has not yet.
            portals.Add(toBackstage, Backstage.toStage);
        }
    }
}
