/*
 * Defines the Old Battery story item, with its names, description, icon and a zero-size rectangle.
 */
namespace CynoNix
{
    class OldBattery : StoryItem
    {
        public OldBattery() : base(false)
        {
            name = "Old Battery";
            pickUpName = "an Old Battery";
            description = "A cheap, old battery.";
            rec = new Microsoft.Xna.Framework.Rectangle(0, 0, 0, 0);
            icon = Game1.storyItemIcons["Old Battery"];
        }
    }
}
