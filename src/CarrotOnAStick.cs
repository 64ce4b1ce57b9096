/*
 * Defines a story item that sets text and an icon but leaves rec as the base constructor set it.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class CarrotOnAStick : StoryItem
    {
        public CarrotOnAStick(int x, int y) : base(x, y)
        {
            name = "Carrot on a Stick";
            pickUpName = "Carrot on a Stick";
            description = "Keep chasing the disappointingly shallow approval of others.";
            icon = Game1.storyItemIcons[name];
        }
    }
}
