/*
 * A room key story item that uses the shared empty-box texture for its look and its bounds, with
 * its inventory icon looked up by its name, so that key must be present.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class ManagersKey : StoryItem
    {
        public ManagersKey(int x, int y) : base(x, y)
        {
            name = "Manager's Key";
            pickUpName = "the Manager's Key";
            description = "A key granting access to the Manager's Room in the Theater An Der Wien.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }

    }
}
