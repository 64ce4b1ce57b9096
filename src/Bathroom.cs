/*
 * The Bathroom every outhouse door leads into. Its one door, ToLastMap, always leads back through
 * the outhouse the player came in by, and the toilet opens the save menu.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Bathroom : MapClass
    {
        /// <summary>
        /// The portal is static, so other maps can link to it through ToLastMap without holding a
        /// Bathroom.
        /// </summary>
        static Portal toLastMap;
        public static Portal ToLastMap { get { return toLastMap; } }
        Rectangle toilet;

        public Bathroom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Bathroom";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // The toilet is a 200x250 box whose bottom rests on the floor's top edge. This needs
            // AddPlatforms to have filled platforms first.
            toilet = new Rectangle(700, platforms[0].RecY - 250, 200, 250);

            currentBackgroundMusic = Sound.MusicNames.none;
        }

        /// <summary>
        /// When the load redirect below applies, it overwrites the BackwardsScience102.toBathroom
        /// destination that SetDestinationPortals gave toLastMap.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\Bathroom\background"));

            // Whichever outhouse was used, the way out leads back to it.
            if (lastPortalUsed != null && lastPortalUsed != toLastMap)
                portals[toLastMap] = lastPortalUsed;
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // The prompt box is 43x65, centered over the toilet and ending 5 px above it. With
            // toilet.Center.X at 800, it sits at x 779, 70 px above the toilet's top.
            Rectangle fRec = new Rectangle(toilet.Center.X - 21, toilet.Y - 70, 43, 65);
            if (player.VitalRec.Intersects(toilet))
            {
                // Rectangle compares by value, and the same rectangle is rebuilt every frame, so
                // this check keeps one prompt from piling up frame after frame.
                if (!Chapter.effectsManager.fButtonRecs.Contains(fRec))
                    Chapter.effectsManager.AddFButton(fRec);

                if (HelperMethods.InteractPressed())
                {
                    // The save menu is reset before the state switches, so it opens from its start
                    // on each use.
                    SaveMenuBathroom.ResetMenu();
                    game.CurrentChapter.state = Chapter.GameState.saving;
                }
            }
            else
                Chapter.effectsManager.fButtonRecs.Remove(fRec);
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The way out stands 150 px along the floor.
            toLastMap = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toLastMap, BackwardsScience102.toBathroom);
        }
    }
}
