/*
 * Shows a custodian NPC, built with or without a quest, that always faces left and cycles through
 * a single row of 516 by 388 frames.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class TheaterCustodian : NPC //Student Model
    {
        public TheaterCustodian(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)  : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {
            
        }
        public TheaterCustodian(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)  : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
            
        }
        public override Rectangle GetSourceRectangle(int frame)
        {
            // facingRight is forced false here and again after base.Update, so the base class
            // cannot leave it flipped.
            facingRight = false;
            // Frames sit side by side in one row; for example, moveFrame 2 starts at x 1032.
            return new Rectangle(516 * moveFrame, 0, 516, 388);
        }
        public override void Update()
        {
            base.Update();
            facingRight = false;
            HelperMethods.UpdateAnimation(ref frameDelay,5, ref moveFrame, 4);
        }
    }
}
