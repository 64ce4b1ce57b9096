/*
 * A social-rank perk: skill hits heal the player by a twentieth of the damage dealt (Skill.ApplyHitEffects checks it).
 */
namespace CynoNix
{
    public class BloodSucker : Passive
    {
        public BloodSucker(Game1 g) : base(g)
        {
            name = "Blood Sucker";
        }
    }
}
