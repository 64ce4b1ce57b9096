/*
 * Provides oscillators for looping crowd animation: a vertical bounce, a horizontal sway and a
 * rotation rock. Each subclass's Update advances one step and reverses direction at the ends of
 * its range. Callers read the public offset or rotation after updating. Jump and slide scale their
 * step by the excitement value shared from the CrowdMovement base; rotation does not.
 */
using System;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class CrowdJump : CrowdMovement
    {
        public int yOffset;
        public int maxOffset;
        public int speed;
        private bool up;

        public CrowdJump(bool up, int yOffset, int maxOffset, int speed)
        {
            this.up = up;
            this.yOffset = yOffset;
            this.maxOffset = maxOffset;
            this.speed = speed;
        }

        public override void Update()
        {
            if(up)
            {
                // The step is truncated to an int: speed 3 with excitement 1.5 moves 4 pixels. If
                // speed × excitement is below 1, the step is 0 and the jump stalls.
                yOffset -= (int)(speed * excitement);
                // Up is negative, so the bounce runs between 0 and -maxOffset. Either end can be
                // overshot by up to one step before the direction flips.
                if(Math.Abs(yOffset) >= maxOffset)
                {
                    up = false;
                }
            }
            else
            {
                yOffset += (int)(speed * excitement);
                if (yOffset >= 0)
                {
                    up = true;
                }
            }
        }
    }

    public class CrowdSlide : CrowdMovement
    {
        public int xOffset;
        public int maxOffset;
        public int speed;
        private bool left;

        public CrowdSlide(bool left, int xOffset, int maxOffset, int speed)
        {
            this.left = left;
            this.xOffset = xOffset;
            this.maxOffset = maxOffset;
            this.speed = speed;
        }

        public override void Update()
        {
            if (left)
            {
                // Unlike the jump, the slide swings across zero, from -maxOffset to +maxOffset.
                xOffset -= (int)(speed * excitement);
                if (xOffset <= -maxOffset)
                {
                    left = false;
                }
            }
            else
            {
                xOffset += (int)(speed * excitement);
                if (xOffset >= maxOffset)
                {
                    left = true;
                }
            }
        }
    }

    public class CrowdRotate : CrowdMovement
    {
        public float rotation;
        public float maxRotation;
        public float speed;
        private bool left;

        public CrowdRotate(bool left, float rotation, float maxRotation, float speed)
        {
            this.left = left;
            this.rotation = rotation;
            this.maxRotation = maxRotation;
            this.speed = speed;
        }

        public override void Update()
        {
            if (left)
            {
                // The rotation step ignores excitement and swings between -maxRotation and
                // +maxRotation, in whatever units the caller uses.
                rotation -= (speed);
                if (rotation < 0 && Math.Abs(rotation) >= maxRotation)
                {
                    left = false;
                }
            }
            else
            {
                rotation += (speed);
                if (rotation >= maxRotation)
                {
                    left = true;
                }
            }
        }
    }

    public class CrowdMovement
    {
        /// <summary>
        /// Multiplies the per-update step of jump and slide; 1 leaves speed unchanged.
        /// </summary>
        public float excitement = 1f;

        public CrowdMovement()
        {
        }

        public virtual void Update()
        {
        }
    }
}
