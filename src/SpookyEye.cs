/*
 * A single tall eye that plays twelve frames, one texture each, then hides for a random 180 to 399
 * updates before playing again; Update advances a frame every 8 updates, and Draw shows the
 * current texture only while it is not hiding.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace CynoNix
{
    class SpookyEye
    {
        int moveFrame;
        int inactiveTime;
        int frameDelay = 5;
        Dictionary<string, Texture2D> texture;
        Rectangle rec;

        public SpookyEye(Dictionary<string, Texture2D> tex, int x, int y)
        {
            texture = tex;
            rec = new Rectangle(x, y, 85, 512);
        }

        public void Update()
        {
            if (inactiveTime <= 0)
            {
                frameDelay--;
                if (frameDelay <= 0)
                {
                    moveFrame++;
                    frameDelay = 8;
                    if (moveFrame > 11)
                    {
                        moveFrame = 0;
                        inactiveTime = Game1.randomNumberGen.Next(180, 400);
                    }
                }
            }
            else inactiveTime--;
        }

        public void Draw(SpriteBatch s)
        {
            if (inactiveTime <= 0)
            {
                // Frames are taken by their position in the dictionary, so it needs at least
                // twelve entries in frame order.
                s.Draw(texture.ElementAt(moveFrame).Value, rec, Color.White);
            }
        }
    }
}
