/*
 * A bird flying across the sky, flapping through the frames of its sheet (four 150x100 frames in a
 * row). It moves by its speed each update; the map drops it once it has left the screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class FlyingBoyd
    {
        public Vector2 pos;
        Texture2D sheet;
        int speed;
        bool flyingLeft;
        int frame, frameDelay = 6;

        public FlyingBoyd(Texture2D sheet, int y, int x, int speed, bool flyingLeft)
        {
            this.sheet = sheet;
            pos = new Vector2(x, y);
            this.speed = speed;
            this.flyingLeft = flyingLeft;
        }

        public void Update()
        {
            pos.X += flyingLeft ? -speed : speed;

            frameDelay--;
            if (frameDelay <= 0)
            {
                frameDelay = 6;
                frame = (frame + 1) % 4;
            }
        }

        public void Draw(SpriteBatch s)
        {
            s.Draw(sheet, pos, new Rectangle(150 * frame, 0, 150, 100), Color.White, 0, Vector2.Zero, 1,
                flyingLeft ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
        }
    }
}
