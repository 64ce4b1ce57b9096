/*
 * A key story item placed at the given point, with bounds as large as the shared empty-box
 * texture; its name must exist in the icon table, or the dictionary lookup throws during
 * construction.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class CityKey : StoryItem
    {
        public CityKey(int x, int y):base(x, y)
        {
            name = "City Key";
            pickUpName = "the City Key";
            description = "Stolen from a giant instrument.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }

    }
}
