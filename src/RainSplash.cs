/*
 * A reusable raindrop splash of three 46x22 frames: after a random start delay of 0 to 3 updates,
 * each frame lasts 5 updates, and the splash sets finished when the third frame ends. Set moves a
 * finished splash and resets it, so one object can be replayed instead of being recreated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class RainSplash
    {
        public int frame;
        public int frameDelay = 5;
        public int delayStart;

        public Rectangle rec;

        public bool finished;

        public RainSplash(Point pos)
        {
            delayStart = Game1.randomNumberGen.Next(4);
            rec = new Rectangle(pos, new Point(46, 22));
        }

        public void Update()
        {
            if (!finished)
            {
                if (delayStart <= 0)
                {

                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        frameDelay = 5;
                        frame++;
                        // With no delay, the frame becomes 1 on update 5 and 2 on update 10, then
                        // passes 2 on update 15, which ends the splash.
                        if (frame > 2)
                        {
                            frame = 0;
                            frameDelay = 5;
                            finished = true;

                        }
                    }
                }
                else delayStart--;
            }
        }

        public void Set(Point pos)
        {
            finished = false;
            rec.X = pos.X;
            rec.Y = pos.Y;

            frame = 0;
            frameDelay = 5;
            delayStart = Game1.randomNumberGen.Next(4);
        }
    }
}
