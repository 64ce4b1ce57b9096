/*
 * Shared helpers: keyboard and menu input with key repeat, frame animation stepping, clamping and
 * rotation, key and pad button prompts, and the dialogue box every NPC draws, with its scrolling,
 * wrapped, tag-styled text. The menu directions count how many updates they have been held, so
 * UpdateHeldDirections must run once per frame before any query.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public static class HelperMethods
    {
        public const float degreeToRadian = MathHelper.Pi / 180f;

        public static StringBuilder universalStringBuilder = new StringBuilder();
        public static Color buttonColor = Color.White;
        public static Color keyboardColor = Color.White;

        /// <summary>
        /// Visible characters of the dialogue line last drawn (tags not counted), and how many of
        /// them have scrolled out so far.
        /// </summary>
        public static int stringNum, scrollDialogueNum;
        public static Vector2 dialoguePosition = new Vector2(310, 85);

        static Rectangle dialogueBoxRec = new Rectangle(60, 20, 1160, 255);
        static Rectangle dialogueFaceRec = new Rectangle(85, 45, 200, 200);
        static StringBuilder glyphBuilder = new StringBuilder();

        /// <summary>
        /// Updates each menu direction has been held; 0 when released.
        /// </summary>
        static int upHeld, downHeld, leftHeld, rightHeld;
        /// <summary>
        /// Once the repeat delay has passed, a held direction fires again every this many updates.
        /// </summary>
        const int repeatRate = 6;

        #region Input
        public static bool KeyPressed(Keys k)
        {
            return Game1.g.current.IsKeyDown(k) && Game1.g.previousKeys.IsKeyUp(k);
        }

        public static bool KeyDown(Keys k)
        {
            return Game1.g.current.IsKeyDown(k);
        }

        public static bool InteractPressed()
        {
            return KeyPressed(Controls.interact.key) || MyGamePad.InteractPressed();
        }

        public static bool InteractHeld()
        {
            return KeyDown(Controls.interact.key) || MyGamePad.InteractHeld();
        }

        public static bool Menu_EnterPressed()
        {
            return KeyPressed(Keys.Enter) || MyGamePad.APressed();
        }

        public static bool Menu_BackPressed()
        {
            return KeyPressed(Keys.Back) || MyGamePad.BPressed();
        }

        public static void UpdateHeldDirections()
        {
            GamePadState pad = MyGamePad.currentState;
            upHeld = KeyDown(Keys.Up) || pad.DPad.Up == ButtonState.Pressed || pad.ThumbSticks.Left.Y > 0.5f ? upHeld + 1 : 0;
            downHeld = KeyDown(Keys.Down) || pad.DPad.Down == ButtonState.Pressed || pad.ThumbSticks.Left.Y < -0.5f ? downHeld + 1 : 0;
            leftHeld = KeyDown(Keys.Left) || pad.DPad.Left == ButtonState.Pressed || pad.ThumbSticks.Left.X < -0.5f ? leftHeld + 1 : 0;
            rightHeld = KeyDown(Keys.Right) || pad.DPad.Right == ButtonState.Pressed || pad.ThumbSticks.Left.X > 0.5f ? rightHeld + 1 : 0;
        }

        /// <summary>
        /// True on the first held update, then again once repeatDelay updates have passed and every
        /// repeatRate updates after that.
        /// </summary>
        static bool Repeat(int held, int repeatDelay)
        {
            return held == 1 || (held >= repeatDelay && (held - repeatDelay) % repeatRate == 0);
        }

        public static bool Menu_UpPressed(int repeatDelay = 20)
        {
            return Repeat(upHeld, repeatDelay);
        }

        public static bool Menu_DownPressed(int repeatDelay = 20)
        {
            return Repeat(downHeld, repeatDelay);
        }

        public static bool Menu_LeftPressed(int repeatDelay = 20)
        {
            return Repeat(leftHeld, repeatDelay);
        }

        public static bool Menu_RightPressed(int repeatDelay = 20)
        {
            return Repeat(rightHeld, repeatDelay);
        }
        #endregion

        #region Maths
        /// <summary>
        /// Counts timer down; when it runs out it is reloaded with delay and frame advances. Past
        /// lastFrame (inclusive) the frame wraps to 0 and true is returned for that one call.
        /// </summary>
        public static bool UpdateAnimation(ref int timer, int delay, ref int frame, int lastFrame)
        {
            timer--;
            if (timer <= 0)
            {
                timer = delay;
                frame++;
                if (frame > lastFrame)
                {
                    frame = 0;
                    return true;
                }
            }
            return false;
        }

        public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
        }

        /// <summary>
        /// Rotates the offset point by radians and places it relative to origin.
        /// </summary>
        public static Vector2 RotateAboutOrigin(Vector2 point, Vector2 origin, float radians)
        {
            return Vector2.Transform(point, Matrix.CreateRotationZ(radians)) + origin;
        }
        #endregion

        #region Button prompts
        static string KeyLabel(Keys key)
        {
            switch (key)
            {
                case Keys.Back:
                    return "Backspace";
                case Keys.Escape:
                    return "Esc";
                case Keys.LeftShift:
                case Keys.RightShift:
                    return "Shift";
                case Keys.LeftControl:
                case Keys.RightControl:
                    return "Ctrl";
                case Keys.LeftAlt:
                case Keys.RightAlt:
                    return "Alt";
            }
            Controls.KeyBinding binding = new Controls.KeyBinding() { key = key };
            Controls.SetKeyString(ref binding);
            return binding.controlString == "Empty" ? key.ToString() : binding.controlString;
        }

        /// <summary>
        /// Draws a key cap filling rec: an outline in the given colour around a dark face with the
        /// key's label fitted inside.
        /// </summary>
        public static void DrawKeyboardButton(SpriteBatch s, Keys key, Rectangle rec, Color color)
        {
            s.Draw(Game1.whiteFilter, rec, color);
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X + 2, rec.Y + 2, rec.Width - 4, rec.Height - 4), Color.Black * (color.A / 255f));

            string label = KeyLabel(key);
            Vector2 size = Game1.CalibriBold_Small.MeasureString(label);
            float scale = Math.Min((rec.Width - 8) / size.X, (rec.Height - 4) / size.Y);
            scale = Math.Min(scale, 1f);
            s.DrawString(Game1.CalibriBold_Small, label, new Vector2(rec.Center.X - size.X * scale / 2, rec.Center.Y - size.Y * scale / 2), color, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Same key cap centred on position, 80 pixels tall and at least 80 wide before scaling.
        /// </summary>
        public static void DrawKeyboardButton(SpriteBatch s, Keys key, Vector2 position, Color color, float scale)
        {
            float width = Math.Max(80, Game1.CalibriBold_Small.MeasureString(KeyLabel(key)).X + 20) * scale;
            float height = 80 * scale;
            DrawKeyboardButton(s, key, new Rectangle((int)(position.X - width / 2), (int)(position.Y - height / 2), (int)width, (int)height), color);
        }

        public static void DrawConsoleButton(SpriteBatch s, Texture2D button, Rectangle rec, Color color, bool menuButton)
        {
            s.Draw(button, rec, color);
        }

        public static void DrawConsoleButton(SpriteBatch s, Texture2D button, Vector2 position, Rectangle? source, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float depth, bool menuButton)
        {
            s.Draw(button, position, source, color, rotation, origin, scale, effects, depth);
        }

        public static void DrawLargeHUDIcon(SpriteBatch s, Texture2D icon, Vector2 position)
        {
            s.Draw(icon, position, Color.White);
        }
        #endregion

        #region Dialogue
        public static void ResetScrollDialogue()
        {
            scrollDialogueNum = 0;
            stringNum = 0;
        }

        public static void DrawDialogueBox(SpriteBatch s)
        {
            s.Draw(Game1.whiteFilter, dialogueBoxRec, Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(dialogueBoxRec.X + 3, dialogueBoxRec.Y + 3, dialogueBoxRec.Width - 6, dialogueBoxRec.Height - 6), Color.Black * 0.9f);
        }

        public static void DrawDialogueFace(SpriteBatch s, Texture2D face)
        {
            s.Draw(face, dialogueFaceRec, Color.White);
        }

        public static void DrawDialogueName(SpriteBatch s, string name)
        {
            Game1.OutlineFont(Game1.dialogueFontBold, s, name, 1, dialoguePosition.X, dialogueBoxRec.Y + 12, Color.Black, Color.White);
        }

        struct Glyph
        {
            public char c;
            public SpriteFont font;
            public Color color;
            public Vector2 position;
        }

        /// <summary>
        /// Wraps the line to width and draws as many characters as have scrolled out, advancing
        /// the scroll by drawSpeed up to the line's length. {bold}, {italics} and {normal} switch
        /// the font; {map}, {sxp}, {textbook} and {story} colour the words that follow until
        /// {normal}. Tags are neither drawn nor counted. Words wider than a line (unspaced
        /// Chinese text) break between characters.
        /// </summary>
        public static void DrawWrapTextWithScroll(SpriteFont font, string text, int width, SpriteBatch s, Vector2 position, int drawSpeed, SpriteFont boldFont, SpriteFont italicFont)
        {
            List<Glyph> glyphs = new List<Glyph>();
            SpriteFont currentFont = font;
            Color currentColor = Color.White;

            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '{')
                {
                    int end = text.IndexOf('}', i);
                    if (end > i)
                    {
                        bool isTag = true;
                        switch (text.Substring(i + 1, end - i - 1))
                        {
                            case "normal":
                                currentFont = font;
                                currentColor = Color.White;
                                break;
                            case "italics":
                                currentFont = italicFont;
                                break;
                            case "bold":
                                currentFont = boldFont;
                                break;
                            case "map":
                                currentColor = Color.DeepSkyBlue;
                                break;
                            case "sxp":
                                currentColor = Color.MediumPurple;
                                break;
                            case "textbook":
                                currentColor = Color.Orange;
                                break;
                            case "story":
                                currentColor = Color.Gold;
                                break;
                            default:
                                isTag = false;
                                break;
                        }
                        if (isTag)
                        {
                            i = end;
                            continue;
                        }
                    }
                }
                glyphs.Add(new Glyph() { c = text[i], font = currentFont, color = currentColor });
            }

            // Lay the glyphs out word by word.
            float x = 0, y = 0;
            int start = 0;
            while (start < glyphs.Count)
            {
                int end = start;
                float wordWidth = 0;
                while (end < glyphs.Count && glyphs[end].c != ' ' && glyphs[end].c != '\n')
                {
                    wordWidth += GlyphWidth(glyphs[end]);
                    end++;
                }
                if (x > 0 && x + wordWidth > width)
                {
                    x = 0;
                    y += font.LineSpacing;
                }
                for (int i = start; i < end; i++)
                {
                    float w = GlyphWidth(glyphs[i]);
                    if (x > 0 && x + w > width)
                    {
                        x = 0;
                        y += font.LineSpacing;
                    }
                    Glyph glyph = glyphs[i];
                    glyph.position = new Vector2(position.X + x, position.Y + y);
                    glyphs[i] = glyph;
                    x += w;
                }
                if (end < glyphs.Count)
                {
                    Glyph separator = glyphs[end];
                    separator.position = new Vector2(position.X + x, position.Y + y);
                    glyphs[end] = separator;
                    if (separator.c == '\n')
                    {
                        x = 0;
                        y += font.LineSpacing;
                    }
                    else
                    {
                        x += GlyphWidth(separator);
                    }
                }
                start = end + 1;
            }

            stringNum = glyphs.Count;
            scrollDialogueNum = Math.Min(scrollDialogueNum + drawSpeed, stringNum);

            for (int i = 0; i < scrollDialogueNum; i++)
            {
                if (glyphs[i].c == ' ' || glyphs[i].c == '\n')
                    continue;
                glyphBuilder.Length = 0;
                glyphBuilder.Append(glyphs[i].c);
                s.DrawString(glyphs[i].font, glyphBuilder, glyphs[i].position, glyphs[i].color);
            }
        }

        static float GlyphWidth(Glyph glyph)
        {
            if (glyph.c == '\n')
                return 0;
            glyphBuilder.Length = 0;
            glyphBuilder.Append(glyph.c);
            return glyph.font.MeasureString(glyphBuilder).X;
        }
        #endregion
    }
}
