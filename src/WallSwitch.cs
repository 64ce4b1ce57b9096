/*
 * Draws a two-state wall switch from a sheet with two 333 x 335 frames side by side. Passing an
 * active time to the constructor makes it a timed switch with that maximum active time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class WallSwitch : Switch
    {
        bool reverseOnAndOffTextures;

        public WallSwitch(Texture2D tex, Rectangle r, bool reverseOnAndOffTextures = false)
            : base(tex, r)
        {
            rec = r;
            texture = tex;
            this.reverseOnAndOffTextures = reverseOnAndOffTextures;
        }

        public WallSwitch(Texture2D tex, Rectangle r, int ac, bool reverseOnAndOffTextures = false)
            : base(tex, r, ac)
        {
            maxTimeActive = ac;
            rec = r;
            texture = tex;
            timedSwitch = true;
            this.reverseOnAndOffTextures = reverseOnAndOffTextures;
        }

        public override Rectangle GetSourceRectangle()
        {
            // When active, it shows the right-hand frame at x 333. reverseOnAndOffTextures swaps
            // the frames, so inactive with reverse set also picks x 333.
            if ((active == true && reverseOnAndOffTextures == false) || (active == false && reverseOnAndOffTextures))
                return new Rectangle(333, 0, 333, 335);
            else
                return new Rectangle(0, 0, 333, 335);
        }

        public override void Draw(SpriteBatch s)
        {
            // If the texture is Game1.whiteFilter, the shared switchTexture is drawn in its place.
            if (texture == Game1.whiteFilter)
                s.Draw(Game1.switchTexture, rec, GetSourceRectangle(), Color.White);
            else
                s.Draw(texture, rec, GetSourceRectangle(), Color.White);
        }
    }
}
