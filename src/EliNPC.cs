/*
 * Picks Eli's frame from a strip of 516 by 388 frames. Facing right uses the second frame, excited
 * alternates between the third and fourth, and anything else uses the first. UpdateExcite drives
 * the excited alternation and has to be called every frame for it to move.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Steamworks;

namespace CynoNix
{
    class EliNPC : NPC
    {
        public bool excited;
        /// <summary>
        /// This is the frame +1 of the excited sprite that'll be animated between the -1 one when excited
        /// </summary>
        int excitedFrame;
        int faceFrame;
        public EliNPC(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {

        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            faceFrame++;
            if (faceFrame > 16)
            {
                faceFrame = 0;
            }

            // Facing right is checked before excited, so an excited Eli facing right shows the
            // plain right-facing frame. Example: excitedFrame 1 gives x = 1032 + 516 = 1548, the
            // fourth frame.
            if (facingRight)
            {
                return new Rectangle(516, 0, 516, 388);
            }
            else if (excited)
            {
                return new Rectangle(516*2 + (excitedFrame*516), 0, 516, 388);
            }
            else
            {
                return new Rectangle(0, 0, 516, 388);
            }
        }


        public void UpdateExcite()
        {
            // Every sixth call, frameDelay is reset to 6 and excitedFrame flips between 0 and 1.
            frameDelay--;
            if (frameDelay <= 0)
            {
                frameDelay = 6;
                excitedFrame++;
                if (excitedFrame > 1)
                {
                    excitedFrame = 0;
                }
            }
        }
    }
}
