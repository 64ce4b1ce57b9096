/*
 * Dr. Dominique Jean Larrey, Napoleon's surgeon. He is turned into a goblin until his side quest
 * cures him (the cure scene clears goblinified and sets dominiqueCured); the goblin and the cured
 * doctor are the two frames of his sheet.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DrDominique : NPC
    {
        public bool goblinified = true;

        public DrDominique(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public DrDominique(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            if (goblinified && !game.ChapterFour.ChapterBooleans["dominiqueCured"])
                return new Rectangle(0, 0, 516, 388);
            return new Rectangle(516, 0, 516, 388);
        }
    }
}
