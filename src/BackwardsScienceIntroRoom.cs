/*
 * The Backwards Intro to Science level: a floor and the tear back to the Break Room. It keeps the
 * list of captured portal specialists that the backwards classrooms hold, which the Flower God's
 * quest counts.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class BackwardsScienceIntroRoom : MapClass
    {
        public static Portal toBreakRoom;
        public List<CapturedPortalSpecialist> capturedSpecialists;

        public BackwardsScienceIntroRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "Backwards Intro to Science";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            capturedSpecialists = new List<CapturedPortalSpecialist>();

            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Science\Backwards Intro to Science\background"));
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
            toBreakRoom = new Portal(150, platforms[0], mapName, Portal.DoorType.Tear);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toBreakRoom, ScienceBreakRoom.toBackwardsIntro);
        }
    }
}
