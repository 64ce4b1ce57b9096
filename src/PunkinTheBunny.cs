/*
 * Defines a collectible story item with a name, description, texture-sized bounds and an icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class PunkinTheBunny : StoryItem
    {
        public PunkinTheBunny(int x, int y) : base(x, y)
        {
            name = "Punkin the Bunny";
            description = "An old lady's innocent pet bunny. It loves you.";
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            // The icon key is the name string, so both must stay in step.
            icon = Game1.storyItemIcons[name];
        }
    }
}
