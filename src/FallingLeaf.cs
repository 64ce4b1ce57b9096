/*
 * Animates one leaf. It waits out a delay, then falls while swinging like a pendulum, and fades
 * out once below a set height. Set puts a finished leaf back at a new start so it can be reused.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class FallingLeaf
    {
        float rotation;
        Rectangle rec;
        int fallSpeed;
        /// <summary>
        /// Absolute Y that rec.Y must pass before fading begins, not a distance from the start.
        /// Once past it, alpha drops by 0.01 per frame, so the leaf finishes after 100 frames.
        /// </summary>
        int maxFallDistance;
        Texture2D tex;
        public bool finished;
        public bool rotIncreasing;
        float alpha = 1;
        Vector2 pos;
        float speedOffset;
        int fallDelay;

        public FallingLeaf(int x, int y, int maxFallDistance, Texture2D tex, int delay)
        {
            this.tex = tex;
            rec = new Rectangle(x, y, 27, 17);
            pos = new Vector2(x, y);
            this.maxFallDistance = maxFallDistance;
            fallSpeed = 2;
            fallDelay = delay;
        }

        /// <summary>
        /// fallDelay is left as already spent, so a reused leaf starts falling at once.
        /// </summary>
        public void Set(int x, int y)
        {
            rec = new Rectangle(x, y, 27, 17);
            pos = new Vector2(x, y);
            rotation = 0;
            alpha = 1;
            finished = false;
            rotIncreasing = false;
        }

        public void Update()
        {
            if (!finished)
            {
                if (fallDelay <= 0)
                {
                    // Fall speed follows the swing. A |rotation| of 10 gives 0.5, so 1 px per
                    // frame. Near zero, the 0.3 floor gives 0.6 px per frame. At 20 and beyond,
                    // the speed is 2 px per frame.
                    speedOffset = (int)Math.Abs(rotation) / 20f;
                    speedOffset = HelperMethods.Clamp<float>(speedOffset, 0.3f, 1);
                    pos.Y += fallSpeed * speedOffset;
                    rec.Y = (int)pos.Y;

                    if (rec.Y > maxFallDistance)
                    {
                        alpha -= 0.01f;

                        if (alpha <= 0)
                            finished = true;
                    }

                    // Rotation moves toward ±30 by 2% of the remaining gap each frame and turns
                    // back once past ±20, so it sweeps back and forth between roughly those
                    // limits.
                    if (rotIncreasing)
                    {
                        rotation += (30 - rotation) * 0.02f;
                        if (rotation > 20)
                            rotIncreasing = false;
                    }
                    else
                    {
                        rotation += (-30 - rotation) * 0.02f;
                        if (rotation < -20)
                            rotIncreasing = true;
                    }
                }
                else
                    fallDelay--;
            }
        }

        public void Draw(SpriteBatch s)
        {
            if (!finished && fallDelay <= 0)
            {
                // An origin 80 texture pixels above the leaf makes it swing around a point over it
                // instead of spinning in place.
                s.Draw(tex, rec, null, Color.White * alpha, (float)(rotation * (Math.PI / 180)),
                    new Vector2(tex.Width / 2f, -80), SpriteEffects.None, 0);
            }
        }
    }
}
