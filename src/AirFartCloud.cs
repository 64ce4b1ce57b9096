/*
 * Runs a two-phase gas attack: a short puff animation, then a lingering cloud that fades in,
 * holds, fades out and stuns players in its middle period. All positions are offsets from an owner
 * rectangle passed to the constructor and to FollowTroll, mirrored by the facing direction. Update
 * returns true on each update where a player is inside the hazard zone during the active window.
 * The finished flag becomes true once the cloud has faded out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class AirFartCloud
    {
        int frameDelay;
        public int moveframe;
        public int timer;
        public Rectangle rec;
        public Rectangle cloudRec;
        public Rectangle cloudVitalRec;
        public bool facingRight;
        public bool finished;
        Texture2D sprite;
        /// <summary>
        /// Starts 4 ahead of moveframe so that the two cloud layers show different frames.
        /// </summary>
        public int foreMoveFrame = 4;
        /// <summary>
        /// Opacity rises from 0 by 1/90 per update, so it reaches 1 after 90 cloud updates.
        /// </summary>
        float fartAlpha;

        public enum State
        {
            start,
            cloud
        };
        public State state;
        public AirFartCloud(bool facingRight,Rectangle r,Texture2D s)
        {
            this.facingRight = facingRight;
            rec = new Rectangle(facingRight ? r.X-87 : r.X+518, r.Y + 223, 479, 276);
            cloudRec = new Rectangle(facingRight ? r.X - 8 : r.X + 330, r.Y + 256, 700, 280);
            // The hazard zone is a 490 by 150 box centered inside the 700 by 280 cloud, so the
            // edges of the drawn cloud do no harm.
            cloudVitalRec = new Rectangle(cloudRec.Center.X - 245, cloudRec.Center.Y - 75, 490, 150);
            sprite = s;
            frameDelay = 5;
        }
        /// <summary>
        /// Uses the same placement as the constructor. Nothing else moves the rectangles, so the
        /// cloud stays where it was made unless this is called.
        /// </summary>
        public void FollowTroll(Rectangle r,bool facingRight)
        {
            this.facingRight = facingRight;
            rec = new Rectangle(facingRight ? r.X - 87 : r.X + 518, r.Y + 223, 479, 276);
            cloudRec = new Rectangle(facingRight ? r.X - 8 : r.X + 330, r.Y + 256, 700, 280);
            cloudVitalRec = new Rectangle(cloudRec.Center.X - 245, cloudRec.Center.Y - 75, 490, 150);
        }
        public bool Update()
        {
            switch (state)
            {
                case State.start:
                    // timer starts at 0, so the first update moves straight to frame 1, and later
                    // frames come every 5 updates.
                    timer--;
                    if (timer <= 0)
                    {
                        moveframe++;
                        timer = 5;
                        // The puff ends after frame 9. timer is reset to 0 because the cloud phase
                        // counts it upward.
                        if (moveframe > 9)
                        {
                            timer = 0;
                            state = State.cloud;
                            moveframe = 0;
                        }
                    }
                    break;
                case State.cloud:
                    frameDelay--;
                    timer++;
                    // Fades in over timer 1 to 90, holds full opacity from 91 to 200 and fades out
                    // from 201. By 290 the 90 decrements have brought alpha back to about zero.
                    if (timer < 91)
                    {
                        fartAlpha += 1.0f/90.0f;
                    }
                    else if(timer > 200)
                    {
                        fartAlpha -= 1.0f / 90.0f;
                    }
                    if (frameDelay <= 0)
                    {
                        moveframe++;
                        foreMoveFrame++;
                        frameDelay = 5;
                        // Both layers loop through 16 frames, 0 to 15.
                        if (moveframe > 15)
                        {
                            moveframe = 0;
                        }
                        if (foreMoveFrame > 15)
                        {
                            foreMoveFrame = 0;
                        }
                    }
                    if (timer >= 290)
                    {
                        finished = true;
                    }
                    // The active window is timer 71 to 209, which falls after most of the fade-in
                    // and before the fade-out is well under way.
                    if (timer < 210 && timer > 70)
                    {
                        // Any player touching the hazard zone triggers this check, and the stun
                        // lands on each player who overlaps the hazard zone.
                        if (Game1.g.Player.CheckIfHit(cloudVitalRec) || Game1.g.Player2.CheckIfHit(cloudVitalRec))
                        {
                            if (Game1.g.Player.CheckIfHit(cloudVitalRec))
                            {
                                Game1.g.Player.StunDaryl(180, false);
                            }
                            if (Game1.g.Player2.CheckIfHit(cloudVitalRec))
                            {
                                Game1.g.Player2.StunDaryl(180, false);
                            }
                            // Returns true on every update that a player stays in the zone, not
                            // only the first.
                            return true;
                        }
                    }
                    break;
            }
            return false;
        }
        public Rectangle GetBackSourceRec()
        {
            // Maps frame numbers to a grid of 372 by 255 cells: 0 to 4 in one row starting at X
            // 1880, 5 to 9 in the next row, and 10 upward in a third row starting at X 0. Example:
            // frame 7 gives X 2624, Y 3040.
            if(moveframe < 5)
            {
                return new Rectangle(1880 + (moveframe * 372), 2785, 372, 255);
            }else if(moveframe < 10)
            {
                return new Rectangle(1880 + ((moveframe-5) * 372), 3040, 372, 255);
            }
            return new Rectangle((moveframe-10) * 372, 3342, 372, 255);
        }
        public Rectangle GetForeSourceRec()
        {
            // Frames 1 to 6 come from a row starting at X 1116, and frames from 8 upward come from
            // the row below, starting at X 0.
            if (moveframe < 7 && moveframe > 0)
            {
                return new Rectangle(1116 + (moveframe-1) * 372, 3342, 372, 255);
            }
            return new Rectangle((moveframe-8) * 372, 3597, 372, 255);
        }
        public void Draw(SpriteBatch s)
        {
            switch (state)
            {
                case State.start:
                    // Each frame is a separate texture, found by appending the frame number to the
                    // key.
                    s.Draw(Game1.g.EnemySpriteSheets["fart" + moveframe], rec, null, Color.White, 0.0f, Vector2.Zero,facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0.0f);
                    break;
                case State.cloud:
                    s.Draw(Game1.g.EnemySpriteSheets["fart cloud" + moveframe], cloudRec, null, Color.White * fartAlpha, 0.0f, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0.0f);
                    break;
            }
        }
        public void DrawFore(SpriteBatch s)
        {
            switch (state)
            {
                case State.cloud:
                    // Draws the second layer at 90 percent scale, offset into the cloud, using the
                    // fore frame counter with the same fade.
                    s.Draw(Game1.g.EnemySpriteSheets["fart cloud" + foreMoveFrame], new Vector2(cloudRec.X+60,cloudRec.Y+44), null, Color.White * fartAlpha, 0.0f, Vector2.Zero,0.9f, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0.0f);
                    break;
            }
        }
    }
}
