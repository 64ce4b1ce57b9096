/*
 * Equipment passive: Omar's ghost follows the player and rams enemies.
 */
namespace CynoNix
{
    public class SpiritOmar : ElfGhostPassive
    {
        public SpiritOmar(Game1 g) : base(g, "Spirit Omar", ElfGhostFollower.Type.omar)
        {
        }
    }
}
