/*
 * Picks Drew's portrait cell and dialogue face from story flags, checking the latest chapter first
 * so the most recent finished quest wins. Every cell is 518 by 398, and the cells sit side by side
 * on one sheet.
 */
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix {
    class Drew : NPC {

        public Drew(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male") {
            
        }

        /// <summary>
        /// When the chapter two and chapter four flags are both set, the first branch returns the
        /// Duck cell at x 1554, three cells along.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame) {
            if (game.ChapterFour.ChapterBooleans["drewDuckBillFinished"]) {
                currentDialogueFace = "Duck";
                return new Rectangle(1554, 0, 518, 398);
            }
            else if (game.ChapterThree.ChapterBooleans["drewSlugQUestFinished"]) {
                currentDialogueFace = "Slug";
                return new Rectangle(1036, 0, 518, 398);
            }
            else if (game.ChapterTwo.ChapterBooleans["drewAntlersQuestFinished"]) {
                currentDialogueFace = "Antlers";
                return new Rectangle(518, 0, 518, 398);
            }
            currentDialogueFace = "Normal";
            return new Rectangle(0, 0, 518, 398);
        }
    }
}
