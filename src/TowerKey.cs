/*
 * Defines the Tower Key story item with its name, pickup text, description and icon, and sizes the
 * hit rectangle from the empty-box texture set just before.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class TowerKey : StoryItem
    {
        public TowerKey(int x, int y)
            : base(x, y)
        {
            name = "Tower Key";
            pickUpName = "a Tower Key";
            description = "Opens hand-shaped doors.";

            this.texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            icon = Game1.storyItemIcons["Tower Key"];
        }

        public TowerKey()
            : base(false)
        {
            name = "Tower Key";
            pickUpName = "a Tower Key";
            description = "Opens hand-shaped doors.";
            icon = Game1.storyItemIcons["Tower Key"];
        }
    }
}
