/*
 * A key story item that borrows the shared empty-box texture, so its world bounds take that
 * texture's size at the given position; its name is also the key for its inventory icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class ElevatorKey : StoryItem
    {
        public ElevatorKey(int x, int y) : base(x, y)
        {
            name = "Elevator Key";
            pickUpName = "the Elevator Key";
            description = "Calls the elevator that leads to Frankenstein's Lab.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }

    }
}
