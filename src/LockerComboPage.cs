/*
 * The notebook's locker combo page: every student locker in the school, with the combination
 * written next to the ones whose scrap of paper the player has found.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class LockerComboPage
    {
        /// <summary>
        /// Maps owner name to combination for the lockers found so far; its Count is the first
        /// number in the header.
        /// </summary>
        public Dictionary<string, string> LockerCombos = new Dictionary<string, string>();

        public void Draw(SpriteBatch s)
        {
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "LOCKER COMBOS  " + LockerCombos.Count + " / " + GenerateLockerCombinations.allCombinations.Count, 2, 100, 110, Color.Black, Color.White);
            int i = 0;
            // Walks every owner in allCombinations, so unfound lockers still get a row, in that
            // dictionary's key order.
            foreach (string owner in GenerateLockerCombinations.allCombinations.Keys)
            {
                // Rows fill columns of eight: i / 8 picks a column 540 pixels apart and i % 8 a
                // row 56 pixels apart. Example: i = 10 gives column 1, row 2, drawn at (660, 282).
                Vector2 pos = new Vector2(120 + (i / 8) * 540, 170 + (i % 8) * 56);
                bool known = LockerCombos.ContainsKey(owner);
                // A found locker draws its icon in full color with the combination in dark blue;
                // an unfound one gets a 40% gray icon and placeholder digits.
                s.Draw(Game1.storyItemIcons["Piece of Paper"], new Rectangle((int)pos.X, (int)pos.Y, 44, 44), known ? Color.White : Color.Gray * 0.4f);
                s.DrawString(Game1.CalibriBold_Medium, owner + "'s Locker", new Vector2(pos.X + 60, pos.Y + 4), Color.Black, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
                s.DrawString(Game1.CalibriBold_Medium, known ? LockerCombos[owner] : "??-??-??", new Vector2(pos.X + 340, pos.Y + 4), known ? Color.DarkBlue : Color.Gray, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
                i++;
            }
        }
    }
}
