/*
 * Plays a one-shot translucent animation at an offset from a given point; Update advances it until
 * the helper reports completion, after which Update and Draw do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
    public class DoubleJumpEffect {
        Vector2 pos;
        int frame;
        int frameDelay;
        public bool finished;

        public DoubleJumpEffect(int x, int y) {
            // The offset matches Draw's origin (145, 20), the near-centre of a 289x41 frame.
            pos = new Vector2(x+145, y+20);
        }
        public void Update() {
            if (!(finished)) {
                if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref frame, 3)) {
                    finished = true;
                }
            }
        }
        public void Draw(SpriteBatch s) {
            if (!(finished)) {
                // Frames sit side by side in a 289x41 strip at sheet row 1879.
                s.Draw(Game1.g.Player.PlayerSheet, pos, new Rectangle(frame * 289, 1879, 289, 41), Color.White * 0.75f, 0, new Vector2(145, 20), 0.8f, SpriteEffects.None, 0);
            }
        }
    }
}
