/*
 * An animated story character drawn at a fixed spot (1745, 199) from a sheet of 433 by 413 cells.
 * The owner sets state, calls ResetState when switching animations, calls Update each frame to
 * advance the frame counter, and calls Draw with the sheet to draw the cell that GetSourceRec
 * picks for the current state and frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class LibraryJP
    {
        public State state;
        public enum State
        {
            typing, standing, floating, laser, dying
        }
        Vector2 pos;

        int frame;
        int frameDelay = 5;

        public LibraryJP()
        {
            pos = new Vector2(1745, 199);
        }
        /// <summary>
        /// Does not change state; it only restarts the counters so a new animation begins at its
        /// first cell.
        /// </summary>
        public void ResetState()
        {
            frame = 0;
            frameDelay = 5;
        }

        public Rectangle GetSourceRec()
        {
            switch (state)
            {
                case State.typing:
                    // Typing cells start one column in, since column 0 of row 0 is the standing
                    // pose.
                    return new Rectangle(433 * frame + 433, 0, 433, 413);
                case State.floating:
                    // Floating spans two rows: frames 0 to 8 on row 413 and frame 9 onward on row
                    // 826, so frame 10 is at X 433.
                    if (frame < 9)
                    {
                        return new Rectangle(433 * frame, 413, 433, 413);
                    }
                    else
                    {
                        return new Rectangle(433 * (frame - 9), 826, 433, 413);
                    }
                case State.standing:
                    return new Rectangle(0, 0, 433, 413);
                // Laser shows a single still cell, the first of row 1239, which is also dying's
                // first cell.
                case State.laser:
                    return new Rectangle(0, 1239, 433, 413);
                case State.dying:
                    return new Rectangle(433 * frame, 1239, 433, 413);

                default:
                    return new Rectangle();
            }
        }
        public void Update()
        {
            switch (state)
            {
                case State.typing:
                    // The per-frame delay is rerolled between 8 and 14 on every update, giving
                    // uneven typing.
                    HelperMethods.UpdateAnimation(ref frameDelay, Game1.randomNumberGen.Next(8, 15), ref frame, 1);
                    break;
                case State.floating:
                    // Whenever the helper returns true, frame jumps back to 4 rather than 0.
                    if(HelperMethods.UpdateAnimation(ref frameDelay, 5, ref frame, 10))
                    {
                        frame = 4;
                    }
                    break;
                case State.dying:
                    // Dying stops advancing once frame reaches 4 and holds that cell.
                    if(frame < 4)
                    {
                        HelperMethods.UpdateAnimation(ref frameDelay, 5, ref frame, 5);
                    }
                    break;
            }
        }

        public void Draw(SpriteBatch s, Texture2D jpTex)
        {
            s.Draw(jpTex, pos, GetSourceRec(), Color.White);
        }
    }
}
