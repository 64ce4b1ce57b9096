/*
 * Defines a key story item that sets its own texture, so its bounds match that sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class GlockenspielKey : StoryItem
    {
        public GlockenspielKey(int x, int y)
            : base(x, y)
        {
            this.name = "Glockenspiel Key";
            this.description = "Proof of Lord Glockenspiel's demise. It contains the essence of aggressive, clinky music.";
            icon = Game1.storyItemIcons[this.name];
            // The texture must be assigned before rec, which takes its width and height from it.
            texture = Game1.storyItems[this.name];
            rec = new Rectangle(x, y, texture.Width, texture.Height);
        }
    }
}
