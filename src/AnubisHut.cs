/*
 * A shrine of Anubis in the fort: a hut that sends out no goblins but breaks, burns and pays out
 * its money the same way.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class AnubisHut : GoblinHut
    {
        public AnubisHut(Game1 g, int x, int y, Texture2D tex, int health, float money, bool fore)
            : base(g, x, y, tex, health, money, fore)
        {
        }
    }
}
