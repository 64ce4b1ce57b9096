/*
 * The Count Roger gear's wrath: skills hit 10% harder (Skill.CalculateBoostDamage checks it).
 */
namespace CynoNix
{
    public class WrathOfCountRoger : Passive
    {
        public WrathOfCountRoger(Game1 g) : base(g)
        {
            name = "Wrath of Count Roger";
        }
    }
}
