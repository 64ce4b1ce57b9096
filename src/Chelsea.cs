/*
 * An NPC whose constructors forward to NPC with "student_male" and whose sprite never animates.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace CynoNix
{
    public class Chelsea : NPC
    {
        public Chelsea(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public Chelsea(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        /// <summary>
        /// The frame argument is ignored and the first 518×388 cell is always returned, so moving
        /// and idle poses look the same.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            return new Rectangle(0, 0, 518, 388);
        }
    }
}
