/*
 * Defines a student NPC with the "student_male" type string. Its two constructors, one taking a
 * quest and one without, pass everything to NPC.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class Mark : NPC
    {
        public Mark(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, q, r,
            play, f, g, mName, name, stat, "student_male")
        {
            

        }

        public Mark(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, r, 
            play, f, g, mName, name, stat, "student_male")
        {
          


        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            // The same fixed 518 by 388 region is returned for every frame, so the sprite is a
            // single still image.
            return new Rectangle(0, 0, 518, 388);
        }


    }
}
