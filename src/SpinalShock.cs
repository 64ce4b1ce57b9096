/*
 * Equipment passive: skill hits may stun (Skill.ApplyHitEffects checks it).
 */
namespace CynoNix
{
    public class SpinalShock : Passive
    {
        public SpinalShock(Game1 g) : base(g)
        {
            name = "Spinal Shock";
        }
    }
}
