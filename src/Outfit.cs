/*
 * An equipment kind that adds nothing to its base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class Outfit : Equipment
    {

        public Outfit()
        {

        }
    }
}
