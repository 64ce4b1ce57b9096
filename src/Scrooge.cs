/*
 * Ebenezer Scrooge, the ghost hunter who comes through the portal in chapter five. His sheet holds
 * one still frame.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class Scrooge : NPC
    {
        public Scrooge(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            return new Rectangle(0, 0, 516, 388);
        }
    }
}
