/*
 * Drives a quest-giving NPC whose sprite sheet holds 516 by 388 frames for idle, floating, a
 * ten-frame transform and a four-frame teleport. Cutscene code calls CutsceneFloat, Transform or
 * CutsceneTeleport once per frame, the latter two until they return true, and Reset puts him back
 * in his idle pose afterwards. The flags these methods set decide which frame GetSourceRectangle
 * picks, and the offset built up by floating is applied whenever he is drawn. Outside cutscenes,
 * Draw also shows his name, talk prompt and quest markers; during cutscenes it draws only the
 * sprite, faded by alpha.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DrFrankenstein : NPC
    {
        /// <summary>
        /// Set while CutsceneTeleport is playing; it selects the teleport row and, from frame 2 on,
        /// an extra floating frame drawn underneath in Draw.
        /// </summary>
        public bool teleporting;
        /// <summary>
        /// Set while Transform is playing; it selects the two transform rows.
        /// </summary>
        public bool transforming;
        public bool floating;
        /// <summary>
        /// Counts calls since the float direction last changed; the direction flips when it reaches
        /// 40.
        /// </summary>
        int floatTimer;
        /// <summary>
        /// Vertical draw offset in pixels from floating, added to rec.Y only when drawing, so rec
        /// itself stays on position.
        /// </summary>
        float posYOffset;
        public bool floatingUp = true;

        public DrFrankenstein(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {

        }

        /// <summary>
        /// Maps the animation frame to a source rectangle, with teleport and transform taking
        /// priority over the idle choice. For example, transform frame 7 lies on the second
        /// transform row at X = 516 * 2 = 1032, Y = 776.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            if(teleporting)
            {
                // The teleport row starts at Y = 1164, the fourth row of 388-pixel frames, with
                // frame n at X = 516 * n.
                return new Rectangle(516 * frame, 1554 - 390, 516, 388);
            }

            else if(transforming)
            {
                // The ten transform frames span two rows of five: frames 0 to 4 on the row at Y
                // 388, and frames 5 to 9 on the row at Y 776.
                if(frame < 5)
                {
                    return new Rectangle(516 * frame, 388, 516, 388);
                }

                else
                {
                    return new Rectangle(516 * (frame - 5), 776, 516, 388);
                }
            }

            if(floating == false)
            {
                // Standing still uses the third column on the Hall of the Replaced map and the
                // first column elsewhere, while floating uses the second column.
                if(mapName == "Hall of the Replaced")
                {
                    return new Rectangle(1032, 0, 516, 388);
                }

                else
                {
                    return new Rectangle(0, 0, 516, 388);
                }
            }

            else
            {
                return new Rectangle(516, 0, 516, 388);
            }
        }

        public override void Update()
        {
            base.Update();
            // Only on his own map, this clears his talk prompt each tick and snaps rec to
            // position; Draw adds the prompt back while drawFButton and canTalk both hold.
            if (game.CurrentChapter.CurrentMap.MapName == mapName)
            {
                if (Chapter.effectsManager.fButtonRecs.Contains(frec))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(frec);
                }
                rec.X = (int)position.X; rec.Y = (int)position.Y;
            }
        }

        /// <summary>
        /// Returns every animation and float field to its idle value, so the next cutscene starts
        /// from frame 0 with no offset.
        /// </summary>
        public void Reset()
        {
            frameDelay = 5;
            moveFrame = 0;
            floating = false;
            floatingUp = true;
            posYOffset = 0;
            floatTimer = 0;
            transforming = false;
            teleporting = false;
        }

        /// <summary>
        /// Called each frame to bob him: posYOffset moves 0.4 pixels per call and reverses every 40
        /// calls. Starting from Reset, it rises to -16, falls back to 0, and repeats.
        /// </summary>
        public void CutsceneFloat()
        {
            floatTimer++;
            floating = true;

            if (floatingUp)
            {
                posYOffset -= 0.4f;
            }

            else
            {
                posYOffset += 0.4f;
            }

            if(floatTimer >= 40)
            {
                if(floatingUp)
                {
                    floatingUp = false;
                }

                else
                {
                    floatingUp = true;
                }

                floatTimer = 0;
            }

            // Keeps rec on position while a cutscene moves him, since drawing reads rec.
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;

            // Talking stays off after floating until other code sets canTalk again.
            canTalk = false;
        }

        /// <summary>
        /// Plays the transform once, returning true on the call where UpdateAnimation, given delay
        /// 5 and 10 frames, reports the end. The sound plays only on the first call, because
        /// transforming is still false then.
        /// </summary>
        public bool Transform()
        {
            if (!transforming)
            {
                Sound.PlaySoundEvent(soundObject, "frankenstein_transform");
            }

            transforming = true;
            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 10))
            {
                transforming = false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Plays the teleport the same way over 4 frames and returns true when done. The first call
        /// also runs Update, which snaps rec to position and clears the talk prompt, then plays the
        /// sound. floating is left set, so afterwards he shows the floating frame.
        /// </summary>
        public bool CutsceneTeleport()
        {
            if (!teleporting)
            {
                Update();
                Sound.PlaySoundEvent(soundObject, "teleport_in");
            }

            teleporting = true;
            floating = true;
            canTalk = false;
            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 4))
            {
                teleporting = false;
                return true;
            }

            else if (moveFrame == 1 && frameDelay == 4)
            {
                game.Camera.ShakeCamera(7, 2f, false);
            }

            return false;
        }

        public override void Draw(SpriteBatch s)
        {
            if (game.CurrentChapter.state != Chapter.GameState.Cutscene && game.CurrentChapter.CurrentMap.MapName == mapName)
            {
                // If spriteSheet equals Game1.whiteFilter, it is swapped for his entry in
                // game.NPCSprites, keyed by name, before drawing.
                if (spriteSheet == Game1.whiteFilter)
                {
                    spriteSheet = game.NPCSprites[name];
                }
                // From teleport frame 2 on, the floating body frame is drawn first so the teleport
                // frame overlays it.
                if (teleporting && moveFrame > 1)
                {
                    s.Draw(spriteSheet, new Rectangle(rec.X, (int)(rec.Y + posYOffset), rec.Width, rec.Height), new Rectangle(516, 0, 516, 388), Color.White, 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                s.Draw(spriteSheet, new Rectangle(rec.X, (int)(rec.Y + posYOffset), rec.Width, rec.Height), GetSourceRectangle(moveFrame), Color.White, 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

                if (canTalk)
                {
                    // The name label appears only within 250 pixels on both axes, in normal play,
                    // while no conversation is running and no talk prompt is shown.
                    Point dist = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - rec.Center.Y));
                    if (dist.X < 250 && dist.Y < 250 && game.CurrentChapter.state == Chapter.GameState.Game && game.CurrentChapter.TalkingToNPC == false && drawFButton == false)
                    {
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, name, 1, (int)(rec.X + (rec.Width / 2 - Game1.CalibriBold_Small.MeasureString(name).X / 2) - 2), rec.Y + Game1.npcHeightFromRecTop[name] - 40 - 2, Color.Black, Color.White, 1);
                    }
                }

                int fButtonOffsetX = 2;
                // The talk prompt is 43 by 65, centred over him with a 2-pixel shift right, and
                // placed 95 pixels above his head height from npcHeightFromRecTop.
                frec = new Rectangle(rec.X + rec.Width / 2 - 43 / 2 + fButtonOffsetX, rec.Y - 65 + Game1.npcHeightFromRecTop[name] - 30, 43, 65);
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
                }

                // Markers use 123 by 111 source cells drawn at 1.2 scale, which is 147 by 133
                // after the int casts.
                float notificationWidth = 123, notificationHeight = 111;
                // Markers are hidden during a conversation or while the talk prompt shows. Quest
                // type and quest state are checked in separate chains, so a story or side marker
                // and a state marker can both be drawn in the same place, the later one on top.
                if (!game.CurrentChapter.TalkingToNPC && !(drawFButton && canTalk))
                {
                    // Story quest notification
                    if (quest != null && quest.StoryQuest)
                    {
                        s.Draw(Game1.notificationTextures, new Rectangle(rec.X + (rec.Width / 2) - (int)notificationWidth/2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notificationHeight - 30 + (int)notificationPos, (int)(notificationWidth * 1.2f), (int)(notificationHeight * 1.2f)), new Rectangle(737, 0, 123, 111), Color.White);
                    }

                    // Side quest notification
                    else if (quest != null && !quest.StoryQuest)
                    {
                        s.Draw(Game1.notificationTextures, new Rectangle(rec.X + (rec.Width / 2) - (int)notificationWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notificationHeight - 30 + (int)notificationPos, (int)(notificationWidth * 1.2f), (int)(notificationHeight * 1.2f)), new Rectangle(615, 0, 123, 111), Color.White);
                    }

                    // Can start quest
                    if (quest != null && !game.CurrentQuests.Contains(quest))
                    {
                        s.Draw(Game1.notificationTextures, new Rectangle(rec.X + (rec.Width / 2) - (int)notificationWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notificationHeight - 30 + (int)notificationPos, (int)(notificationWidth * 1.2f), (int)(notificationHeight * 1.2f)), new Rectangle(0, 0, 123, 111), Color.White);
                    }

                    // Quest completed
                    else if (quest != null && game.CurrentQuests.Contains(quest) && quest.CompletedQuest)
                    {
                        s.Draw(Game1.notificationTextures, new Rectangle(rec.X + (rec.Width / 2) - (int)notificationWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notificationHeight - 30 + (int)notificationPos, (int)(notificationWidth * 1.2f), (int)(notificationHeight * 1.2f)), new Rectangle(123, 0, 123, 111), Color.White);
                    }

                    // Quest active
                    else if (quest != null && game.CurrentQuests.Contains(quest) && !quest.CompletedQuest)
                    {
                        // Active quests pick a cell by notificationState: 1 gives X 246 and 2
                        // gives X 369. Only this marker leaves notificationPos out of its Y.
                        int sourceRecX = 246 + 123 * (notificationState - 1);

                        s.Draw(Game1.notificationTextures, new Rectangle(rec.X + (rec.Width / 2) - (int)notificationWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notificationHeight - 30, (int)(notificationWidth * 1.2f), (int)(notificationHeight * 1.2f)), new Rectangle(sourceRecX, 0, 123, 111), Color.White);
                    }
                }
            }

            else if (game.CurrentChapter.state == Chapter.GameState.Cutscene && game.CurrentChapter.CurrentMap.MapName == mapName)
            {
                if (spriteSheet == Game1.whiteFilter)
                {
                    spriteSheet = game.NPCSprites[name];
                }
                // Cutscene drawing shows only the sprite, with the float offset and alpha fade,
                // and no name, prompt or markers.
                s.Draw(spriteSheet, new Rectangle(rec.X, (int)(rec.Y + posYOffset), rec.Width, rec.Height), GetSourceRectangle(moveFrame), Color.White * alpha, 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }
    }
}
