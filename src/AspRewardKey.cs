/*
 * Defines a reward key story item with a name, description, texture-sized bounds and an icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class AspRewardKey : StoryItem
    {
        public AspRewardKey(int x, int y) : base(x, y)
        {
            name = "Asp Reward Key";
            description = "A key to access the Pyramid Asp's loot.";
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            // The icon is looked up by name, so the two must stay in step.
            icon = Game1.storyItemIcons[name];
        }
    }
}
