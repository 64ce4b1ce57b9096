/*
 * Plays a four-frame dust burst from Game1.jumpPoofSprite at the hero's feet. Each frame lasts
 * five Updates, so Finished becomes true on the 20th Update, when frame reaches 4. Draw mirrors
 * the frame when the hero faces left. On silhouette maps it also ends and restarts the batch so
 * that a dark copy at 0.85 opacity is drawn over the frame, and it leaves the batch begun with the
 * camera transform.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class JumpPoof
    {
        int frame;
        int frameDelay = 5;
        bool facingRight;
        Rectangle rec;

        bool finished = false;
        public bool Finished { get { return finished; } }

        public JumpPoof(Rectangle r, bool faceRight)
        {
            facingRight = faceRight;
            // The box is always 127 by 49, placed 190 pixels right of and 318 pixels below the
            // given rectangle's corner, so that rectangle's size plays no part; each 364 by 142
            // sheet frame is scaled down into this box.
            rec = new Rectangle(r.X + 190, r.Y + 398 - 80, 127, 49);
        }

        public void Update()
        {
            frameDelay--;
            if (frameDelay <= 0)
            {
                frame++;
                frameDelay = 5;
            }
            if (frame > 3)
            {
                finished = true;
            }
        }

        public void Draw(SpriteBatch s)
        {
            if(facingRight) { 
                s.Draw(Game1.jumpPoofSprite, rec, new Rectangle(364 * frame, 0, 364, 142), Color.White);
            }
            else{
                s.Draw(Game1.jumpPoofSprite, rec, new Rectangle(364 * frame, 0, 364, 142), Color.White , 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            }
            if (Game1.g.CurrentChapter.CurrentMap.silhouetteDaryl)
            {
                s.End();
                s.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, Game1.g.Camera.Transform);
                if(facingRight)
                {
                    s.Draw(Game1.jumpPoofSprite, rec, new Rectangle(364 * frame, 0, 364, 142), Color.Black * 0.85f);
                }
                else
                {
                    s.Draw(Game1.jumpPoofSprite, rec, new Rectangle(364 * frame, 0, 364, 142), Color.Black * 0.85f, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }
                s.End();
                s.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, Game1.g.Camera.Transform);
            }
        }
    }
}
