/*
 * Blinking eyes in the dark drawn from a strip of four 27x14 frames; whenever the countdown runs
 * out a random frame is chosen and held for a random spell.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
   class SpookyEyes
    {
        int frameTimer;
        static Random ranTime;
        static Random ranNum;

        int moveFrame = 1;
        Texture2D texture;
        Rectangle rec;

        public SpookyEyes(Texture2D tex, int x, int y)
        {
            texture = tex;
            rec = new Rectangle(x, y, 27, 14);
            ranTime = new Random();
            ranNum = new Random();
        }
        public void Update()
        {
            frameTimer--;
            if (frameTimer <= 0)
            {
                // The upper bound is exclusive, so this gives 1 to 4; frame 2 is a short 5-update
                // flicker, and the others last 20 to 119 updates.
                moveFrame = ranNum.Next(1, 5);
                if(moveFrame == 2)
                {
                   frameTimer = 5;
                    return;
                }
                frameTimer = ranTime.Next(20,120);
            }
        }

        public void Draw(SpriteBatch s)
        {
            s.Draw(texture, rec, GetSourceRec(), Color.White);
        }
        public Rectangle GetSourceRec()
        {
            // Frames are numbered from 1, so frame 3 starts at x 54.
            return (new Rectangle(27 * (moveFrame-1), 0, 27, 14));
        }
    }
}
