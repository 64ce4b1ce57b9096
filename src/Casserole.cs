/*
 * Defines a story item that uses the shared empty box as its texture, with its own pickup name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class Casserole : StoryItem
    {
        public Casserole(int x, int y) : base(x, y)
        {
            name = "Casserole";
            pickUpName = "a casserole";
            description = "When cooking goes wrong.";
            texture = Game1.emptyBox;
            // rec is sized from emptyBox, so the texture must be set first.
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }
    }
}
