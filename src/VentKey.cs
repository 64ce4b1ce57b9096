/*
 * A vent key story item drawn with the shared empty-box texture, which also sets its bounds size
 * at the given spot; its icon is read from the icon table by its name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class VentKey : StoryItem
    {
        public VentKey(int x, int y):base(x, y)
        {
            name = "Vent Key";
            pickUpName = "Vent Key";
            description = "Grants access to the second half of the school's ventilation system. Aren't you excited?";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }

    }
}
