/*
 * Plays the dust cloud under the hero using frames from the player's sprite sheet: a five-frame,
 * 238-pixel-wide cloud when sprinting and a three-frame, 176-pixel-wide one otherwise. The owner
 * calls Update every tick and reads Finished to know when to drop the cloud. Draw must be called
 * inside a SpriteBatch that is already begun. When the current map has silhouetteDaryl set, Draw
 * also lays a dark copy of the frame over the normal one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{    
    public class DustPoof
    {
        int frame;
        int frameDelay = 5;
        bool facingRight;
        Rectangle rec;
        int startingFrame;
        bool sprintingPoof;

        bool finished = false;
        public bool Finished { get { return finished; } }

        public DustPoof(int start, Rectangle r, bool faceRight, bool sprinting)
        {
            sprintingPoof = sprinting;
            startingFrame = start;
            rec = r;
            r.Y += 37;
            facingRight = faceRight;
        }
        public void Update()
        {
            if(sprintingPoof)
            {
                // Each frame lasts five Updates. When sprinting, frame reaches 5 on the 25th
                // Update and Finished becomes true, so frames 0 to 4 are shown.
                frameDelay--;
                if(frameDelay <= 0)
                {
                    frame++;
                    frameDelay = 5;
                }
                if (frame > 4)
                {
                    finished = true;
                }
            }
            else
            {
                // The plain poof shows frames 0 to 2 and finishes on the 15th Update, when frame
                // becomes 3.
                frameDelay--;
                if(frameDelay <= 0)
                {
                    frame++;
                    frameDelay = 5;
                }
                if(frame > 2)
                {
                    finished = true;
                }
            }
        }

        public void Draw(SpriteBatch s)
        {
            if(sprintingPoof)
            {
                if (facingRight)
                {
                    // The frame is bottom-aligned to rec by taking its 95-pixel height off
                    // rec.Bottom; sprint frames lie side by side in the sheet, 238 pixels apart.
                    s.Draw(Game1.g.Player.PlayerSheet, new Vector2(rec.X, rec.Bottom - 95), new Rectangle(3007 + 238 * frame, 1587, 238, 95), Color.White);
                }
                else
                {
                    // Facing left, the frame's right edge is lined up with rec.Right before it is
                    // flipped, so the mirrored cloud keeps the same edge alignment as the
                    // right-facing one.
                    s.Draw(Game1.g.Player.PlayerSheet, new Vector2(rec.Right - 238, rec.Bottom - 95), new Rectangle(3007 + 238 * frame, 1587, 238, 95), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                }
                if (Game1.g.CurrentChapter.CurrentMap.silhouetteDaryl)
                {
                    // Ending the batch flushes the white frame first, so the dark copy drawn in
                    // its own batch lands on top of it. The batch is then begun again with
                    // BackToFront, AlphaBlend and the camera transform, and these settings replace
                    // whatever the caller began with.
                    s.End();
                    s.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, Game1.g.Camera.Transform);
                    if (facingRight)
                    {
                        s.Draw(Game1.g.Player.PlayerSheet, new Vector2(rec.X, rec.Bottom - 95), new Rectangle(3007 + 238 * frame, 1587, 238, 95), Color.Black * 0.85f);
                    }
                    else
                    {
                        s.Draw(Game1.g.Player.PlayerSheet, new Vector2(rec.Right - 238, rec.Bottom - 95), new Rectangle(3007 + 238 * frame, 1587, 238, 95), Color.Black * 0.85f, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                    }
                    s.End();
                    s.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, Game1.g.Camera.Transform);
                }
            }
            else
            {
                if (facingRight)
                {
                    s.Draw(Game1.g.Player.PlayerSheet, new Vector2(rec.X, rec.Bottom - 83), new Rectangle(3007 + 176 * frame, 1504, 176, 83), Color.White);
                    if(Game1.g.CurrentChapter.CurrentMap.silhouetteDaryl)
                    {
                        s.End();
                        s.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, Game1.g.Camera.Transform);
                        // The plain poof's dark copy is drawn at 0.5 opacity, lighter than the
                        // 0.85 used for the sprint poof.
                        s.Draw(Game1.g.Player.PlayerSheet, new Vector2(rec.X, rec.Bottom - 83), new Rectangle(3007 + 176 * frame, 1504, 176, 83), Color.Black * 0.5f);
                        s.End();
                        s.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, Game1.g.Camera.Transform);
                    }
                }
                else
                {
                    s.Draw(Game1.g.Player.PlayerSheet, new Vector2(rec.Right - 176, rec.Bottom - 83), new Rectangle(3007 + 176 * frame, 1504, 176, 83), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                    if (Game1.g.CurrentChapter.CurrentMap.silhouetteDaryl)
                    {
                        s.End();
                        s.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, Game1.g.Camera.Transform);
                        s.Draw(Game1.g.Player.PlayerSheet, new Vector2(rec.Right - 176, rec.Bottom - 83), new Rectangle(3007 + 176 * frame, 1504, 176, 83), Color.Black * 0.5f, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                        s.End();
                        s.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, Game1.g.Camera.Transform);
                    }
                }
            }
        }
    }
}
