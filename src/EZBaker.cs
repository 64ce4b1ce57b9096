/*
 * Equipment passive: fire skills hit 15% harder (Skill.CalculateBoostDamage checks it).
 */
namespace CynoNix
{
    public class EZBaker : Passive
    {
        public EZBaker(Game1 g) : base(g)
        {
            name = "EZ Baker";
        }
    }
}
