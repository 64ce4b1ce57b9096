/*
 * A gate key story item whose bounds take the shared empty-box texture's size at the given spot,
 * with its icon read from the icon table under its name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class GardenKey : StoryItem
    {
        public GardenKey(int x, int y):base(x, y)
        {
            name = "Garden Key";
            pickUpName = "Garden Key";
            description = "Opens the locked gate to Igor's private garden.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }

    }
}
