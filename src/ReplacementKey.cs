/*
 * Defines a key story item that uses the shared empty box as its texture, with its own pickup
 * name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class ReplacementKey : StoryItem
    {
        public ReplacementKey(int x, int y) : base(x, y)
        {
            name = "Replacement Key";
            pickUpName = "the Replacement Key";
            description = "Keeps secret replacements behind a closed door.";
            texture = Game1.emptyBox;
            // rec takes the empty box's dimensions, so it must come after the texture assignment.
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }
    }
}
