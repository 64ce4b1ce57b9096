/*
 * The can of Book Spray Alan's errand asks for, lying in the Janitor's Closet: the Boxing Ring,
 * his closet set up for the match, shows it in his bubble. It uses the shared empty box as its
 * texture, like the other story items without art of their own.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    internal class BookSpray : StoryItem
    {
        public BookSpray(int x, int y) : base(x, y)
        {
            name = "Book Spray";
            pickUpName = "a can of Book Spray";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }
    }
}
