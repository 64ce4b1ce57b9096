/*
 * Runs one vertical laser strike. After a start delay the beam plays its sound, then steps through
 * animation frames every five updates. The frame number decides when it hurts players (frames 15
 * to 19), when it shakes the camera (frame 14) and when it finishes (past frame 21). Draw reads
 * the same frame and delay state, so nothing is drawn before the strike starts or after it ends.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using static CynoNix.GameObject;

namespace CynoNix
{
    public class ScienceLaser : InteractiveObject
    {
        int frame;

        /// <summary>
        /// Updates left before the strike starts; while above zero, no frames advance and nothing
        /// is drawn.
        /// </summary>
        int delayBeforeStart = 0;

        /// <summary>
        /// Updates left before the next frame step; reset to 5 after each step.
        /// </summary>
        int frameDelay = 5;

        int damage;

        public ScienceLaser(int x, int y, Game1 g, bool delayRandomBeforeStart = true, int damage = 180) : base(g, false)
        {
            // The full sprite area is 294 wide; the 67-wide hit column starts 114 in, so its
            // centre (about 147) matches the sprite's centre.
            rec = new Rectangle(x, y, 294, 1000);
            vitalRec = new Rectangle(x + 114, y, 67, 1000);

            if (delayRandomBeforeStart)
            {
                // Random.Next excludes the upper bound, so the delay is 10 to 89 updates.
                delayBeforeStart = Game1.randomNumberGen.Next(10, 90);
            }
            else
            {
                delayBeforeStart = 30;
            }
            this.damage = damage;
        }
        public override void Update()
        {
            base.Update();
            // The sound plays on the update where the delay reaches zero, and frame counting
            // starts on the next update.
            if (delayBeforeStart <= 0)
            {
                frameDelay--;
                // Damage applies only on frames 15 to 19, and the InvincibleTime check stops
                // repeat hits in that window.
                if (frame > 14 && frame < 20)
                {
                    if (Game1.g.Player.CheckIfHit(vitalRec) && Game1.g.Player.InvincibleTime <= 0)
                    {
                        Game1.g.Player.TakeDamage(damage, 25, DamageType.normal);
                        // Players left of the beam centre are pushed left, others right.
                        if (Game1.g.Player.VitalRecX < vitalRec.Center.X)
                        {
                            Game1.g.Player.KnockPlayerBack(new Vector2(-18, -8), 45);
                        }
                        else
                        {
                            Game1.g.Player.KnockPlayerBack(new Vector2(18, -8), 45);
                        }
                        Game1.g.Player.HitPauseTimer = 3;
                        Game1.g.Camera.ShakeCamera(2, 2, false);
                    }
                    if (Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(vitalRec) && Game1.g.Player2.InvincibleTime <= 0)
                    {
                        Game1.g.Player2.TakeDamage(damage, 25, DamageType.normal);
                        if (Game1.g.Player2.VitalRecX < vitalRec.Center.X)
                        {
                            Game1.g.Player2.KnockPlayerBack(new Vector2(-18, -8), 45);
                        }
                        else
                        {
                            Game1.g.Player2.KnockPlayerBack(new Vector2(18, -8), 45);
                        }
                        Game1.g.Player2.HitPauseTimer = 3;
                        Game1.g.Camera.ShakeCamera(2, 2, false);
                    }
                }
                if (frameDelay <= 0)
                {
                    frame++;
                    frameDelay = 5;
                    if (frame == 14)
                    {
                        // Shake shrinks with distance from the player: at 625 px it is 1250/625 =
                        // 2, doubled to 4. Beyond 1250 px it drops below 1 and becomes 0. At 0 px
                        // the float division gives infinity, which the cap turns into 4, so the
                        // largest value is 8.
                        float shakeamount = 1250f / Vector2.Distance(new Vector2(rec.Center.X, rec.Center.Y), new Vector2(Game1.g.Player.Rec.Center.X, Game1.g.Player.Rec.Center.Y));
                        if(shakeamount < 1)
                        {
                            shakeamount = 0f;
                        }
                        if(shakeamount > 4)
                        {
                            shakeamount = 4;
                        }
                        shakeamount *= 2;
                        game.Camera.ShakeCamera(6, shakeamount, false);
                    }
                    // Frame 22 is the first frame past the sequence, so the laser finishes there
                    // and releases its sound.
                    if(frame > 21)
                    {
                        ClearSoundObject();
                        finished = true;
                    }
                }
            }
            else
            {
                delayBeforeStart--;
                if(delayBeforeStart == 0)
                {
                    Sound.PlaySoundEvent(soundObject, "karin_lightning");
                }
            }

        }

        public Rectangle GetSource()
        {
            // Picks the 294-wide column for the frame from a horizontal strip; for example, frame
            // 3 starts at x 882.
            return new Rectangle(294 * frame, 0, 294, 1000);
        }
        public override void Draw(SpriteBatch s)
        {
            if (finished == false && delayBeforeStart <= 0)
            {
                 s.Draw(Game1.g.EnemySpriteSheets["laser" + frame],rec, Color.White);
            }

        }
    }
}
