/*
 * Defines a reward key story item with a name, description, texture-sized bounds and an icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class AntivirusRewardKey : StoryItem
    {
        public AntivirusRewardKey(int x, int y) : base(x, y)
        {
            name = "Antivirus Reward Key";
            description = "A key to access Antivirus Ultimate's loot.";
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            // The icon is found by the name string, so renaming needs a matching icon entry.
            icon = Game1.storyItemIcons[name];
        }
    }
}
