/*
 * Defines a story item with a fixed name and description. It draws with the shared empty-box
 * texture, sizes its rectangle to that texture, and looks up its icon by name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class ScribesKey : StoryItem
    {
        public ScribesKey(int x, int y) : base(x, y)
        {
            name = "Scribe's Key";
            description = "A key meant for T.K's scribe, granting access to a secret room in the Pyramid of Bavarius' Altar.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }
    }
}
