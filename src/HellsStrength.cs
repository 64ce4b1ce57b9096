/*
 * Equipment passive: all skills hit 10% harder (Skill.CalculateBoostDamage checks it).
 */
namespace CynoNix
{
    public class HellsStrength : Passive
    {
        public HellsStrength(Game1 g) : base(g)
        {
            name = "Hell's Strength";
        }
    }
}
