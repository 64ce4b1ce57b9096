/*
 * A one-shot spark animation of seven 69x78 frames taken from one of two sprite rows; each frame
 * lasts 5 updates, and the spark sets finished once it steps past the seventh frame, about 35
 * updates in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class FenceSpark
    {
        public bool finished;

        int frame;
        int type;
        int timer = 5;
        Vector2 position;

        public FenceSpark(int sparkType, Vector2 pos)
        {
            type = sparkType;
            position = pos;
        }

        public Rectangle GetSourceRectangle()
        {
            // Type 1 uses the top row, and any other type uses the row starting at y 78.
            if (type == 1) return new Rectangle(69 * frame, 0, 69, 78);
            else return new Rectangle(69 * frame, 78, 69, 78);
        }

        public void Update()
        {
            timer--;
            if(timer == 0)
            {
                frame++;
                timer = 5;
                if(frame > 6)
                {
                    finished = true;
                }
            }
        }

        public void Draw(SpriteBatch s, Texture2D tex)
        {
            s.Draw(tex, new Rectangle((int)position.X, (int)position.Y, 69, 78), GetSourceRectangle(), Color.White);
        }
    }
}
