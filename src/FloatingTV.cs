/*
 * Shows a floating television that can be hit like a barrel and appears only while the altered
 * history room is active. Its on-screen channel is chosen at random when it is built. Update
 * relies on the base behaviour first, then sets isHidden from the room check every frame.
 * GetSourceRec picks a row for the foreground variant, for the history update flag or for the
 * channel, then a column from the animation frame and facing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WwiseSharp;

namespace CynoNix
{
    public class FloatingTV : Barrel
    {
        public enum TVType { goblin, mighty, wantsYou, future }

        public FloatingTV.TVType tvType;

        public FloatingTV(Game1 g, int x, int y, Texture2D s, bool pass, int hlth, int[] hlthDrop, float mon, bool fore = false) : base(g, x, y, s, pass, 5, hlthDrop, mon, fore, Barrel.BarrelType.floatingTV, false) 
        {
            rec = new Rectangle(x, y, 298, 212);
            // The whole 298 by 212 frame counts as the hit area.
            vitalRec = rec;
            // Next(4) returns 0 to 3, which covers all four TVType values.
            tvType = (TVType)Game1.randomNumberGen.Next(4);
        }

        public override void Update()
        {
            base.Update();

            // This check runs after base.Update, so hiding overrides whatever the base did that
            // frame. Returning early skips the reveal below.
            if (!game.ChapterFour.AlteredHistoryRoom())
            {
                isHidden = true;

                return;
            }

            if(isHidden == true)
            {
                isHidden = false;
            }
        }

        public override Rectangle GetSourceRec()
        {
            int rightOffset = 0;
            if (!facingRight)
            {
                // 596 is two frame widths, so left-facing frames sit two columns to the right. For
                // example, frame 1 facing left starts at x 298 + 596 = 894.
                rightOffset = 596;
            }

            // The foreground variant always uses one fixed frame, with no animation or flip.
            if (foreground == true)
            {
                return new Rectangle(0, 1060, 298, 212);
            }
            else
            {
                // When this chapter flag is set, it replaces every channel with the single row at
                // y 848.
                if (game.ChapterFour.ChapterBooleans["historyTVUpdate"])
                {
                    return new Rectangle(298 * frameState + rightOffset, 848, 298, 212);
                }
                else
                {
                    switch (tvType)
                    {
                        case TVType.goblin:
                            {
                                return new Rectangle(298 * frameState + rightOffset, 0, 298, 212);
                            }
                        case TVType.mighty:
                            {
                                return new Rectangle(298 * frameState + rightOffset, 212, 298, 212);
                            }
                        case TVType.wantsYou:
                            {
                                return new Rectangle(298 * frameState + rightOffset, 424, 298, 212);
                            }
                        case TVType.future:
                            {
                                return new Rectangle(298 * frameState + rightOffset, 636, 298, 212);
                            }
                    }
                }
            }

            // An empty rectangle is returned only if tvType holds a value outside the four named
            // ones.
            return new Rectangle();
        }
    }
}
