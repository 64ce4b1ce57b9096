/*
 * A story item with 70x70 bounds at the given spot that also uses its inventory icon as its world
 * texture, so only the icon table needs an entry for its name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class FamedXylophoneMallets : StoryItem
    {
        public FamedXylophoneMallets(int x, int y) : base(x, y)
        {
            name = "Famed Xylophone Mallets";
            pickUpName = "Xylophone Mallets";
            description = "The prized mallets of a retired professional xylophone player.";
            rec = new Rectangle(x, y, 70, 70);
            icon = Game1.storyItemIcons[name];
            texture = Game1.storyItemIcons[name];
        }

    }
}
