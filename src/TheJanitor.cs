/*
 * An NPC that can ride a zamboni and that draws its own name label, F-button prompt and quest
 * icon. Each RideZamboni call moves the sprite and steps a 16-frame ride animation, which
 * GetSourceRectangle maps to sheet cells in chapter two. In chapter four, a story flag swaps in a
 * hat cell and face. Draw uses GetSourceRectangle for the body, registers or removes the F-button
 * rectangle with the shared effects manager, and animates the quest icon through notification
 * fields inherited from NPC.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace CynoNix
{
    class TheJanitor : NPC
    {
        #region Variables
        /// <summary>
        /// Starts false, and this class only ever sets it true, in RideZamboni.
        /// </summary>
        bool zamboni = false;
        #endregion

        #region Initialization
        public TheJanitor(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public TheJanitor(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }
        #endregion

        #region Misc
        public override Rectangle GetSourceRectangle(int frame)
        {
            Rectangle source;

            // Riding frames 0–7 come from the row at y 388 and frames 8–15 from the row at y 776.
            // For example, moveFrame 11 gives x 516 × 3 = 1548, y 776.
            if (zamboni && game.chapterState == Game1.ChapterState.chapterTwo)
            {
                if (moveFrame < 8)
                {
                    return source = new Rectangle(516 * moveFrame, 388, 516, 388);
                }
                else
                {
                    return source = new Rectangle(516 * (moveFrame - 8), 776, 516, 388);
                }
            }
            // In chapter four, once the flag is set, the hat cell shows with the Hat face.
            // Otherwise the first cell is used and the face is left unchanged.
            if (game.ChapterFour.ChapterBooleans["playedHesGoneSuper"] && game.chapterState == Game1.ChapterState.chapterFour)
            {
                currentDialogueFace = "Hat";

                return new Rectangle(516, 0, 516, 388);
            }
            else
            {
                return new Rectangle(0, 0, 516, 388);
            }
        }

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Each call moves the sprite by speed pixels: a positive speed faces right, and zero or
        /// negative faces left. moveFrame advances every 5 calls and wraps from 15 back to 0,
        /// giving the 16 frames GetSourceRectangle expects.
        /// </summary>
        public void RideZamboni(float speed)
        {
            zamboni = true;

            moveState = MoveState.moving;

            if (speed > 0)
            {
                facingRight = true;
            }
            else
            {
                facingRight = false;
            }

            PositionX += speed;

            frameDelay--;
            if (frameDelay <= 0)
            {
                moveFrame++;
                frameDelay = 5;
                if (moveFrame > 15)
                {
                    moveFrame = 0;
                }
            }

            // rec is synced from position here because drawing uses rec.
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
        }

        public override void Draw(SpriteBatch s)
        {
            // Outside cutscenes, the body, label, prompt and icons are drawn, but only while the
            // current map is this NPC's map.
            if (game.CurrentChapter.state != Chapter.GameState.Cutscene && game.CurrentChapter.CurrentMap.MapName == mapName)
            {
                // On first draw, a whiteFilter sheet is swapped for this NPC's entry in
                // game.NPCSprites.
                if (spriteSheet == Game1.whiteFilter)
                {
                    spriteSheet = game.NPCSprites[name];
                }

                if (facingRight)
                {
                    s.Draw(spriteSheet, rec, GetSourceRectangle(moveFrame), Color.White);
                }
                else
                {
                    // Facing left mirrors the same cell rather than using separate art.
                    s.Draw(spriteSheet, rec, GetSourceRectangle(moveFrame), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }

                if (canTalk)
                {
                    // The name label needs the player's centre within 250 px on both axes, normal
                    // play, no conversation in progress and no F-button showing.
                    Point nm = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - rec.Center.Y));
                    if (nm.X < 250 && nm.Y < 250 && game.CurrentChapter.state == Chapter.GameState.Game && !game.CurrentChapter.TalkingToNPC && drawFButton == false)
                    {
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, name, 1, (int)(rec.X + ((rec.Width / 2) - (Game1.CalibriBold_Small.MeasureString(name).X / 2)) - 2),
                                          rec.Y + Game1.npcHeightFromRecTop[name] - 40 - 2, Color.Black, Color.White, 1);
                    }
                }

                int fButtonOffset = 2;
                // Rebuilt every frame. fButtonRecs is searched by value, so an equal rectangle is
                // added only once and is removed when the prompt goes away.
                frec = new Rectangle(rec.X + (rec.Width / 2 - 21) + fButtonOffset, rec.Y - 65 + Game1.npcHeightFromRecTop[name] - 30, 43, 65);

                if (drawFButton && canTalk)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.AddFButton(frec);
                    }
                }
                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(frec);
                    }

                    float width = 123;
                    float height = 111;

                    // Icons are drawn only when nobody is talking and zamboni is false. Story
                    // quests use the cell at x 737 as the base icon and other quests use x 615; a
                    // second icon for the quest's state is drawn over it.
                    if (!game.CurrentChapter.TalkingToNPC && !zamboni)
                    {
                        if (quest != null && quest.StoryQuest)
                        {
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + (rec.Width / 2) - ((int)width / 2) - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)height - 30 + (int)notificationPos, (int)(width * 1.2f), (int)(height * 1.2f)), new Rectangle(737, 0, 123, 111), Color.White);
                        }
                        else if (quest != null && !quest.StoryQuest)
                        {
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + (rec.Width / 2) - ((int)width / 2) - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)height - 30 + (int)notificationPos, (int)(width * 1.2f), (int)(height * 1.2f)), new Rectangle(615, 0, 123, 111), Color.White);
                        }

                        if (quest != null && !game.CurrentQuests.Contains(quest))
                        {
                            // Each time notificationPos is back at 0 or below rest,
                            // notificationState advances and the upward kick resets: state 1 gives
                            // -8, state 2 gives -4, state 3 gives -2. State 4 sets no kick, and
                            // the next landing wraps 5 back to 1. Velocity gains 4/15 per frame,
                            // so a -8 kick rises about 124 px over 30 frames and lands after about
                            // 61 frames.
                            if (notificationPos >= 0)
                            {
                                notificationState += 1;
                                notificationPos = 0;

                                if (notificationState == 5)
                                {
                                    notificationState = 1;
                                }
                                else if (notificationState == 1)
                                {
                                    notificationVelocity = -8;
                                }
                                else if (notificationState == 2)
                                {
                                    notificationVelocity = -4;
                                }
                                else if (notificationState == 3)
                                {
                                    notificationVelocity = -2;
                                }
                            }
                            notificationPos += notificationVelocity;
                            notificationVelocity += (4 / (float)15);

                            // An offered quest not yet taken uses the cell at x 0.
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + (rec.Width / 2) - ((int)width / 2) - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)height - 30 + (int)notificationPos, (int)(width * 1.2f), (int)(height * 1.2f)), new Rectangle(0, 0, 123, 111), Color.White);
                        }
                        else if (quest != null && game.CurrentQuests.Contains(quest) && quest.CompletedQuest)
                        {
                            if (notificationPos >= 0)
                            {
                                notificationState += 1;
                                notificationPos = 0;

                                if (notificationState == 5)
                                {
                                    notificationState = 1;
                                }
                                else if (notificationState == 1)
                                {
                                    notificationVelocity = -8;
                                }
                                else if (notificationState == 2)
                                {
                                    notificationVelocity = -4;
                                }
                                else if (notificationState == 3)
                                {
                                    notificationVelocity = -2;
                                }
                            }
                            notificationPos += notificationVelocity;
                            notificationVelocity += (4 / (float)15);

                            // A completed quest bounces the same way but uses the cell at x 123.
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + (rec.Width / 2) - ((int)width / 2) - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)height - 30 + (int)notificationPos, (int)(width * 1.2f), (int)(height * 1.2f)), new Rectangle(123, 0, 123, 111), Color.White);
                        }
                        else if (quest != null && game.CurrentQuests.Contains(quest) && !quest.CompletedQuest)
                        {
                            // In-progress quests don't bounce. notificationState cycles through
                            // 1–3, one step every 31 frames (timer counting 30 down to 0), and
                            // picks cells at x 246, 369 and 492 via 246 + 123 × (state − 1).
                            if (notificationState > 3)
                            {
                                notificationState = 1;
                            }

                            if (notificationTimer <= 0)
                            {
                                notificationTimer = 30;
                                notificationState += 1;
                                if (notificationState > 3)
                                {
                                    notificationState = 1;
                                }
                            }
                            else
                            {
                                notificationTimer -= 1;
                            }
                            notificationPos = 0;

                            int notifRecX = (246 + 123 * (notificationState - 1));
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + (rec.Width / 2) - ((int)width / 2) - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)height - 30, (int)(width * 1.2f), (int)(height * 1.2f)), new Rectangle(notifRecX, 0, 123, 111), Color.White);
                        }
                    }
                }
            }
            else if (game.CurrentChapter.state == Chapter.GameState.Cutscene && game.CurrentChapter.CurrentMap.MapName == mapName)
            {
                if (spriteSheet == Game1.whiteFilter)
                {
                    spriteSheet = game.NPCSprites[name];
                }

                if (facingRight)
                {
                    s.Draw(spriteSheet, rec, GetSourceRectangle(moveFrame), Color.White * alpha);
                }
                else
                {
                    s.Draw(spriteSheet, rec, GetSourceRectangle(moveFrame), Color.White * alpha, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }
            }
        }
        #endregion
    }
}
