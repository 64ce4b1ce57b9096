/*
 * A cage key story item with 70x70 bounds at the given spot; unlike most items, its icon is
 * fetched under a key other than its own name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class ChristmasCageKey : StoryItem
    {
        public ChristmasCageKey(int x, int y) : base(x, y)
        {
            name = "Christmas Cage Key";
            pickUpName = "Christmas Cage Key";
            description = "A key that locks the door on Christmas Spirit.";
            rec = new Rectangle(x, y, 70, 70);
            icon = Game1.storyItemIcons["Silver Key"];
        }

    }
}
