/*
 * The The Far Side 2 level: a floor across the room and the ways to Axis of Literature 2 and The
 * Quad 2.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class CH5TheFarSide : MapClass
    {
        public static Portal fromAxis;
        /// <summary>
        /// Private, so other rooms read it only through ToTheQuad and cannot replace it.
        /// </summary>
        static Portal toTheQuad;
        public static Portal ToTheQuad { get { return toTheQuad; } }

        public CH5TheFarSide(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2500;
            mapName = "The Far Side 2";
            // The rectangle is raised 34 px, so its bottom is at 686 rather than 720, and bounds
            // tied to mapRec shift with it.
            mapRec = new Rectangle(0, -34, mapWidth, mapHeight);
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
            background.Add(content.Load<Texture2D>(@"Maps\School\The Far Side 2\background"));
            // Each NPC loaded here is unloaded in UnloadNPCContent with the same arguments, so the
            // two lists must stay matched.
            LoadNPC("Claire Voyant", null, "student_male", false);
            LoadNPC("Steve Pantski", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // These mirror the LoadNPC calls in LoadContent.
            UnloadNPC("Claire Voyant", null, "student_male", false);
            UnloadNPC("Steve Pantski", null, "student_male", false);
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
            // Both portals sit on the first platform: a tear at x 150 and, at x 2200, a portal
            // with no door.
            fromAxis = new Portal(150, platforms[0], mapName, Portal.DoorType.Tear);
            toTheQuad = new Portal(2200, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // The destinations are read from AxisOfLiterature2 and CH5TheQuad when this runs, so
            // both rooms' portals must already be set.
            portals.Add(fromAxis, AxisOfLiterature2.toFarSide);
            portals.Add(toTheQuad, CH5TheQuad.ToFarSide);
        }
    }
}
