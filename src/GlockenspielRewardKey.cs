/*
 * Defines a reward key story item with a name, description, texture-sized bounds and an icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class GlockenspielRewardKey : StoryItem
    {
        public GlockenspielRewardKey(int x, int y) : base(x, y)
        {
            name = "Glockenspiel Reward Key";
            description = "A key to access Lord Glockenspiel's loot.";
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            // The name must match an icon key, since the icon is looked up by it.
            icon = Game1.storyItemIcons[name];
        }
    }
}
