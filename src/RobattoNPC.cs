/*
 * Gives a student NPC a different look once a chapter-three story flag is set. While that flag
 * holds, every frame returns one fixed sprite cell and switches the dialogue portrait key;
 * otherwise the base animation is used.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    class RobattoNPC : NPC
    {
        public RobattoNPC(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            // The chapter is checked first, so the flag lookup runs only in chapter three.
            if (game.chapterState == Game1.ChapterState.chapterThree && game.ChapterThree.ChapterBooleans["playedNewTitsScene"])
            {
                currentDialogueFace = "Headless";
                return new Rectangle(516, 0, 516, 388);
            }
            else
            {
                return base.GetSourceRectangle(frame);
            }
        }
    }
}
