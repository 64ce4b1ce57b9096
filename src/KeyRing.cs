/*
 * A story item for the janitor's keys, built in one of two ways. Placed in the world at a point,
 * it loads its texture and sizes its rectangle to that texture. Kept in a chest, it gets only a
 * zero rectangle and its menu icon.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    class KeyRing : StoryItem
    {
        public KeyRing(int x, int y) : base(x,y)
        {
            name = "Key Ring";
            pickUpName = "Key Ring";
            description = "The janitor's key ring. It should open up all of the doors in the school.";
            icon = Game1.storyItemIcons[name];

            texture = Game1.storyItems[name];

            rec = new Rectangle(x, y, texture.Width, texture.Height);
        }

        public KeyRing(bool inChest) : base(inChest)
        {
            name = "Key Ring";
            pickUpName = "Key Ring";
            description = "The janitor's key ring. It should open up all of the doors in the school.";
            rec = new Rectangle(0, 0, 0, 0);
            icon = Game1.storyItemIcons[name];
        }
    }
}
