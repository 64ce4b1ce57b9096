/*
 * Napoleon's Camp: a floor, the way to Limbo, and Wobbles the Weasel, whose last run and death the
 * DeathOfWobbles scene plays through DrawWobbles and PlayWoobleDeath.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A 3600-by-720 map with no enemies and no vertical scrolling, holding two door portals on the
    /// first platform, to Limbo at x 150 and to the Bathroom at x 3300, plus a weasel. The
    /// constructor builds platforms, bounds, NPCs and portals before the weasel, because the
    /// weasel's height is read from platforms[0]. The weasel is drawn with the texture loaded in
    /// LoadContent, and once wobblesDying is set, each PlayWoobleDeath call advances a shared death
    /// count.
    /// </summary>
    public class NapoleonsCamp : MapClass
    {
        /// <summary>
        /// Static, so each new NapoleonsCamp replaces the portals other maps may read.
        /// </summary>
        public static Portal toLimbo, toBathroom;
        public WobblesTheWeasel wobblesTheWeasel;
        public bool wobblesDying;
        Texture2D wobbles;
        int deathTimer;

        public NapoleonsCamp(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3600;
            mapName = "Napoleon's Camp";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Placed 55 pixels above the first platform's top, which exists only after
            // AddPlatforms.
            wobblesTheWeasel = new WobblesTheWeasel(game, 2600, platforms[0].RecY - 55, 1200);

            currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Napoleon's Camp\background"));
            wobbles = content.Load<Texture2D>(@"Maps\History\Napoleon's Camp\wobbles");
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
            toLimbo = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toBathroom = new Portal(3300, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toLimbo, Limbo.toHistory);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }

        public void DrawWobbles(SpriteBatch s)
        {
            wobblesTheWeasel.Draw(s, wobbles);
        }

        /// <summary>
        /// Counts Wobbles' last moments while wobblesDying is set; true once they are over.
        /// </summary>
        public bool PlayWoobleDeath()
        {
            if (!wobblesDying)
                return false;

            // Calls before the 120th after wobblesDying is set return false; the 120th resets the
            // count to 0 and marks the weasel Finished. wobblesDying stays set, so further calls
            // start a new count of 120.
            deathTimer++;
            if (deathTimer >= 120)
            {
                deathTimer = 0;
                wobblesTheWeasel.Finished = true;
                return true;
            }
            return false;
        }
    }
}
