/*
 * Two short-lived effects that own their own timers and only report completion through a public
 * finished flag. GroundHole shows a fixed sprite region at full opacity for a while, then fades it
 * out. FartCloud steps through a 13-frame animation drawn as a back and a front layer. Once past
 * its early frames, it stuns either player whose hit box overlaps it. Update must run once per
 * frame before the Draw calls, since the drawn frame and opacity come from the state it advances.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class GroundHole
    {
        /// <summary>
        /// Frames left at full opacity; fading starts only after this reaches zero.
        /// </summary>
        int timer;
        float alpha;
        Rectangle rec;
        bool facingRight;
        public bool finished;
        Texture2D sprite;

        public GroundHole(bool facingRight, Rectangle r, Texture2D s)
        {
            this.facingRight = facingRight;
            rec = r;
            alpha = 1;
            timer = 300;
            sprite = s;
        }

        public void Update()
        {
            // With timer starting at 300 and alpha dropping 0.05 per update, the hole stays solid
            // for 300 updates and then takes about 20 more to vanish.
            if (timer > 0)
            {
                timer--;
            }
            else
            {
                alpha -= .05f;
                if (alpha <= 0f)
                {
                    finished = true;
                }
            }       
        }

        public void Draw(SpriteBatch s)
        {
            if (!facingRight)
            {
                // Facing left draws the sheet region as is, while facing right mirrors it. The
                // alpha multiplier on the tint is what makes the fade visible.
                s.Draw(sprite, rec, new Rectangle(2820, 2775, 940, 555), Color.White * alpha);
            }
            else
            {
                s.Draw(sprite, rec, new Rectangle(2820, 2775, 940, 555), Color.White * alpha, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            }
        }
    }

    public class FartCloud
    {
        int timer;
        /// <summary>
        /// Animation frame index. It starts at 0 and picks both the source regions and whether the
        /// cloud can stun.
        /// </summary>
        int moveframe;
        Rectangle rec;
        bool facingRight;
        public bool finished;
        Texture2D sprite;

        public FartCloud(bool facingRight, Rectangle r, Texture2D s)
        {
            this.facingRight = facingRight;
            rec = r;
            sprite = s;
            timer = 2;
            // Places the cloud relative to the given rectangle, with a horizontal offset that
            // depends on facing. The size is fixed to 372x255, the same as one animation frame.
            if (facingRight)
            {
                rec.X += 56;
                rec.Y += 266;
            }
            else
            {
                rec.X += 512;
                rec.Y += 266;
            }
            rec.Width = 372;
            rec.Height = 255;
        }

        public bool Update()
        {
            // Frames advance every two updates, so moveframe reaches 13, and finished is set,
            // after 26 updates.
            timer--;
            if (timer == 0)
            {
                moveframe++;
                timer = 2;
                if (moveframe > 12)
                {
                    finished = true;
                }
            }
            // The cloud only stuns from frame 6 on, which is 12 updates in. Both players are
            // checked separately, so both are stunned if both overlap. The result is true on every
            // update with any overlap.
            if (moveframe > 5)
            {
                if (Game1.g.Player.CheckIfHit(rec) || Game1.g.Player2.CheckIfHit(rec))
                {
                    if (Game1.g.Player.CheckIfHit(rec))
                    {
                        Game1.g.Player.StunDaryl(157, false);
                    }
                    if (Game1.g.Player2.CheckIfHit(rec))
                    {
                        Game1.g.Player2.StunDaryl(157, false);
                    }
                    return true;
                }
            }
            return false;
        }

        public Rectangle GetBackSourceRec()
        {
            if (moveframe < 5)
            {
                // Rows of five 372-pixel frames: frames 0-4 and 5-9 start at x 1880, and frames 10
                // and up start at x 0 on a lower row. For example, frame 7 gives x = 1880 + 2 *
                // 372 = 2624.
                return new Rectangle(1880 + (moveframe) * 372, 2785, 372, 255);
            }
            else if (moveframe < 10)
            {
                return new Rectangle(1880 + (moveframe - 5) * 372, 3040, 372, 255);
            }
            else
            {
                return new Rectangle((moveframe - 10) * 372, 3342, 372, 255);
            }
        }

        public Rectangle GetForeSourceRec()
        {
            // Frames 1-6 come from one row starting at x 1116. Frames 8 and up come from the next
            // row, with frame 8 at x 0.
            if (moveframe < 7 && moveframe > 0)
            {
                return new Rectangle(1116 + (moveframe - 1) * 372, 3342, 372, 255);
            }
            else
            {
                return new Rectangle((moveframe - 8) * 372, 3597, 372, 255);
            }
        }

        public void Draw(SpriteBatch s)
        {
            if (!facingRight)
            {
                s.Draw(sprite, rec, GetBackSourceRec(), Color.White);
            }
            else
            {
                s.Draw(sprite, rec, GetBackSourceRec(), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            }
        }

        /// <summary>
        /// Same rectangle and flip as Draw, but it uses the front-layer region.
        /// </summary>
        public void DrawFore(SpriteBatch s)
        {
            if (!facingRight)
            {
                s.Draw(sprite, rec, GetForeSourceRec(), Color.White);
            }
            else
            {
                s.Draw(sprite, rec, GetForeSourceRec(), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            }
        }
    }

}
