/*
 * A dandelion to pick; the demon kind grows in Hell and is what Timrog'nadauth's locker wants.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class Dandelion : StoryItem
    {
        public Dandelion(int x, int y, bool demon) : base(x, y)
        {
            name = demon ? "Demon Dandelion" : "Dandelion";
            pickUpName = demon ? "a Demon Dandelion" : "a Dandelion";
            description = demon ? "A dandelion from Hell. It smells of sulfur." : "A plain yellow dandelion.";
            texture = Game1.storyItems[name];
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }
    }
}
