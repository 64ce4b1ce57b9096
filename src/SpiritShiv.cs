/*
 * Equipment passive: Shiv's ghost follows the player and shoots at enemies.
 */
namespace CynoNix
{
    public class SpiritShiv : ElfGhostPassive
    {
        public SpiritShiv(Game1 g) : base(g, "Spirit Shiv", ElfGhostFollower.Type.shiv)
        {
        }
    }
}
