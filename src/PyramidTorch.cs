/*
 * Animates a torch flame in one of four colours from a single sprite sheet, with one row per
 * colour and eight 135 by 203 frames per row. The constructor scales the bounds and can start at a
 * random frame so nearby torches do not flicker together. Update steps the frame every five
 * updates, and Draw paints it either into the bounds or scaled and rotated from the top-left
 * corner. All torches share one static sound object and one static list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using WwiseSharp;

namespace CynoNix
{
    public class PyramidTorch : InteractiveObject
    {
        public static List<WwiseSharpTransform> allPyramidTorches = new List<WwiseSharpTransform>();
        /// <summary>
        /// One sound object is created once and shared by every torch; it starts free, with no
        /// current user.
        /// </summary>
        public static WwiseSoundObject pyramidTorchSoundObject = new WwiseSoundObject(98764) { currentUser = null, free = true };

        /// <summary>
        /// Rotation is in degrees and takes effect only when scale is not 1.
        /// </summary>
        public float rotation = 0;
        public FireColor color;
        private float scale = 1f;

        public PyramidTorch(int x, int y, FireColor color, bool randomizeFrame = true, float scale = 1f) : base(Game1.g, false) 
        {
            this.scale = scale;
            // The bounds are the frame size times the scale; for example, a scale of 0.5 gives 67
            // by 101 after truncation.
            rec = new Rectangle(x, y, (int)(135 * scale), (int)(203 * scale));
            canBeHit = false;
            passable = true;
            this.color = color;

            if (randomizeFrame)
            {
                // Next(7) returns 0 to 6, so the random start frame is never the last frame, 7.
                frameState = Game1.randomNumberGen.Next(7);
            }
        }

        

        public override Rectangle GetSourceRec()
        {
            // The sheet rows are not in enum order: orange is at y 0, purple at 203, blue at 406
            // and red at 609.
            switch (color)
            {
                case FireColor.orange:
                    {
                        return new Rectangle(135 * frameState, 0, 135, 203);
                    }
                case FireColor.blue:
                    {
                        return new Rectangle(135 * frameState, 406, 135, 203);
                    }
                case FireColor.purple:
                    {
                        return new Rectangle(135 * frameState, 203, 135, 203);
                    }
                case FireColor.red:
                    {
                        return new Rectangle(135 * frameState, 609, 135, 203);
                    }
                default:
                    {
                        return new Rectangle(135 * frameState, 0, 135, 203);

                    }
            }
        }

        public override void Update()
        {
            base.Update();

            if (!finished)
            {
                // frameTimer counts down, and the frame moves on only when it reaches zero, then
                // restarts at 5. Frames therefore run 0 to 7 and wrap: 7 goes to 8, which becomes
                // 0.
                frameTimer--;
                if (frameTimer <= 0)
                {
                    frameState++;
                    frameTimer = 5;
                    if (frameState > 7)
                    {
                        frameState = 0;
                    }
                }
            }
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if (!finished)
            {
                // At scale 1 the frame is stretched into rec. Any other scale draws at rec's
                // corner with the scale and rotation, turning around the top-left corner.
                if (scale == 1f)
                {
                    s.Draw(Game1.interactiveObjects["Pyramid Fire"], rec, GetSourceRec(), Color.White);
                }
                else
                {
                    s.Draw(Game1.interactiveObjects["Pyramid Fire"], new Vector2(rec.X, rec.Y), GetSourceRec(), Color.White, rotation * (float)(Math.PI / 180), Vector2.Zero, scale, SpriteEffects.None, 0);
                }
            }
        }

        public enum FireColor { orange, blue, purple, red }
    }
}
