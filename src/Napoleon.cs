/*
 * Switches Napoleon between a depressed pose and his normal one. The depressed pose applies while
 * ChapterFour's altered history room check holds and finishedBeerQuestPlayed is still false: he
 * uses the second 516 by 388 frame, can't turn, and his entry in Game1.npcHeightFromRecTop is 190.
 * Otherwise he uses the first frame, can turn, and the entry is 116.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Steamworks;

namespace CynoNix
{
    class Napoleon : NPC
    {
        public Napoleon(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {

        }

        public Napoleon(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {

        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            if (game.ChapterFour.AlteredHistoryRoom() && !game.ChapterFour.ChapterBooleans["finishedBeerQuestPlayed"])
            {
                // The shared height table and canTurn are rewritten on every call, so each branch
                // must set its own values and not rely on the other branch.
                Game1.npcHeightFromRecTop["Napoleon"] = 190;
                canTurn = false;
                currentDialogueFace = "Depressed";
                return new Rectangle(516, 0, 516, 388);
            }
            else
            {
                Game1.npcHeightFromRecTop["Napoleon"] = 116;
                canTurn = true;
                currentDialogueFace = "Normal";
                return new Rectangle(0, 0, 516, 388);
            }
        }
    }
}
