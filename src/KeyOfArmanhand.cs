/*
 * A key story item whose look and bounds size come from the shared empty-box texture, with its
 * icon read from the icon table by its name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class KeyOfArmanhand : StoryItem
    {
        public KeyOfArmanhand(int x, int y) : base(x, y)
        {
            name = "Key of Armanhand";
            description = "Usable on hand-shaped doors.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }

    }
}
