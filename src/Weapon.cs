/*
 * An equipment kind that adds one settable flag recording whether two can be held at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class Weapon : Equipment
    {
        protected bool canHoldTwo;
        public bool CanHoldTwo
        {
            get { return canHoldTwo; }
            set { canHoldTwo = value; }
        }

        public Weapon()
        {

        }
    }
}
