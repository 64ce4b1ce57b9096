/*
 * A floating robot that bobs up and down, animates two frames and, while intact, cycles its
 * lettering between the skill tag, tier and rank needed to break it. Update drives all the timers
 * and keeps rec, vitalRec and the F-button rectangle in step with position. When health reaches
 * zero, Update marks the robot finished, spawns smoke and shakes the camera. After that, Draw
 * stops drawing the body and the bubble fades out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// A floating rogue HAMMELT that shows the skill requirements needed to break it
    /// </summary>
    public class RogueHamMelt : BreakableObject
    {
        //Variables
        private Player player;

        public bool fake;
        private int randomDialogueIndex;
        private Rectangle bubbleRec;
        private bool floatingUp = true;
        private bool alphaDecreasing;
        public bool showFButton = true;

        private int floatTimer;
        private int textChangeTimer;
        private int textState;

        private float bubbleAlpha = 1f;
        private List<string> randomDialogue;
        private RogueHamMelt evilMelt;
        private bool showText;
        private string skillTagString;
        private string skillTierString;
        private string skillLevelString;
        private string textToDisplay;
        private Rectangle fRec;

        /// <summary>
        /// Creates a new Rogue HAMMELT
        /// </summary>
        /// <param name="x">The X position of the Rogue HAMMELT</param>
        /// <param name="y">The Y position of the Rogue HAMMELT</param>
        /// <param name="p">The reference to the player</param>
        public RogueHamMelt(int x, int y, Player p, bool foreground, List<string> randomDialogue,
            int skillLevel, Skill.SkillTag skillTag, Skill.SkillTier skillTier, bool faceRight = true, bool showText = true) : base(Game1.g, x, y, Game1.whiteFilter, true, 1, foreground, false)
        {
            position.X = x;
            position.Y = y;
            // The size matches one 210x299 cell of the sheet, so frames are drawn unscaled.
            rec = new Rectangle(x, y, 210, 299);
            player = p;
            facingRight = faceRight;

            this.randomDialogue = randomDialogue;

            hasSkillRequirements = true;
            this.skillLevel = skillLevel;
            this.skillTag = skillTag;
            this.skillTier = skillTier;
            skillLevelString = skillLevel.ToString() + "+"; //this is a string rep. of the skillLevel followed by a plus sign.
            skillTagString = skillTag.ToString();
            // The tier gets the same plus sign; the tag is shown as is.
            skillTierString = skillTier.ToString() + "+";

            this.showText = showText;
        }

        //Updated per frame
        public override void Update()
        {
            base.Update();

            if (!finished)
            {
                // textChangeTimer starts at zero, so the first update already moves textState to
                // 1; after that it steps through 0, 1 and 2 every 180 frames.
                textChangeTimer--;
                if (textChangeTimer <= 0)
                {
                    textChangeTimer = 180;
                    textState++;
                    if (textState > 2)
                        textState = 0;
                }

                // Half a pixel per frame for 30 frames each way gives a 15 pixel bob that reverses
                // every 30 frames.
                floatTimer++;
                if (floatingUp)
                    position.Y -= .5f;
                else
                    position.Y += .5f;
                if (floatTimer == 30)
                {
                    floatingUp = !floatingUp;
                    floatTimer = 0;
                }

                // Alternates between frames 0 and 1 every 5 frames.
                frameTimer--;
                if (frameTimer <= 0)
                {
                    frameState++;
                    frameTimer = 5;
                    if (frameState > 1)
                        frameState = 0;
                }

                rec.X = (int)position.X;
                rec.Y = (int)position.Y;

                // The whole body is the hittable area.
                vitalRec = rec;

                // Rectangle compares by value, so the old fRec must be taken out of the shared
                // list before it is recomputed; otherwise an entry at the old position could no
                // longer be found and removed.
                if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);
                // A 43x65 box centred horizontally on rec, placed 65 above rec's top, plus the
                // per-NPC offset from npcHeightFromRecTop, minus a further 30.
                fRec = new Rectangle((rec.X + (rec.Width / 2)) - 21, rec.Y - 65 + Game1.npcHeightFromRecTop["Rogue H.A.M. M.E.L.T"] - 30, 43, 65);

                //so if the rogue HAMMELT is hit, it starts fading, and stops animating
                if (health <= 0)
                {
                    // Setting finished here makes this branch run only once, so the 400x400 smoke
                    // puff centred on the robot and the camera shake are not repeated.
                    alphaDecreasing = true;
                    finished = true;
                    Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(rec.Center.X - 200, rec.Center.Y - 200, 400, 400), 3, true, soundObject);
                    game.Camera.ShakeCamera(8, 25);
                }
            }
            else
            {
                if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);

                // With alphaDecreasing set, the bubble fades by 0.015 a frame, about 67 frames
                // from full; otherwise it vanishes at once.
                if (bubbleAlpha > 0)
                {
                    if (alphaDecreasing)
                        bubbleAlpha -= (float).015;
                    else
                        bubbleAlpha = 0;
                }
            }
        }

        //Returns whether the player is close to the current rogue HAMMELT
        public bool nearPlayer()
        {
            // Near means within 175 pixels horizontally and 100 vertically between centres, both
            // at once; 150 and 90 is near, while 180 and 0 is not.
            Point distance = new Point((Math.Abs(player.VitalRec.Center.X - rec.Center.X)), Math.Abs(player.VitalRec.Center.Y - rec.Center.Y));
            if (distance.X < 175 && distance.Y < 100)
                return true;
            else return false;
        }

        //Draws the bubble centered on the given rectangle
        public void DrawBubble(SpriteBatch s, Rectangle rec)
        {
            // The rec parameter hides the field; the bubble is a 246x246 square centred on
            // whatever rectangle is passed, using the sheet cell at x 420 and faded by
            // bubbleAlpha.
            bubbleRec = rec;
            bubbleRec.X = rec.Center.X - 123;
            bubbleRec.Y = rec.Center.Y - 123;
            bubbleRec.Width = 246;
            bubbleRec.Height = 246;
            s.Draw(game.NPCSprites["Rogue H.A.M. M.E.L.T"], bubbleRec, new Rectangle(420, 0, 246, 246), Color.White * bubbleAlpha);
        }

        //Draw the object
        public override void Draw(SpriteBatch s)
        { 
            if (!finished)
            {
                if (facingRight)
                    s.Draw(game.NPCSprites["Rogue H.A.M. M.E.L.T"], rec, GetSourceRectangle(), Color.White);
                else
                    s.Draw(game.NPCSprites["Rogue H.A.M. M.E.L.T"], rec, GetSourceRectangle(), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);

                if (showText)
                {
                    textToDisplay = string.Empty;
                    switch (textState)
                    {
                        case 0:
                            // Labels sit 20 pixels further right when facing right, matching the
                            // 20 pixel shift of the value text below.
                            if (facingRight == false)
                                s.DrawString(Game1.hammeltFont, "Tag: ", new Vector2(rec.X + 74, rec.Y + 102), Color.Black * 0.85f, 0f, Vector2.Zero, 0.53f, SpriteEffects.None, 0f);
                            else
                                s.DrawString(Game1.hammeltFont, "Tag: ", new Vector2(rec.X + 94, rec.Y + 102), Color.Black * 0.85f, 0f, Vector2.Zero, 0.53f, SpriteEffects.None, 0f);

                            textToDisplay = skillTagString;
                            break;

                        case 1:
                            if (facingRight == false)
                                s.DrawString(Game1.hammeltFont, "Tier: ", new Vector2(rec.X + 74, rec.Y + 102), Color.Black * 0.85f, 0f, Vector2.Zero, 0.53f, SpriteEffects.None, 0f);
                            else
                                s.DrawString(Game1.hammeltFont, "Tier: ", new Vector2(rec.X + 94, rec.Y + 102), Color.Black * 0.85f, 0f, Vector2.Zero, 0.53f, SpriteEffects.None, 0f);
                            textToDisplay = skillTierString;
                            break;
                        case 2:
                            if (facingRight == false)
                                s.DrawString(Game1.hammeltFont, "Rank: ", new Vector2(rec.X + 74, rec.Y + 102), Color.Black * 0.85f, 0f, Vector2.Zero, 0.53f, SpriteEffects.None, 0f);
                            else
                                s.DrawString(Game1.hammeltFont, "Rank: ", new Vector2(rec.X + 94, rec.Y + 102), Color.Black * 0.85f, 0f, Vector2.Zero, 0.53f, SpriteEffects.None, 0f);
                            textToDisplay = skillLevelString;
                            break;
                    }
                    // xScale is half the text's unscaled width and yScale is the real scale
                    // factor: text wider than 100 pixels is shrunk to exactly 100. For example,
                    // width 160 gives a half of 80 and a scale of 50/80 = 0.625.
                    float xScale = ((Game1.hammeltFont.MeasureString(textToDisplay).X) / 2f);
                    float yScale = 1;
                    if (xScale > 50)
                        yScale = 50 / xScale;

                    float yOffSet = ((Game1.hammeltFont.MeasureString(textToDisplay).Y) / 2f);
                    // Shrinking moves the top down by half the lost height, so the scaled text
                    // keeps the same vertical centre as unscaled text placed at y + 125.
                    yOffSet = yOffSet - (yOffSet * yScale);

                    // Subtracting the scaled half-width centres the value on rec.X + 96, or on
                    // rec.X + 116 when facing right.
                    if (facingRight == false)
                        s.DrawString(Game1.hammeltFont, textToDisplay, new Vector2(rec.X + 96 - (xScale * yScale), rec.Y + 125 + yOffSet), Color.Black, 0f, Vector2.Zero, yScale, SpriteEffects.None, 0f);
                    else
                        s.DrawString(Game1.hammeltFont, textToDisplay, new Vector2(rec.X + 116 - (xScale * yScale), rec.Y + 125 + yOffSet), Color.Black, 0f, Vector2.Zero, yScale, SpriteEffects.None, 0f);
                }
            }
            else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);
        }

        //Gets its source rec from the artwork given (So once per frame)
        public Rectangle GetSourceRectangle()
        {
            // frameState is only 0 or 1, giving x 0 or x 210 on the top row.
            return new Rectangle(210 * frameState, 0, 210, 299);
        }
    }
}
