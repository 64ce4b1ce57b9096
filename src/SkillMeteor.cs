/*
 * A meteor flies diagonally for 20 updates, then switches to an explosion with a wide hit box,
 * plays its explosion frames once and finishes. Update moves the position and boxes while falling.
 * Draw picks either the falling strip or the explosion strip from one shared sheet.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class SkillMeteor : InteractiveObject
    {
        private Vector2 velocity;
        public bool exploding;
        public int timeInAir;
        public Rectangle explosionRec;

        public SkillMeteor(Game1 g, Rectangle r, bool facingRight) : base(g, false)
        {
            this.rec = r;
            this.vitalRec = new Rectangle(0, 0, 120, 120);
            this.position = new Vector2(r.X, r.Y);
            this.canBeHit = false;
            this.facingRight = facingRight;
            // Moves 10 sideways and 18 down per update, so over 20 updates it travels 200 across
            // and 360 down.
            this.velocity = new Vector2((facingRight ? (10) : -10), 18f);
        }

        public override void Update()
        {
            if (!this.finished) {
                base.Update();
                if (!this.exploding) {
                    HelperMethods.UpdateAnimation(ref this.frameTimer, 3, ref this.frameState, 8);
                    this.position += this.velocity;
                    this.timeInAir++;
                    this.rec.X = (int)this.position.X;
                    this.rec.Y = (int)this.position.Y;
                    // The 120 by 120 vital box sits 20 in from rec's top-left corner.
                    this.vitalRec.X = this.rec.X + 20;
                    this.vitalRec.Y = this.rec.Y + 20;
                    if (this.timeInAir >= 20) {
                        this.frameState = 0;
                        this.frameTimer = 5;
                        this.exploding = true;
                        Sound.PlaySoundEvent(this.soundObject, "chaotic_confutation_meteor_land");
                        // 600 wide and centred on the meteor, reaching from 50 above rec to 50
                        // below it.
                        this.explosionRec = new Rectangle(this.rec.Center.X - 300, this.rec.Y - 50, 600, this.rec.Height + 100);
                        this.game.Camera.ShakeCamera(8, 8f);
                        return;
                    }
                }
                else if (HelperMethods.UpdateAnimation(ref this.frameTimer, 5, ref this.frameState, 5)) {
                    this.finished = true;
                    this.ClearSoundObject();
                }
            }
        }

        public override void Draw(SpriteBatch s) {
            // Nothing is drawn while the sheet is missing or is still the white filter texture.
            if (!this.finished && ChaoticConfutation.meteorSprite != null && ChaoticConfutation.meteorSprite != Game1.whiteFilter) {
                if (!this.exploding) {
                    // Falling frames are 705 by 179 cells in a column starting at x 998, one row
                    // per frameState. They are tilted 54 degrees about their centre and mirrored
                    // when facing left.
                    s.Draw(ChaoticConfutation.meteorSprite, this.rec.Center.ToVector2(), new Rectangle(998, this.frameState * 179, 705, 179), Color.White, (this.facingRight ? 54 : -54) * HelperMethods.degreeToRadian, new Vector2(352f, 89f), 1f, this.facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                    return;
                }
                // Explosion frames are 998 by 290 cells from x 0, drawn 150 left of and 50 above
                // explosionRec.
                s.Draw(ChaoticConfutation.meteorSprite, this.explosionRec.Location.ToVector2() + new Vector2(-150, -50), new Rectangle(0, this.frameState * 290, 998, 290), Color.White);
            }
        }
    }
}
