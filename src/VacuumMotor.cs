/*
 * A story item built through the base constructor that takes false, with an empty bounds and no
 * world texture; it holds its name, its texts and the icon keyed by its name.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class VacuumMotor : StoryItem
    {
        public VacuumMotor() : base(false)
        {
            name = "Vacuum Motor";
            pickUpName = "a Vacuum Motor";
            description = "A partially destroyed motor from an old custodial vacuum.";
            rec = new Rectangle(0, 0, 0, 0);
            icon = Game1.storyItemIcons[name];
        }

    }
}
