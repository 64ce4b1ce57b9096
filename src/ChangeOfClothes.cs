/*
 * A story item with an empty bounds and no world texture assigned, holding only its name, pickup
 * text, description and the icon found under its name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class ChangeOfClothes : StoryItem
    {
        public ChangeOfClothes(int x, int y) : base(x, y)
        {
            name = "Change of Clothes";
            pickUpName = "a Change of Clothes";
            description = "Perfect for anyone that has to disappear quick.";
            rec = new Rectangle(0, 0, 0, 0);
            icon = Game1.storyItemIcons[name];
        }

    }
}
