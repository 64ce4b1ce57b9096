/*
 * A cage key story item that uses the shared empty-box texture for its look and its bounds size,
 * with its inventory icon looked up by the same name string.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class WeaselCageKey : StoryItem
    {
        public WeaselCageKey(int x, int y) : base(x, y)
        {
            name= "Weasel Cage Key";
            pickUpName = "the Weasel Cage Key";
            description = "Unlocks the cage housing a friendly pet weasel.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }

    }
}
