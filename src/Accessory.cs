/*
 * An equipment kind that adds nothing of its own to its base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class Accessory : Equipment
    {

        public Accessory()
        {

        }
    }
}
