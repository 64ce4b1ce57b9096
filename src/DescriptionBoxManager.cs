/*
 * Draws the hover boxes that describe an item (equipment with its stats, passive and set, a
 * collectible, a story item or a piece of loot) and the comparison of a piece of equipment with
 * what is worn. It draws into Game1's sprite batch, which the caller has already begun.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Each public Draw method except DrawEquipComparison fills the shared lines buffer with text
    /// and colour pairs, then hands it to DrawLines. DrawLines sizes the box from the number of
    /// lines, draws the box and then empties the buffer.
    /// </summary>
    public class DescriptionBoxManager
    {
        /// <summary>
        /// The text inside the box is wrapped to BoxWidth minus padding on both sides, which is 300
        /// - 2 * 12 = 276 pixels.
        /// </summary>
        const int BoxWidth = 300, Padding = 12;

        /// <summary>
        /// Supplies the sprite batch to draw into and the Player whose owned counts are shown.
        /// </summary>
        Game1 game;
        /// <summary>
        /// The lines are drawn from top to bottom in the order they were added. The box height is
        /// taken from this list's Count, so each wrapped row must be its own entry.
        /// </summary>
        List<KeyValuePair<string, Color>> lines = new List<KeyValuePair<string, Color>>();

        public DescriptionBoxManager(Game1 g)
        {
            game = g;
        }

        /// <summary>
        /// Returns null for an Equipment that is not one of the four slot types.
        /// DrawEquipDescriptions then leaves out the kind line, the stats and the owned count.
        /// </summary>
        static string Kind(Equipment e)
        {
            if (e is Weapon) return "Weapon";
            if (e is Hat) return "Hat";
            if (e is Outfit) return "Outfit";
            if (e is Accessory) return "Accessory";
            return null;
        }

        /// <summary>
        /// Chooses the Player counter that matches the item's slot type and looks the item up by
        /// Name. Any other type gives 0.
        /// </summary>
        int NumberOwned(Equipment e)
        {
            Player p = game.Player;
            if (e is Weapon) return p.GetNumberWeaponsOwned(e.Name);
            if (e is Hat) return p.GetNumberHatsOwned(e.Name);
            if (e is Outfit) return p.GetNumberOutfitsOwned(e.Name);
            if (e is Accessory) return p.GetNumberAccessoriesOwned(e.Name);
            return 0;
        }

        /// <summary>
        /// Adds a line only for a stat that is not zero, so an item with no stats adds no lines.
        /// Speed writes "+" only for a positive value; a negative value carries its own minus sign,
        /// so the Dumbell's -0.5 shows as "Speed -0.5".
        /// </summary>
        void AddStatLines(Equipment e)
        {
            if (e.Strength != 0) lines.Add(new KeyValuePair<string, Color>("Strength +" + e.Strength, Color.White));
            if (e.Defense != 0) lines.Add(new KeyValuePair<string, Color>("Defense +" + e.Defense, Color.White));
            if (e.Health != 0) lines.Add(new KeyValuePair<string, Color>("Health +" + e.Health, Color.White));
            if (e.MoveSpeed != 0) lines.Add(new KeyValuePair<string, Color>("Speed " + (e.MoveSpeed > 0 ? "+" : "") + e.MoveSpeed, Color.White));
            if (e.JumpHeight != 0) lines.Add(new KeyValuePair<string, Color>("Jump +" + e.JumpHeight, Color.White));
            if (e.PassiveName != null) lines.Add(new KeyValuePair<string, Color>("Passive: " + e.PassiveName, Color.LightBlue));
            // The piece count comes from Equipment.SetPieces for the set's name, for example
            // "Earthy Set (N pieces)".
            if (e.SetName != null) lines.Add(new KeyValuePair<string, Color>(e.SetName + " Set (" + Equipment.SetPieces(e.SetName) + " pieces)", Color.Gold));
        }

        /// <summary>
        /// Wraps text into rows that fit the box and adds each row as a separate line.
        /// </summary>
        void AddWrapped(string text, Color color)
        {
            // A null or empty description adds nothing, so no blank row takes up height.
            if (string.IsNullOrEmpty(text))
                return;
            // WrapText returns one string with newline breaks. Splitting it on '\n' makes each row
            // its own entry, which keeps the height sum right.
            foreach (string line in Game1.WrapText(Game1.CalibriBold_Small, text, BoxWidth - Padding * 2, 1).Split('\n'))
                lines.Add(new KeyValuePair<string, Color>(line, color));
        }

        /// <summary>
        /// Draws the collected lines in a box: at the anchor's top-left when atAnchor, otherwise
        /// beside the anchor rectangle, kept on screen.
        /// </summary>
        void DrawLines(string title, Rectangle anchor, bool atAnchor)
        {
            SpriteBatch s = game.spriteBatch;
            // The height of one row comes from measuring "A" in the small font, and every line is
            // given that same height.
            int lineHeight = (int)Game1.CalibriBold_Small.MeasureString("A").Y;
            // The fixed 30 pixels leave room for the title. For example, 4 lines at a line height
            // of 20 give 24 + 30 + 80 = 134.
            int height = Padding * 2 + 30 + lines.Count * lineHeight;
            Rectangle box = new Rectangle(anchor.X, anchor.Y, BoxWidth, height);
            if (!atAnchor)
            {
                // Places the box 10 pixels to the right of the anchor. If its right edge would
                // pass x 1270, it moves to 10 pixels to the left of the anchor instead (anchor.X -
                // 310).
                box.X = anchor.Right + 10;
                if (box.Right > 1270)
                    box.X = anchor.X - BoxWidth - 10;
                // Keeps the top edge at least 10 pixels from the top and bottom of the virtual
                // screen.
                box.Y = MathHelper.Clamp(anchor.Y, 10, (int)Game1.virtualResolution.Y - height - 10);
            }

            // The white rectangle is 2 pixels larger on each side and is drawn first. The black
            // fill then covers its middle, which leaves a 2 pixel frame.
            s.Draw(Game1.whiteFilter, new Rectangle(box.X - 2, box.Y - 2, box.Width + 4, box.Height + 4), Color.White * 0.8f);
            s.Draw(Game1.whiteFilter, box, Color.Black * 0.9f);
            Game1.OutlineFont(Game1.CalibriBold_Medium, s, title, 1, box.X + Padding, box.Y + Padding, Color.Black, Color.White, 0.7f);
            // The first line starts 30 pixels below the title's top, the same 30 counted in the
            // height.
            int y = box.Y + Padding + 30;
            foreach (KeyValuePair<string, Color> line in lines)
            {
                s.DrawString(Game1.CalibriBold_Small, line.Key, new Vector2(box.X + Padding, y), line.Value);
                y += lineHeight;
            }
            // Emptying the buffer here means the next description starts with no lines left over.
            lines.Clear();
        }

        /// <summary>
        /// The lines are added in a fixed order: kind, stats, description, owned count. The item's
        /// Name becomes the title.
        /// </summary>
        public void DrawEquipDescriptions(Equipment e, Rectangle anchor, bool showOwned, bool atAnchor, bool showStats, bool showDescription)
        {
            // A null item draws nothing.
            if (e == null)
                return;
            // Clears the buffer in case an earlier caller filled it without drawing.
            lines.Clear();
            string kind = Kind(e);
            if (kind != null)
                lines.Add(new KeyValuePair<string, Color>(kind, Color.Gray));
            if (showStats && kind != null)
                AddStatLines(e);
            if (showDescription)
                AddWrapped(e.Description, Color.LightGray);
            if (showOwned && kind != null)
                lines.Add(new KeyValuePair<string, Color>("Owned: " + NumberOwned(e), Color.White));
            DrawLines(e.Name, anchor, atAnchor);
        }

        /// <summary>
        /// Shows the hovered item's stats against the one or two worn items it would replace;
        /// a rise is green and a fall red.
        /// </summary>
        public void DrawEquipComparison(Equipment hovered, Equipment eq1, Equipment eq2)
        {
            if (hovered == null)
                return;
            SpriteBatch s = game.spriteBatch;
            // This panel has a fixed place and size on screen, 1000 by 160 at (140, 500), and does
            // not use an anchor.
            Rectangle box = new Rectangle(140, 500, 1000, 160);
            s.Draw(Game1.whiteFilter, box, Color.Black * 0.85f);

            // Each worn slot gets its own column, 330 pixels to the right of the one before. This
            // puts the hovered item at x 160, the first worn item at 490 and the second at 820.
            Equipment[] worn = { eq1, eq2 };
            int x = box.X + 20;
            // Passing null as the comparison item draws the hovered item's stats in white with no
            // differences.
            DrawCompareColumn(s, hovered, null, x, box.Y + 10);
            foreach (Equipment e in worn)
            {
                x += 330;
                // An empty slot shows only a grey note and no stat rows.
                if (e == null)
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, "Nothing equipped", 1, x, box.Y + 10, Color.Black, Color.Gray);
                else
                    DrawCompareColumn(s, e, hovered, x, box.Y + 10);
            }
        }

        /// <summary>
        /// Each difference is the compared item's value minus this column's value. With a worn
        /// Strength of 3 and a hovered Strength of 5, the row reads "Strength 3 (+2)" in green.
        /// </summary>
        void DrawCompareColumn(SpriteBatch s, Equipment e, Equipment against, int x, int y)
        {
            Game1.OutlineFont(Game1.CalibriBold_Small, s, (against == null ? "" : "Worn: ") + e.Name, 1, x, y, Color.Black, Color.White);
            string[] names = { "Strength", "Defense", "Health" };
            int[] values = { e.Strength, e.Defense, e.Health };
            // With nothing to compare against, others is the same array as values, so every
            // difference is 0.
            int[] others = against == null ? values : new int[] { against.Strength, against.Defense, against.Health };
            for (int i = 0; i < 3; i++)
            {
                int diff = others[i] - values[i];
                string text = names[i] + " " + values[i] + (against != null && diff != 0 ? " (" + (diff > 0 ? "+" : "") + diff + ")" : "");
                // The rows are 24 pixels apart, starting 30 pixels below the name. The passive
                // line at 102 falls just under the third row (30 + 72).
                s.DrawString(Game1.CalibriBold_Small, text, new Vector2(x, y + 30 + i * 24), against == null || diff == 0 ? Color.White : diff > 0 ? Color.LightGreen : Color.Red);
            }
            if (e.PassiveName != null)
                s.DrawString(Game1.CalibriBold_Small, "Passive: " + e.PassiveName, new Vector2(x, y + 102), Color.LightBlue);
        }

        /// <summary>
        /// Shows the title and the wrapped description only, placed beside the anchor.
        /// </summary>
        public void DrawCollectibleDescriptions(string name, string description, Rectangle anchor)
        {
            lines.Clear();
            AddWrapped(description, Color.LightGray);
            DrawLines(name, anchor, false);
        }

        public void DrawStoryItemDescriptions(string name, Rectangle anchor, bool showOwned)
        {
            lines.Clear();
            lines.Add(new KeyValuePair<string, Color>("Story Item", Color.Gray));
            if (showOwned)
                lines.Add(new KeyValuePair<string, Color>("Owned: " + (game.Player.StoryItems.ContainsKey(name) ? game.Player.StoryItems[name] : 0), Color.White));
            DrawLines(name, anchor, false);
        }

        public void DrawLootDescriptions(string name, Rectangle anchor, bool showOwned)
        {
            lines.Clear();
            lines.Add(new KeyValuePair<string, Color>("Loot", Color.Gray));
            // Loot missing from EnemyDrops counts as 0 owned.
            if (showOwned)
                lines.Add(new KeyValuePair<string, Color>("Owned: " + (game.Player.EnemyDrops.ContainsKey(name) ? game.Player.EnemyDrops[name] : 0), Color.White));
            DrawLines(name, anchor, false);
        }
    }
}
