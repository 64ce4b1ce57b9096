/*
 * Defines the Time Travel Orb story item, giving its display text, icon and a pickup rectangle
 * sized from a shared placeholder texture.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    class TimeTravelOrb : StoryItem
    {
        public TimeTravelOrb(int x, int y) : base(x, y)
        {
            name = "Time Travel Orb";
            pickUpName = "the Time Travel Orb";
            description = "The secrets of the fourth dimension were packed away into this little orb all along.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            // The icon is looked up by the item's name, so storyItemIcons must hold an entry under
            // that exact key.
            icon = Game1.storyItemIcons[name];
        }
    }
}
