/*
 * Don Pecker, the Time Knight under the armour. Once the Time Knight is defeated his sheet's second
 * frame shows him out of his ruined armour, overheated, with the "Hot" face.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DonPecker : NPC
    {
        public DonPecker(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            if (game.ChapterFour.ChapterBooleans["defeatedTimeKnight"])
            {
                currentDialogueFace = "Hot";
                return new Rectangle(516, 0, 516, 388);
            }
            return new Rectangle(0, 0, 516, 388);
        }
    }
}
