/*
 * Defines a story item built without a position; it carries only text, empty bounds and an icon.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    internal class ElevatorBattery : StoryItem
    {
        public ElevatorBattery() : base(false)
        {
            name = "Elevator Battery";
            pickUpName = "an Elevator Battery";
            description = "A cheap, old battery used to power rudimentary elevators.";
            // The bounds are an empty rectangle at the origin.
            rec = new Rectangle(0, 0, 0, 0);
            icon = Game1.storyItemIcons["Elevator Battery"];
        }
    }
}
