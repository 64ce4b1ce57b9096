/*
 * A key story item drawn with the shared empty-box texture, whose size sets its bounds at the
 * given spot; its icon comes from the icon table under the item's name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class GlitchedKey : StoryItem
    {
        public GlitchedKey(int x, int y) : base(x, y)
        {
            name = "Glitched Key";
            pickUpName = "a Glitched Key";
            description = "Blinks in and out of existence endlessly.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }

    }
}
