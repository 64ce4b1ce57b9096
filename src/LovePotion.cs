/*
 * Defines a story item built without a position; it carries only text, empty bounds and an icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class LovePotion : StoryItem
    {
        public LovePotion() : base(false)
        {
            name = "Love Potion";
            // pickUpName includes an article, unlike name, so the two strings differ.
            pickUpName = "a Love Potion";
            description = "An intoxicating concoction that causes feelings of extreme infatuation in whoever drinks it.";
            rec = new Rectangle(0, 0, 0, 0);
            icon = Game1.storyItemIcons["Love Potion"];
        }
    }
}
