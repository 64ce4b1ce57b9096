/*
 * A story item with an empty bounds and no world texture of its own, holding just its name, pickup
 * text, description and the icon stored under its name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class JarredPancreas : StoryItem
    {
        public JarredPancreas(int x, int y) : base(x, y)
        {
            name = "Jarred Pancreas";
            pickUpName = "Jarred Pancreas";
            description = "The most important organ needed for resurrecting ancient rulers.";
            rec = new Rectangle(0, 0, 0, 0);
            icon = Game1.storyItemIcons[name];
        }

    }
}
