/*
 * Defines a ring story item that loads its own texture by name, so its bounds match that sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class TheRunnerUpRing : StoryItem
    {
        public TheRunnerUpRing(int x, int y) : base(x, y)
        {
            name = "The Runner-Up Ring";
            pickUpName = "The Runner-Up Ring";
            description = "Voted this year's second best ring for aspiring lunatics.";
            icon = Game1.storyItemIcons[name];
            // Both the icon and the texture are looked up by the same name, and rec reads the size
            // of that texture.
            texture = Game1.storyItems[name];
            rec = new Rectangle(x, y, texture.Width, texture.Height);
        }
    }
}
