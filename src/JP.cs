/*
 * Draws and moves a floating NPC whose sprite sheet row depends on hasRobatto, with a name label
 * and quest markers above his head. On his own map, Update keeps rec at position and removes his
 * interaction button rectangle from the effects manager. Draw then decides on each frame outside
 * cutscenes whether to add that rectangle back or to draw quest markers instead. During a
 * cutscene, a caller runs CutsceneFloat once per frame to bob him through posYOffset and step his
 * animation, and Draw renders him faded by alpha. Reset returns all of this state to its starting
 * values.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    class JP : NPC
    {
        /// <summary>
        /// Selects the sprite sheet row in GetSourceRectangle and whether CutsceneFloat advances
        /// moveFrame; Reset sets it back to false.
        /// </summary>
        public bool hasRobatto = false;
        
        /// <summary>
        /// Counts CutsceneFloat calls since the last direction change; when it reaches 40,
        /// floatingUp flips and the count returns to 0.
        /// </summary>
        private int floatTimer = 0;
        public bool floatingUp = true;
        /// <summary>
        /// Vertical pixel offset added to rec.Y only when drawing, so the bounding box stays at
        /// position. Example: 40 upward calls take it from 0 to about -16, and 40 downward calls
        /// bring it back to 0.
        /// </summary>
        public float posYOffset = 0;
        
        public JP(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {

        }

        /// <summary>
        /// Each cell is 516x388. With hasRobatto, frame n is read from x = 516 * n on the row that
        /// starts at y = 388, so frame 3 starts at x = 1548. Without it, frame is ignored and the
        /// top-left cell is always returned.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame) //the second row holds the animated frames with Robatto, otherwise a single still frame is used.
        {
            if (hasRobatto)
            {
                return new Rectangle(516 * frame, 388, 516, 388);
            }
            else
            {
                return new Rectangle(0, 0, 516, 388);
            }
        }

        public override void Update()
        {
            base.Update(); //very important, keep this.

            // Runs only on his own map. The button rectangle is removed on every update, and Draw
            // re-adds it only while drawFButton and canTalk both hold, so a button cannot linger
            // after either of them changes.
            if (game.CurrentChapter.CurrentMap.MapName == mapName)
            {
                if (Chapter.effectsManager.fButtonRecs.Contains(frec))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(frec);
                }

                //update bounding box
                rec.X = (int)position.X;
                // Together with the X line above, rec follows position truncated to whole pixels;
                // posYOffset is left out, so bobbing never moves the bounding box.
                rec.Y = (int)position.Y;
            }
        }

        /// <summary>
        /// Restores the float, animation and hasRobatto state, so the next CutsceneFloat run starts
        /// moving up from a zero offset and GetSourceRectangle returns the still frame.
        /// </summary>
        public void Reset()
        {
            frameDelay = 5;
            moveFrame = 0;
            floatingUp = true;
            posYOffset = 0;
            floatTimer = 0;
            hasRobatto = false;
        }

        /// <summary>
        /// Each call moves posYOffset 0.4 pixels in the current direction and reverses after 40
        /// calls, giving a 16-pixel bob with an 80-call full cycle. It also keeps rec synced and
        /// turns off talking.
        /// </summary>
        public void CutsceneFloat()
        {
            floatTimer += 1;

            if (floatingUp)
            {
                posYOffset -= 0.4f;
            }
            else
            {
                posYOffset += 0.4f;
            }

            // Repeated float additions of 0.4 drift slightly. When a downward run brings the
            // offset back within 0.3 of zero, it is snapped to exactly 0 so the error does not
            // build up over cycles. A single step away from 0 lands at 0.4 or -0.4, outside this
            // window, so the snap never stalls movement.
            if (posYOffset < 0.3f && posYOffset > -0.3f)
            {
                posYOffset = 0;
            }

            // After 40 calls in one direction (16 pixels), the direction flips and the counter
            // restarts.
            if (floatTimer >= 40)
            {
                floatingUp = !floatingUp;
                floatTimer = 0;
            }

            //update bounding box
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;

            // Hides the name label and interaction button while this movement runs. This method
            // never sets canTalk back to true.
            canTalk = false;

            if (hasRobatto)
            {
                // Passes frameDelay and moveFrame by reference with 5 and 6, so moveFrame, which
                // picks the cell in GetSourceRectangle, only changes while hasRobatto is set.
                HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 6);
            }
        }

        /// <summary>
        /// Has two branches. Outside a cutscene it draws the sprite, then either the interaction
        /// button or quest markers. In a cutscene it draws only the sprite, faded by alpha. Nothing
        /// is drawn when the current map is not mapName.
        /// </summary>
        public override void Draw(SpriteBatch s) //this overrides the draw in the npc class.
        {
            if (game.CurrentChapter.state != Chapter.GameState.Cutscene && game.CurrentChapter.CurrentMap.MapName == mapName)
            {
                // If spriteSheet still holds the white filter texture, it is swapped on the first
                // draw for this NPC's entry in game.NPCSprites, keyed by name.
                if (spriteSheet == Game1.whiteFilter)
                {
                    spriteSheet = game.NPCSprites[name];
                }
                s.Draw(spriteSheet, new Rectangle(rec.X, (int)(rec.Y + posYOffset), rec.Width, rec.Height), GetSourceRectangle(moveFrame), Color.White, 0, new Vector2(), facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

                //dialogue bubble
                if (canTalk)
                {
                    // Distance between the centers of the player's VitalRec and rec, measured per
                    // axis. The label needs both values under 250, so the region is a square
                    // rather than a circle.
                    Point tempo = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - rec.Center.Y));
                    if (tempo.X < 250 && tempo.Y < 250 && game.CurrentChapter.state == Chapter.GameState.Game && !game.CurrentChapter.TalkingToNPC && !drawFButton)
                    {
                        // Centers the name text horizontally over rec, 2 pixels to the left, and
                        // places it 42 pixels above the head line that Game1.npcHeightFromRecTop
                        // gives for this name.
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, name, 1, (float)(int)(rec.X + rec.Width / 2 - Game1.CalibriBold_Small.MeasureString(name).X / 2f - 2f), (rec.Y + Game1.npcHeightFromRecTop[name] - 40 - 2), Color.Black, Color.White);
                    }
                }

                int extraSpace = 2;
                // A 43x65 rectangle near the horizontal center of rec (offset -21 plus extraSpace
                // 2) whose top sits 95 pixels above the head line. For rec.X 100 and width 200, X
                // is 181. It is rebuilt on every draw, and Contains and Remove match it by value.
                frec = new Rectangle((rec.X + rec.Width/2 - 21) + extraSpace, (rec.Y - 65 + Game1.npcHeightFromRecTop[name]) - 30, 43, 65);
                if (drawFButton && canTalk)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.AddFButton(frec);
                    }
                }
                else
                {
                    // When no button is wanted, any existing one is removed and quest markers are
                    // drawn in its place, so this method never draws both.
                    if (Chapter.effectsManager.fButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(frec);
                    }

                    // Source marker cells are 123x111 and are drawn scaled by 1.2, to 147x133.
                    float notificationWidth = 123f;
                    float notificationHeight = 111f;

                    // No markers appear during any NPC conversation. Up to two can stack: one for
                    // the quest type, then one for the quest's progress.
                    if (!game.CurrentChapter.TalkingToNPC)
                    {
                        //notification stuff
                        if (quest != null && quest.StoryQuest == true)
                        {
                            // Story quests use the cell at x 737 and side quests the cell at x
                            // 615; both are shifted by notificationPos.
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + rec.Width / 2 - (int)notificationWidth/2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notificationHeight - 30 + (int)notificationPos, (int)(notificationWidth * 1.2f), (int)(notificationHeight * 1.2f)), new Rectangle(737, 0, 123, 111), Color.White);
                        }
                        else if (quest != null && quest.StoryQuest == false)
                        {
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + rec.Width / 2 - (int)notificationWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notificationHeight - 30 + (int)notificationPos, (int)(notificationWidth * 1.2f), (int)(notificationHeight * 1.2f)), new Rectangle(615, 0, 123, 111), Color.White);
                        }

                        // Progress cells use x 0 when the quest is not in game.CurrentQuests and x
                        // 123 when it is held and completed.
                        if (quest != null && !game.CurrentQuests.Contains(quest)) //if we don't have the quest
                        {
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + rec.Width / 2 - (int)notificationWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notificationHeight - 30 + (int)notificationPos, (int)(notificationWidth * 1.2f), (int)(notificationHeight * 1.2f)), new Rectangle(0, 0, 123, 111), Color.White);
                        }
                        else if (quest != null && game.CurrentQuests.Contains(quest) && quest.CompletedQuest) //if we have the quest and completed it.
                        {
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + rec.Width / 2 - (int)notificationWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notificationHeight - 30 + (int)notificationPos, (int)(notificationWidth * 1.2f), (int)(notificationHeight * 1.2f)), new Rectangle(123, 0, 123, 111), Color.White);
                        }
                        else if (quest != null && game.CurrentQuests.Contains(quest) && !quest.CompletedQuest)
                        {
                            // For a held but unfinished quest, the cell comes from
                            // notificationState: 1 gives x 246 and 2 gives x 369, one 123-pixel
                            // cell per step. This marker is placed without the notificationPos
                            // offset.
                            int xValue = 246 + 123 * (notificationState - 1);
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + rec.Width / 2 - (int)notificationWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notificationHeight - 30, (int)(notificationWidth * 1.2f), (int)(notificationHeight * 1.2f)), new Rectangle(xValue, 0, 123, 111), Color.White);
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

                // Keeps posYOffset so the CutsceneFloat bob shows, and multiplies the color by
                // alpha for fades. No label, button or markers are drawn here.
                s.Draw(spriteSheet, new Rectangle(rec.X, (int)(rec.Y + posYOffset), rec.Width, rec.Height), GetSourceRectangle(moveFrame), Color.White * alpha, 0, new Vector2(), facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }
    }
}
