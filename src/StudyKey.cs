/*
 * Defines a key story item that uses the shared empty box as its texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    internal class StudyKey : StoryItem
    {
        public StudyKey(int x, int y) : base(x, y)
        {
            name = "Study Key";
            description = "Honor Students and servant monsters only.";
            texture = Game1.emptyBox;
            // rec is sized from emptyBox, so the texture must be assigned before this line.
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons[name];
        }
    }
}
