/*
 * One camera flash in the crowd around the boxing ring: it shows at full brightness and fades out
 * over the given number of updates, then is finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class CameraFlash
    {
        Vector2 pos;
        Texture2D texture;
        int time, maxTime;
        public bool finished;

        public CameraFlash(int x, int y, Texture2D tex, int duration)
        {
            pos = new Vector2(x, y);
            texture = tex;
            maxTime = time = duration;
        }

        public void Update()
        {
            time--;
            if (time <= 0)
                finished = true;
        }

        public void Draw(SpriteBatch s)
        {
            if (!finished)
                s.Draw(texture, pos, Color.White * ((float)time / maxTime));
        }
    }
}
