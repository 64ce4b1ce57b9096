/*
 * Draws a floating vendor NPC that bobs up and down, toggles between two sprite frames, and cycles
 * a sign through its skill tag, tier and rank. Update advances the bob, animation and text timers
 * only while the current map is this NPC's map. Draw and DrawNPC read those values, so floatOffset
 * moves the sprite and its text together. The usual interact prompt is stripped from the effects
 * manager on every update.
 */
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix {
    class HamMelt : NPC {
        /// <summary>
        /// Counts updates since the last change of bob direction; it reaches 30 and then resets.
        /// </summary>
        private int floatTimer;
        /// <summary>
        /// Vertical draw offset in pixels, starting at 0. It falls by 0.5 for 30 updates to -15 and
        /// then climbs back, so it stays between -15 and 0.
        /// </summary>
        private float floatOffset;
        private bool floatingUp = true;

        //Text Stuff
        private Skill.SkillTag skillTag;
        private Skill.SkillTier skillTier;

        private int skillLevel;
        private int textChangeTimer;
        private int textState; //Which text string do we draw?

        //TEXT TO DISPLAY!
        private string skillTagString;
        private string skillTierString;
        private string skillLevelString;

        private string textToDisplay;

        public HamMelt(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat, int skillLevel, Skill.SkillTier tier, Skill.SkillTag tag) : base(sprite, d, r, play, f, g, mName, name, stat, "student_male") {
            
            skillTag = tag;
            skillTier = tier;
            this.skillLevel = skillLevel;


            // The level and tier get a "+" appended (a level of 3 shows "3+"), while the tag shows
            // its plain enum name.
            skillLevelString = skillLevel.ToString() + "+";
            skillTagString = skillTag.ToString();
            skillTierString = skillTier.ToString() + "+";

        }

        public override Rectangle GetSourceRectangle(int frame) {

            // Two 210 by 299 cells sit side by side; moveFrame 1 reads from x 210.
            return new Rectangle(210 * moveFrame, 0, 210, 299);
        }

        public override void Update() {
            base.Update();
            if (game.CurrentChapter.CurrentMap.MapName == mapName) {

                // Removing frec on every update, after base.Update, keeps the F prompt from
                // showing for this NPC.
                if (Chapter.effectsManager.fButtonRecs.Contains(frec)) {

                    Chapter.effectsManager.fButtonRecs.Remove(frec);
                }

                textChangeTimer--;

                // Each text state lasts 180 updates and wraps from 2 back to 0. The timer starts
                // at 0, so the first update already moves textState to 1 and the tier shows first.
                if (textChangeTimer <= 0) {
                    textChangeTimer = 180;
                    textState++;

                    if (textState > 2) {
                        textState = 0;
                    }
                }

                floatTimer++;
                if (floatingUp == true) {
                    floatOffset -= .5f;
                }

                else {
                    floatOffset += .5f;
                }

                if (floatTimer == 30) {
                    floatingUp = !floatingUp;
                    floatTimer = 0;
                }

                // Each animation frame is held for 5 updates while moveFrame toggles between 0 and
                // 1.
                frameDelay--;
                if (frameDelay <= 0) {
                    moveFrame++;
                    frameDelay = 5;

                    if (moveFrame > 1) {
                        moveFrame = 0;
                    }
                }

                // rec follows position here, after base.Update, so drawing uses this update's
                // position.
                rec.X = (int)position.X;
                rec.Y = (int)position.Y;


            }
        }

        public override void DrawNPC(SpriteBatch s, bool useAlpha) {
            // Only the drawn rectangle carries floatOffset; rec itself is left unchanged.
            Rectangle drawRec = new Rectangle(rec.X, (int)(rec.Y + floatOffset), rec.Width, rec.Height);

            if (useAlpha == false) {
                // A sheet left set to the white filter is swapped back to this NPC's sprite,
                // although drawing always uses NPCSprites[name] directly.
                if (spriteSheet == Game1.whiteFilter) {
                    spriteSheet = game.NPCSprites[name];
                }

                if (facingRight == true) {
                    s.Draw(game.NPCSprites[name], drawRec, GetSourceRectangle(moveFrame), Color.White);
                }
                else { //Draw flipped..
                    s.Draw(game.NPCSprites[name], drawRec, GetSourceRectangle(moveFrame), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
                }
            }
            else {
                if (spriteSheet == Game1.whiteFilter) {
                    spriteSheet = game.NPCSprites[name];
                }

                if (facingRight == true) {
                    // The only difference in the alpha path is that the colour is scaled by alpha.
                    s.Draw(game.NPCSprites[name], drawRec, GetSourceRectangle(moveFrame), Color.White * alpha);
                }
                else { //Draw flipped..
                    s.Draw(game.NPCSprites[name], drawRec, GetSourceRectangle(moveFrame), Color.White * alpha, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
                }
            }




        }

        public override void Draw(SpriteBatch s) {
            base.Draw(s);

            if (game.CurrentChapter.CurrentMap.MapName == mapName) {
                string textToDraw = string.Empty;

                //Choose text to display based on text state, which text we draw..
                switch (textState) {

                    case 0:
                        if (facingRight == false) {
                            // The label sits 20 pixels further right when facing right, matching
                            // the value centre of 96 versus 116 below.
                            s.DrawString(Game1.hammeltFont, "Tag: ", new Vector2(rec.X + 74, rec.Y + 102 + floatOffset), Color.Black * 0.85f, 0.0f, Vector2.Zero, .53f, SpriteEffects.None, 0.0f);
                        }
                        else {
                            s.DrawString(Game1.hammeltFont, "Tag: ", new Vector2(rec.X + 94, rec.Y + 102 + floatOffset), Color.Black * 0.85f, 0.0f, Vector2.Zero, .53f, SpriteEffects.None, 0.0f);
                        }
                        textToDraw = skillTagString;
                        break;

                    case 1:
                        if (facingRight == false) {
                            s.DrawString(Game1.hammeltFont, "Tier: ", new Vector2(rec.X + 74, rec.Y + 102 + floatOffset), Color.Black * 0.85f, 0.0f, Vector2.Zero, .53f, SpriteEffects.None, 0.0f);
                        }
                        else {
                            s.DrawString(Game1.hammeltFont, "Tier: ", new Vector2(rec.X + 94, rec.Y + 102 + floatOffset), Color.Black * 0.85f, 0.0f, Vector2.Zero, .53f, SpriteEffects.None, 0.0f);
                        }
                        textToDraw = skillTierString;
                        break;

                    case 2:
                        if (facingRight == false) {
                            s.DrawString(Game1.hammeltFont, "Rank: ", new Vector2(rec.X + 74, rec.Y + 102 + floatOffset), Color.Black * 0.85f, 0.0f, Vector2.Zero, .53f, SpriteEffects.None, 0.0f);
                        }
                        else {
                            s.DrawString(Game1.hammeltFont, "Rank: ", new Vector2(rec.X + 94, rec.Y + 102 + floatOffset), Color.Black * 0.85f, 0.0f, Vector2.Zero, .53f, SpriteEffects.None, 0.0f);
                        }
                        textToDraw = skillLevelString;
                        break;
                }

                // drawX is half the text width, and text wider than 100 pixels is scaled down to
                // fit. For a string 160 wide, drawX is 80 and textScale is 50 / 80 = 0.625, so the
                // drawn text spans 100 pixels.
                float drawX = Game1.hammeltFont.MeasureString(textToDraw).X / 2;
                float textScale = 1f;
                if (drawX > 50) {
                    textScale = 50f / drawX;
                }

                float drawY = Game1.hammeltFont.MeasureString(textToDraw).Y / 2;
                // drawY shifts scaled text down to keep its vertical centre. For a height of 40,
                // drawY becomes 20 - 20 * 0.625 = 7.5, so the 25 pixel tall text centres at 145,
                // just as unscaled text would.
                drawY = drawY - (drawY * textScale);

                if (facingRight == false) {
                    // Subtracting the scaled half width centres the value on x 96, or 116 when
                    // facing right. With the numbers above, the text starts at 96 - 50 = 46.
                    s.DrawString(Game1.hammeltFont, textToDraw, new Vector2(rec.X + 96 - drawX * textScale, rec.Y + 125 + (drawY) + floatOffset), Color.Black, 0.0f, Vector2.Zero, textScale, SpriteEffects.None, 0.0f);
                }

                else {
                    s.DrawString(Game1.hammeltFont, textToDraw, new Vector2(rec.X + 116 - drawX * textScale, rec.Y + 125 + (drawY) + floatOffset), Color.Black, 0.0f, Vector2.Zero, textScale, SpriteEffects.None, 0.0f);
                }

            }

        }
    }
}
