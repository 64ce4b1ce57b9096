/*
 * A story item whose icon and world texture are both looked up by its name, which differs from its
 * pickup text; its bounds take the world texture's own size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class BeethovensEarHorn : StoryItem
    {
        public BeethovensEarHorn(int x, int y) : base(x, y)
        {
            name = "Ear Trumpet";
            pickUpName = "Beethoven's Ear Horn";
            description = "Beethoven pretends to hear when he has this.";
            icon = Game1.storyItemIcons[name];
            texture = Game1.storyItems[name];
            rec = new Rectangle(x, y, texture.Width, texture.Height);
        }

    }
}
