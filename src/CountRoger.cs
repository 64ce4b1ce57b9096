/*
 * Count Roger, the vampire count who cannot swim. While he is in the water his cutscene keeps him
 * bobbing with CutsceneFloat, which moves him up and down with the waves.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CountRoger : NPC
    {
        float floatOffset;
        int floatTimer;
        bool floatingUp = true;

        public CountRoger(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public CountRoger(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        /// <summary>
        /// Bobs by a third of a pixel, turning every 45 calls; rec follows position plus the bob.
        /// </summary>
        public void CutsceneFloat()
        {
            floatOffset += floatingUp ? -1 / 3f : 1 / 3f;
            floatTimer++;
            if (floatTimer == 45)
            {
                floatingUp = !floatingUp;
                floatTimer = 0;
            }
            rec.X = (int)position.X;
            rec.Y = (int)(position.Y + floatOffset);
        }
    }
}
