/*
 * The screen where Daryl holds something up to read it (a note, a journal, a statue plaque, an
 * EP): the held thing fills the screen and its text fades in after a delay, page by page. Back
 * or Enter on the last page puts it away and runs the exit action, or returns to the game.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Callers use this in a set order: SetNoteType, then LoadContent, then SetMenuText or
    /// SetTextToDraw. LoadContent clears both page lists and resets appearDelay to 0 and alphaStep
    /// to 1, so any text or images set before it are lost. It does not reset exitAction or
    /// elisJournal, so they keep their last values until they are set again.
    /// </summary>
    public class DarylHoldingSomethingMenu
    {
        public enum HoldingThing { Paper, Journal, EP, QuadStatue, GlitchedStatue }

        public Player currentPlayer;

        Game1 game;
        ContentManager content;
        HoldingThing type;
        Texture2D thing;
        Action exitAction;
        List<string> textPages = new List<string>();
        List<Texture2D> imagePages = new List<Texture2D>();
        /// <summary>
        /// page indexes both page lists at once. timer counts Update calls since LoadContent.
        /// appearDelay is how many of those calls pass before the text starts to fade in.
        /// </summary>
        int page, appearDelay, timer;
        /// <summary>
        /// Once the delay has passed, alphaStep is added to textAlpha on each Update until it
        /// reaches 1. With a step of 0.05, the text is fully shown after 20 frames. The LoadContent
        /// defaults (delay 0, step 1) show the text in full on the first Update.
        /// </summary>
        float alphaStep, textAlpha;
        bool elisJournal;

        public DarylHoldingSomethingMenu(Game1 g)
        {
            game = g;
        }

        public void SetNoteType(HoldingThing type)
        {
            this.type = type;
        }

        public void LoadContent()
        {
            // The content manager is created once and then reused. Exit unloads it, so every
            // texture loaded through it is released, and the next LoadContent loads the held thing
            // again.
            if (content == null)
                content = new ContentManager(game.Services, "Content");
            switch (type)
            {
                case HoldingThing.Paper: thing = content.Load<Texture2D>("Menus\\HoldingSomething\\Paper"); break;
                case HoldingThing.Journal: thing = content.Load<Texture2D>("Menus\\HoldingSomething\\Journal"); break;
                case HoldingThing.EP: thing = content.Load<Texture2D>("Menus\\HoldingSomething\\EP"); break;
                case HoldingThing.QuadStatue: thing = content.Load<Texture2D>("Menus\\HoldingSomething\\QuadStatue"); break;
                case HoldingThing.GlitchedStatue: thing = content.Load<Texture2D>("Menus\\HoldingSomething\\GlitchedStatue"); break;
            }
            textPages.Clear();
            imagePages.Clear();
            page = 0;
            timer = 0;
            textAlpha = 0;
            appearDelay = 0;
            alphaStep = 1;
        }

        public void SetMenuExitAction(Action action)
        {
            exitAction = action;
        }

        /// <summary>
        /// The text is split into pages at "/page/".
        /// </summary>
        public void SetMenuText(string text, int appearDelay, float alphaStep, bool elisJournal)
        {
            // StringSplitOptions.None keeps empty pieces. "a/page/b" gives two pages. "a/page/"
            // also gives two, and the second one is blank.
            textPages = new List<string>(text.Split(new string[] { "/page/" }, StringSplitOptions.None));
            this.appearDelay = appearDelay;
            this.alphaStep = alphaStep;
            this.elisJournal = elisJournal;
        }

        public void SetTextToDraw(List<Texture2D> pages, int appearDelay, float alphaStep)
        {
            // A copy: LoadContent clears the list, and the caller shows its own list again.
            imagePages = new List<Texture2D>(pages);
            this.appearDelay = appearDelay;
            this.alphaStep = alphaStep;
        }

        /// <summary>
        /// Text and image pages share one page number, and the count is the longer of the two
        /// lists. If both are empty the count is 0, so PageCount() - 1 is -1 and Enter on page 0
        /// exits.
        /// </summary>
        int PageCount()
        {
            return Math.Max(textPages.Count, imagePages.Count);
        }

        /// <summary>
        /// The content is unloaded before the exit action runs. The action takes the place of the
        /// default return to the Game state; it does not run in addition to it.
        /// </summary>
        void Exit()
        {
            content.Unload();
            MyGamePad.ResetStates();
            Sound.PlayGlobalSoundEvent("ui_general_back");
            if (exitAction != null)
                exitAction();
            else
                game.CurrentChapter.state = Chapter.GameState.Game;
        }

        /// <summary>
        /// The fade starts only after appearDelay frames. With a delay of 30 and a step of 0.05,
        /// textAlpha starts rising on frame 31 and reaches 1 on frame 50. Input is handled on every
        /// frame, even while the text is still fading in.
        /// </summary>
        public void Update()
        {
            timer++;
            if (timer > appearDelay && textAlpha < 1)
                textAlpha = Math.Min(1, textAlpha + alphaStep);

            // The exit test comes first, so Enter on the last page closes the menu instead of
            // trying to advance. Back closes it from any page. Enter or Right moves forward, Left
            // moves back, and Right and Left never exit.
            if (HelperMethods.Menu_BackPressed() || (HelperMethods.Menu_EnterPressed() && page >= PageCount() - 1))
                Exit();
            else if ((HelperMethods.Menu_EnterPressed() || HelperMethods.Menu_RightPressed(20)) && page < PageCount() - 1)
                page++;
            else if (HelperMethods.Menu_LeftPressed(20) && page > 0)
                page--;
        }

        public void Draw(SpriteBatch s)
        {
            // A 75% black layer dims the game behind the held thing, which is always drawn in a
            // fixed 600x660 box.
            s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Game1.backgroundBlack * 0.75f);
            Rectangle area = new Rectangle(340, 30, 600, 660);
            s.Draw(thing, area, Color.White);

            // An image page is drawn over the held thing with the same fade as the text, so images
            // and text appear together.
            if (page < imagePages.Count)
                s.Draw(imagePages[page], area, Color.White * textAlpha);

            if (page < textPages.Count)
            {
                SpriteFont font = elisJournal ? Game1.dialogueFontItalic : Game1.dialogueFont;
                // Long notes shrink until they fit on the page.
                float scale = 1;
                string text = Game1.WrapText(font, textPages[page], area.Width - 100, scale);
                // The loop runs at most 4 times while the wrapped text is taller than the 560 px
                // available. Each pass multiplies the scale by the square root of available height
                // over measured height, then wraps the text again at the new scale. At scale 1
                // with text 800 px tall, the scale becomes sqrt(560/800) ≈ 0.837. The square root
                // is used because a smaller scale both shrinks the lines and fits more words on
                // each one.
                for (int i = 0; i < 4 && font.MeasureString(text).Y * scale > area.Height - 100; i++)
                {
                    scale *= (float)Math.Sqrt((area.Height - 100) / (font.MeasureString(text).Y * scale));
                    text = Game1.WrapText(font, textPages[page], area.Width - 100, scale);
                }
                // The text sits 50 px inside the box on the left and top, matching the 500 px
                // width used for wrapping.
                s.DrawString(font, text, new Vector2(area.X + 50, area.Y + 50), Color.Black * textAlpha, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            }

            // A page counter such as "2 / 3" is centred on x = 640 under the box, and only when
            // there is more than one page.
            if (PageCount() > 1)
            {
                string pageText = (page + 1) + " / " + PageCount();
                Game1.OutlineFont(Game1.CalibriBold_Small, s, pageText, 1, 640 - Game1.CalibriBold_Small.MeasureString(pageText).X / 2, 695, Color.Black, Color.White);
            }
        }
    }
}
