/*
 * Defines a story item that uses the shared empty box as its texture, with a lower-case pickup
 * name.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    internal class ExtremeHeatProtector : StoryItem
    {
        public ExtremeHeatProtector(int x, int y) : base(x, y)
        {
            name = "Extreme Heat Protector";
            pickUpName = "a heat protector";
            description = "Protects the owner from intense heat, up to 100 degrees fahrenheit.";
            texture = Game1.emptyBox;
            // rec is sized from emptyBox, so this must follow the texture assignment.
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }
    }
}
