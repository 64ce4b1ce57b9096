/*
 * A comet rock that circles a sun point one degree per update and can't be damaged while it burns.
 * A BurnOut call starts a countdown, then a cooldown animation, and once that ends the rock stays
 * hittable. Update and Draw branch on the same burning, burningOut and burnoutDelay flags, so
 * those three must change together. Hits show a short flinch pose. When health runs out the rock
 * shakes the camera, puffs smoke and stops moving, and may grant a story item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class CallynRock : BreakableObject
    {
        /// <summary>
        /// Orbit angle in degrees, kept from 0 to below 360. It also sets the rotation the sprite
        /// is drawn at.
        /// </summary>
        private float orbit;
        private float rotation;
        private float burnAlpha = 1f;
        private float orbitSpeed;
        private Vector2 sunPos;
        private bool burning = true;
        private bool burningOut;
        /// <summary>
        /// Updates left before the cooldown animation starts. It only counts down while the rock is
        /// burning and burning out.
        /// </summary>
        private float burnoutDelay;
        /// <summary>
        /// Updates left to show the flinch sprite. Each hit sets it to 15.
        /// </summary>
        private int flinchTimer;
        private bool hasHydrogen;

        /// <summary>
        /// orbitPos seeds the starting angle. x and y only place rec until the first Update moves
        /// it onto the orbit.
        /// </summary>
        public CallynRock(int x, int y, Game1 g, Vector2 sunPos, float orbitPos, bool hasHydrogen = false) : base(g, x, y, Game1.whiteFilter, true, 6, false, true) {
            this.sunPos = sunPos;
            orbit = orbitPos;
            this.rec = new Rectangle(x, y, 705, 179);
            this.vitalRec = new Rectangle(0, 0, 75, 75);
            //Hydrogen
            this.hasHydrogen = hasHydrogen;
        }

        public override void Update() {
            UpdateSoundObject();
            if (!this.finished) {
                base.Update();
                if (this.flinchTimer > 0) {
                    this.flinchTimer--;
                }
                //Break apart
                if (this.health <= 0) {
                    game.Camera.ShakeCamera(10, 10f);
                    this.finished = true;
                    Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(this.rec.Center.X - 100, this.rec.Center.Y - 100, 200, 200), 2, true, this.soundObject);
                }
                this.orbitSpeed = 1f;
                this.orbit += this.orbitSpeed;
                if (this.orbit >= 360f) {
                    this.orbit = 0f;
                }
                // The angle is converted to radians and the offset (-220,-220) is rotated around a
                // centre. That centre is shifted from sunPos by half the rectangle (352 by 89 for
                // 705 by 179), so rec's top-left rides the orbit.
                this.position = HelperMethods.RotateAboutOrigin(new Vector2(-220f, -220f), new Vector2(this.sunPos.X + 25f - this.rec.Width / 2, this.sunPos.Y - 225f - this.rec.Height / 2), this.orbit * HelperMethods.degreeToRadian);
                this.rec.X = (int)this.position.X;
                this.rec.Y = (int)this.position.Y;
                // Centres the 75 by 75 vital box: 352 - 37 = 315 across and 89 - 37 = 52 down.
                this.vitalRec.X = this.rec.X + this.rec.Width/2 - 37;
                this.vitalRec.Y = this.rec.Y + this.rec.Height/2 - 37;

                // Once the cooldown has ended, this branch runs every update, so the rock never
                // becomes unhittable again.
                if (!this.burning) {
                    this.canBeHit = true;
                    return;
                }
                this.canBeHit = false;
                // The loop animation runs while the rock isn't burning out, or while the burnout
                // delay is still counting.
                if (!this.burningOut || this.burnoutDelay > 0f) {
                    HelperMethods.UpdateAnimation(ref frameTimer, 5, ref frameState, 8);

                    if (this.burnoutDelay > 0f) {
                        this.burnoutDelay--;
                        if (this.burnoutDelay <= 0f) {
                            // At the end of the delay the animation resets to frame 0, so the
                            // cooldown sequence starts from its first frame on the next update.
                            Sound.PlaySoundEvent(this.soundObject, "object_comet_burnout");
                            frameTimer = 5;
                            frameState = 0;
                        }
                        return;
                    }
                } else if (HelperMethods.UpdateAnimation(ref frameTimer, 5, ref frameState, 6)) {
                    this.burning = false;
                }
            }
        }

        /// <summary>
        /// Calls made while already burning out are ignored, so the first delay stands. A delay of
        /// 0 goes straight to the cooldown animation on the next update, without the burnout sound.
        /// </summary>
        public void BurnOut(int delay) {
            if (!this.burningOut) {
                this.burnoutDelay = (float)delay;
                this.burningOut = true;
                if (this.burnoutDelay <= 0f) {
                    frameTimer = 5;
                    frameState = 0;
                }
            }
        }

        public override void TakeHit(int damage = 1) {
            base.TakeHit(damage);
            flinchTimer = 15;
            // Base TakeHit runs first, so this check sees health after the damage.
            if (this.health <= 0 && hasHydrogen) {
                this.game.Player.AddStoryItem("Metric Ton of Hydrogen", "some hydrogen", 1);
            }
        }


        public override void Draw(SpriteBatch s) {
            base.Draw(s);
            if (!this.finished) {
                if (this.burning) {
                    if (!this.burningOut || this.burnoutDelay > 0f) {
                        // All four poses share the same centre pivot and a rotation of orbit minus
                        // 30 degrees, so the sprite tilts as it travels.
                        s.Draw(FringeScience103.comet["loop" + frameState], new Vector2(position.X + rec.Width / 2, position.Y + rec.Height / 2), null, Color.White, (orbit - 30f) * HelperMethods.degreeToRadian, new Vector2(rec.Width / 2, rec.Height / 2), 1f, SpriteEffects.None, 0f);
                        return;
                    }
                    s.Draw(FringeScience103.comet["cooldown" + frameState], new Vector2(position.X + rec.Width / 2, position.Y + rec.Height / 2), null, Color.White, (orbit - 30f) * HelperMethods.degreeToRadian, new Vector2(rec.Width / 2, rec.Height / 2), 1f, SpriteEffects.None, 0f);
                    return;
                }
                else {
                    if (flinchTimer > 0) {
                        s.Draw(FringeScience103.comet["flinch"], new Vector2(position.X + rec.Width / 2, position.Y + rec.Height / 2), null, Color.White, (orbit - 30f) * HelperMethods.degreeToRadian, new Vector2(rec.Width / 2, rec.Height / 2), 1f, SpriteEffects.None, 0f);
                        return;
                    }
                    s.Draw(FringeScience103.comet["idle"], new Vector2(position.X + rec.Width / 2, position.Y + rec.Height / 2), null, Color.White, (orbit - 30f) * HelperMethods.degreeToRadian, new Vector2(rec.Width / 2, rec.Height / 2), 1f, SpriteEffects.None, 0f);
                    return;

                }
            }
        }
    }
}
