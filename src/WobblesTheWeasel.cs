/*
 * Runs a weasel toward a target x with a small hop. The caller calls Move each frame until it
 * returns true. Move starts the running sound once, counts down the inherited frameTimer before
 * moving, and plays a stop event on arrival. Draw tilts the sprite one way or the other depending
 * on the hop height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class WobblesTheWeasel : InteractiveObject
    {
        private float posYOffset;
        private Rectangle frec;
        private int targetSpot;
        private bool playingSound;
        /// <summary>
        /// Tracks which half of the hop is in progress; the weasel starts by rising.
        /// </summary>
        private bool goingUp = true;

        public WobblesTheWeasel(Game1 g, int x, int y, int target) : base (g, false)
        {
            rec = new Rectangle(x, y, 76, 55);
            targetSpot = target;
            frec = new Rectangle(776, 473, 43, 65);
        }

        public override void Update()
        {
            base.Update();
        }

        public bool Move(int speed)
        {
            if(!playingSound)
            {
                Sound.PlaySoundEvent(soundObject, "weasel_run");
                playingSound = true;
            }

            // While frameTimer is positive, Move only counts it down, so the run starts once it
            // reaches zero.
            if (frameTimer <= 0)
            {
                if(goingUp)
                {
                    // The hop rises 2 per step and, at -6, snaps to -10; it then falls 3 per step
                    // and snaps to 0. The sequence is 0, -2, -4, -10, -7, -4, -1, 0.
                    posYOffset -= 2;

                    if(posYOffset <= -6)
                    {
                        posYOffset = -10;
                        goingUp = false;
                    }
                }
                else
                {
                    posYOffset+= 3;

                    if (posYOffset >= 0)
                    {
                        posYOffset = 0;
                        goingUp = true;
                    }
                }

                rec.X += speed;

                // Arrival is tested as rec.X <= targetSpot, so the run reaches the target only
                // with negative speed or when starting at or left of it.
                if (rec.X <= targetSpot)
                {
                    Sound.PlaySoundEvent(soundObject, "Stop_Object");
                    return true;
                }
            }
            else
            {
                frameTimer--;
            }

            return false;
        }

        public void Draw(SpriteBatch s, Texture2D t)
        {
            float rot = 0;

            // Lerp with amount 1 returns its end value, so the tilt is +4.5 degrees while the hop
            // is above -3 and -4.5 degrees otherwise.
            if (posYOffset < - 3)
            {
                rot = MathHelper.Lerp(0, 4.5f, 1);
            }
            else
                rot = MathHelper.Lerp(0, -4.5f, 1);

            if (!finished)
            {
                // The origin is the center of the 137x70 source cell, and the draw point is offset
                // by the same amount, so the sprite rotates about its middle.
                s.Draw(t, new Vector2(rec.X + 68, rec.Y + 35), new Rectangle(0, 123, 137, 70), Color.White, MathHelper.ToRadians(rot),
                    new Vector2(68.5f, 35), 1, SpriteEffects.None, 0);
            }
        }
    }
}
