/*
 * Defines a collectible story item with a name, description, texture-sized bounds and an icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class SteelFangs : StoryItem
    {
        public SteelFangs(int x, int y) : base(x, y)
        {
            name = "Steel Fangs";
            description = "The rusted fangs of a Pyramid Asp.";
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            // The name string is the icon lookup key, so both change together.
            icon = Game1.storyItemIcons[name];
        }
    }
}
