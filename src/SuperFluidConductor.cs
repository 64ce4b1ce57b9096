/*
 * Defines a story item with a fixed name, pick-up text and description. It uses the shared
 * empty-box texture for its size and looks up its icon by its name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class SuperFluidConductor : StoryItem
    {
        public SuperFluidConductor(int x, int y) : base(x, y)
        {
            name = "Super Fluid Conductor";
            pickUpName = "Super Fluid Conductor";
            description = "Lots of science packed into this.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }
    }
}
