/*
 * Defines a story item with a fixed name, pick-up text and description. It uses the shared
 * empty-box texture for its size and looks up its icon by its name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DartGun : StoryItem
    {
        public DartGun(int x, int y) : base(x, y)
        {
            name = "Dart Gun";
            pickUpName = "a Dart Gun";
            description = "Used by the indigenous peoples of ancient Water Falls to silently stalk and kill the (now extinct) New Hampshire Canyon Frog.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }
    }
}
