/*
 * Defines a student NPC with the "student_male" type string, with constructors for use with or
 * without a quest.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class Jesse : NPC
    {

        public Jesse(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, q, r,
            play, f, g, mName, name, stat, "student_male")
        {


        }

        public Jesse(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, r,
            play, f, g, mName, name, stat, "student_male")
        {



        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            // The frame argument is ignored; the whole 518 by 388 image is always drawn.
            return new Rectangle(0, 0, 518, 388);
        }
    }
}
