/*
 * A drink story item with a fixed 78x64 bounds at the given position; its icon and its world
 * texture are both fetched by its name, so each table needs that key.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class InfernoBeer : StoryItem
    {
        public InfernoBeer(int x, int y) : base(x, y)
        {
            name = "Inferno Beer";
            pickUpName = "Inferno Beer";
            description = "Some beer from Dante's Inferno.";
            icon = Game1.storyItemIcons[name];
            texture = Game1.storyItems[name];
            rec = new Rectangle(x, y, 78, 64);
        }

    }
}
