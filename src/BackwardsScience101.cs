/*
 * The Backwards Science 101 level: a floor, the door to Backwards Science 102, and a portal
 * specialist caught in a cage that only the corrupted H.A.M. M.E.L.T's swing can break.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class BackwardsScience101 : MapClass
    {
        public static Portal toScience102;
        /// <summary>
        /// Public, so other code can get at the caged specialist directly.
        /// </summary>
        public CapturedPortalSpecialist meleeSpecialist;

        public BackwardsScience101(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "Backwards Science 101";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals and AddPlatforms come before the specialist, which is placed on
            // platforms[0].
            SetPortals();

            // The specialist stands 338 pixels above the floor top at x 1200; the first line is
            // said when freed and the second when still caged, with CheckMeleeSpecialist as its
            // test.
            meleeSpecialist = new CapturedPortalSpecialist(1200, platforms[0].RecY - 338, player, false, "That bot swung right through my cage! I'm free!", "Only something that hits really hard could break this cage.", CheckMeleeSpecialist, 0, true);
            // The specialist is stored under key "1" and is also added to the intro room's list,
            // which needs that room to be in mapManager.maps by then under that exact name and
            // type, or the cast gives null.
            interactiveObjects.Add("1", meleeSpecialist);
            (Game1.mapManager.maps["Backwards Intro to Science"] as BackwardsScienceIntroRoom).capturedSpecialists.Add(meleeSpecialist);

            // Uses the doingsciencemed track.
            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Science\Backwards Science 101\background"));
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
            // The door to 102 is 150 pixels along the first platform.
            toScience102 = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs with BackwardsScience102.toScience101, so SetPortals must already have run on
            // that map too.
            portals.Add(toScience102, BackwardsScience102.toScience101);
        }

        /// <summary>
        /// Talking never frees this one; the H.A.M. M.E.L.T has to.
        /// </summary>
        bool CheckMeleeSpecialist()
        {
            // Always false, so talking to the specialist never opens the cage.
            return false;
        }
    }
}
