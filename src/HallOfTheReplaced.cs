/*
 * Builds the Hall of the Replaced, a small room that does not scroll. It is entered from Limbo
 * through that map's lock-guarded portal and has one portal back. Update reuses the Limbo
 * ambience. The first time the player moves past x 540 while the chapter flag foundSherlock is
 * unset, it sets the flag, queues a line of dialogue and checks an achievement.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class HallOfTheReplaced : MapClass
    {
        public static Portal toLimbo;

        Texture2D foreground;

        public HallOfTheReplaced(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1556;
            mapName = "Hall of the Replaced";
            // Placed at the origin with mapHeight as its real height, since yScroll is false and
            // no offset from y 1080 is needed.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0;

            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps\\Literature\\HallOfTheReplaced\\background"));
            foreground = content.Load<Texture2D>("Maps\\Literature\\HallOfTheReplaced\\foreground");

            LoadNPC("Dr. Watson");
            LoadNPC("Jacob Marley");
            LoadNPC("Dr. Frankenstein", new List<string> { "Human" });
            LoadNPC("Sherlock Holmes");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

            UnloadNPC("Dr. Watson");
            UnloadNPC("Jacob Marley");
            // The name list, including the extra "Human" list, must mirror LoadContent so the same
            // content is released.
            UnloadNPC("Dr. Frankenstein", new List<string> { "Human" });
            UnloadNPC("Sherlock Holmes");
        }

        public override void PlayAmbience()
        {
            base.PlayAmbience();

            // Plays the Limbo loop rather than a track of its own.
            Sound.PlayAmbience("ambience_limbo_loop");
        }

        public override void Update()
        {
            base.Update();

            PlayAmbience();

            // The threshold is 390 + 150 = 540 on RecX. The flag is set before the dialogue and
            // achievement calls, so later frames skip this block.
            if(player.RecX > 390 + 150 && !game.ChapterFour.ChapterBooleans["foundSherlock"])
            {
                game.ChapterFour.ChapterBooleans["foundSherlock"] = true;
                Chapter.effectsManager.AddInGameDialogue("Oh! Sherlock!", "Dr. Watson", "Normal", 90);
                game.CheckAchievementUnlock(AchievementManager.Achievement.My_Beloved_Sherlock);
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // The only portal. Its x of 135 is on platforms[0], so AddPlatforms must run first.
            toLimbo = new Portal(135, platforms[0], "Hall of the Replaced");
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Pairs with Limbo's static toHallOfReplaced, which Limbo must already have built.
            portals.Add(toLimbo, Limbo.toHallOfReplaced);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
        }
    }
}
