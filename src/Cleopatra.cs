/*
 * An NPC with two looks, chosen by the public chained field that other code sets.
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
    class Cleopatra : NPC
    {
        public bool chained;

        #region Initialization
        public Cleopatra(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }
        #endregion

        #region Misc
        /// <summary>
        /// Each call sets the dialogue face along with the cell: chained gives the cell at x 516
        /// and the Chained face, otherwise the first cell and Normal. The frame argument is
        /// ignored, so the sprite never animates.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            if (chained)
            {
                currentDialogueFace = "Chained";
                return new Rectangle(516, 0, 516, 388);
            }
            else
            {
                currentDialogueFace = "Normal";
                return new Rectangle(0, 0, 516, 388);
            }
        }
        #endregion
    }
}
