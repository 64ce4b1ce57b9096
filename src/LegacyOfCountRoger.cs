/*
 * The full Count Roger set's passive: skills hit 15% harder (Skill.CalculateBoostDamage checks it).
 */
namespace CynoNix
{
    public class LegacyOfCountRoger : Passive
    {
        public LegacyOfCountRoger(Game1 g) : base(g)
        {
            name = "Legacy of Count Roger";
        }
    }
}
