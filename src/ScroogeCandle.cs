/*
 * Animates a flickering candle, tracks whether either player is horizontally close to it, and
 * draws up to two flames from a strip of 335-pixel frames. Update must run each frame before Draw,
 * since it advances moveFrame and refreshes nearPlayer, which Draw uses to pick the frame and
 * decide visibility.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class ScroogeCandle
    {
        private bool leftOn;
        private bool rightOn;
        private bool facingRight;
        private bool onlyOnNearPlayer;
        private bool nearPlayer;
        private int moveFrame;

        int frameDelay = 3;
        Vector2 pos;

        public ScroogeCandle(int x, int y, bool leftOn, bool rightOn, bool facingRight=true, bool onlyOnNearPlayer=false)
        {
            this.leftOn = leftOn;
            this.rightOn = rightOn;
            this.facingRight = facingRight;
            this.onlyOnNearPlayer = onlyOnNearPlayer;
            pos = new Vector2(x, y);
        }

        public void Update(int playerCenterX=-1000, int player2CenterX=-1000)
        {
            HelperMethods.UpdateAnimation(ref frameDelay, 3, ref moveFrame, 2);
            // Player one counts as near within 300 px of pos.X+167 and player two within 200 px of
            // pos.X+167.5; for example, with pos.X=100, player one at x=560 gives |560-267|=293,
            // so the candle is near.
            if((System.Math.Abs(playerCenterX-(pos.X+167))<300) || (System.Math.Abs(player2CenterX-(pos.X+167.5f))<200) )
            {
                nearPlayer = true;
            } else
            {
                nearPlayer = false;
            }
        }
        public void Draw(SpriteBatch s, Texture2D tex)
        {
            // Without onlyOnNearPlayer the candle always draws; otherwise it draws only if the
            // last Update found a player near.
            if (!onlyOnNearPlayer || nearPlayer)
            {
                if (facingRight)
                {
                    if (leftOn)
                    {
                        s.Draw(tex, pos, new Rectangle(335 * moveFrame, 0, 335, 335), Color.White);
                    }
                    if (rightOn)
                    {
                        s.Draw(tex, new Vector2(pos.X + 44, pos.Y + 6), new Rectangle(335 * moveFrame, 0, 335, 335), Color.White);
                    }
                }
                else
                {
                    if (leftOn)
                    {
                        s.Draw(tex, pos, new Rectangle(335 * moveFrame, 0, 335, 335), Color.White);
                    }
                    // The left flame sits at pos either way, while the right flame is shifted 44
                    // px right and 6 px up here, instead of 6 px down as when facing right.
                    if (rightOn)
                    {
                        s.Draw(tex, new Vector2(pos.X + 44, pos.Y - 6), new Rectangle(335 * moveFrame, 0, 335, 335), Color.White);
                    }
                }
            }
        }
    }
}
