/*
 * Shown while the chapter is in its dead state. LoadContent, run on each death, fades the screen in
 * from the start and awards the first-death achievement. The player can reload the save last used
 * (when there is one) or quit to the main menu; both reset the game first.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// The menu has one or two options and keeps the selection as an index into them. Input waits
    /// until the fade-in has finished.
    /// </summary>
    public class DeathScreen : BaseMenu
    {
        /// <summary>
        /// alpha rises by 0.02 per frame, so the fade-in takes 50 frames, and every Update during
        /// the fade returns before reading input.
        /// </summary>
        float alpha;
        int selection;
        List<string> options;

        public DeathScreen(Game1 g) : base(Game1.whiteFilter, g)
        {
            options = new List<string>();
        }

        public void LoadContent()
        {
            CreateContentManagerIfNull();
            background = content.Load<Texture2D>("Menus\\DeathScreen");
            alpha = 0f;
            selection = 0;

            options.Clear();
            // The load option appears only when a selected save exists and is not empty. The quit
            // option is always added, so options is never empty and the modulo steps below never
            // divide by zero.
            if (game.SaveLoadManager.selectedSaveFile != null && !game.SaveLoadManager.selectedSaveFile.empty)
            {
                options.Add("LOAD LAST SAVE");
            }
            options.Add("QUIT TO MAIN MENU");

            // The achievement check runs on every death, not just the first.
            game.CheckAchievementUnlock(AchievementManager.Achievement.You_Killed_Daryl);
        }

        public override void Update()
        {
            if (alpha < 1f)
            {
                alpha += 0.02f;
                return;
            }

            if (HelperMethods.Menu_DownPressed(20))
            {
                // Down wraps from the last option to the first. With a single option the selection
                // stays at 0.
                selection = (selection + 1) % options.Count;
                Sound.PlayGlobalSoundEvent("ui_general_tab");
            }
            if (HelperMethods.Menu_UpPressed(20))
            {
                // Adding Count before subtracting keeps the value from going negative: with two
                // options, Up from 0 gives (0 + 2 - 1) % 2 = 1.
                selection = (selection + options.Count - 1) % options.Count;
                Sound.PlayGlobalSoundEvent("ui_general_tab");
            }

            if (HelperMethods.Menu_EnterPressed())
            {
                // The choice is recognised by its label, so this string must match the one added
                // in LoadContent.
                if (options[selection] == "LOAD LAST SAVE")
                {
                    // Loading first passes the save to the main menu. Both choices then go through
                    // ResetGameAndGoToMain.
                    game.mainMenu.LoadAfterReset(game.SaveLoadManager.selectedSaveFile);
                }
                game.ResetGameAndGoToMain();
            }
        }

        public override void Draw(SpriteBatch s)
        {
            // A black layer fades in together with the background, so the game behind goes dark as
            // the screen appears.
            s.Draw(Game1.whiteFilter, backgroundRec, Color.Black * alpha);
            s.Draw(background, backgroundRec, Color.White * alpha);

            string title = "DARYL IS DOWN";
            // The title is centred on x = 640 by subtracting half of its width measured at the 0.9
            // drawing scale.
            s.DrawString(Game1.TWCondensedExtraBold_ExtraLarge, title, new Vector2(640 - Game1.TWCondensedExtraBold_ExtraLarge.MeasureString(title).X / 2 * 0.9f, 240), Color.White * alpha, 0, Vector2.Zero, 0.9f, SpriteEffects.None, 0f);

            for (int i = 0; i < options.Count; i++)
            {
                if (i == selection)
                {
                    // The highlight bar uses the same 68 px row spacing as the labels, starting 6
                    // px above the selected one.
                    s.Draw(Game1.whiteFilter, new Rectangle(453, 404 + i * 68, 375, 57), new Color(251, 113, 39) * 0.5f * alpha);
                }
                s.DrawString(Game1.TWCondensedExtraBold_Large, options[i], new Vector2(640 - Game1.TWCondensedExtraBold_Large.MeasureString(options[i]).X / 2 * 0.7f, 410 + i * 68), Color.White * alpha, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
            }
        }
    }
}
