/*
 * Defines a reward key story item that carries only a display name, description, size and icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class TimeKnightRewardKey : StoryItem
    {
        public TimeKnightRewardKey(int x, int y) : base(x, y)
        {
            name = "Time Knight Reward Key";
            description = "A key to access Time Knight's loot.";
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            // The name doubles as the icon lookup key, so both must change together.
            icon = Game1.storyItemIcons[name];
        }
    }
}
