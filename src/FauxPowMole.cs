/*
 * One of the moles that pop out of a Faux Pow ring: after a short delay it rises through its frames
 * on the skill's sheet, then sinks back and is gone.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class FauxPowMole
    {
        Texture2D texture;
        Vector2 position;
        int delay, frame, frameDelay = 4;

        public FauxPowMole(Texture2D tex, Vector2 pos, int delay)
        {
            texture = tex;
            position = pos;
            this.delay = delay;
        }

        public void Update()
        {
            if (delay > 0)
            {
                delay--;
                return;
            }
            frameDelay--;
            if (frameDelay <= 0 && frame < 8)
            {
                frameDelay = 4;
                frame++;
            }
        }

        public void Draw(SpriteBatch s)
        {
            // Frames 0 to 7 are 100 by 100 cells along the sheet's bottom row.
            if (delay <= 0 && frame < 8)
                s.Draw(texture, new Rectangle((int)position.X - 50, (int)position.Y - 100, 100, 100), new Rectangle(frame * 100, 2100, 100, 100), Color.White);
        }
    }
}
