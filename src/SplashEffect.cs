/*
 * A one-shot splash drawn over splashRec, which its creator sets; the shared animation helper
 * advances it, and when the helper reports completion it sets finished and stops drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    public class SplashEffect
    {
        public int splashTimer = 5;
        public Rectangle splashRec;
        public int splashFrame;
        public bool finished;

        public void Update()
        {
            if (HelperMethods.UpdateAnimation(ref splashTimer, 3, ref splashFrame, 12))
            {
                finished = true;
            }
        }

        public void Draw(SpriteBatch s, Texture2D tex)
        {
            if (!finished) s.Draw(tex, splashRec, Color.White);
        }
    }
}
