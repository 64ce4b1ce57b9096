/*
 * A story item placed at a 78x64 spot whose name keys both its icon and its world texture, so both
 * lookup tables must already hold that entry.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class Beer : StoryItem
    {
        public Beer(int x, int y):base(x, y)
        {
            name = "Beer";
            pickUpName = "some beer";
            description = "Some beer from Chelsea's Party.";
            icon = Game1.storyItemIcons[name];
            texture = Game1.storyItems[name];
            rec = new Rectangle(x, y, 78, 64);
        }
        
    }
}
