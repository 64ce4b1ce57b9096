/*
 * A story item with an empty bounds and no world texture assigned, carrying only its name, pickup
 * text, description and an icon keyed by its name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class ThePackage : StoryItem
    {
        public ThePackage() : base(false)
        {
            name = "The Package";
            pickUpName = "The Package";
            description = "A small, white box. There's something very important inside.";
            rec = new Rectangle(0, 0, 0, 0);
            icon = Game1.storyItemIcons[name];
        }

    }
}
