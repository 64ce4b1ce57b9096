/*
 * Defines the Castle Key story item with its name, description and inventory icon, plus a hit
 * rectangle sized from the empty-box texture assigned just before it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CastleKey : StoryItem
    {
        public CastleKey(int x, int y)
            : base(x, y)
        {
            name = "Castle Key";
            description = "Given to all of Dr. Frankenstein's trusty servant monsters.";

            this.texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons["Castle Key"];
        }
    }
}
