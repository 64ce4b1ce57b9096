/*
 * Defines a story item with a pickup name and a zero-sized rec.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    internal class DeadRabbit : StoryItem
    {
        public DeadRabbit(int x, int y) : base(x, y)
        {
            name = "Dead Rabbit";
            pickUpName = "Dead Rabbit";
            description = "A smashed rabbit in a trash bag.";
            // The bounds ignore x and y and are an empty rectangle at the origin.
            rec = new Rectangle(0, 0, 0, 0);
            icon = Game1.storyItemIcons["Dead Rabbit"];
        }
    }
}
