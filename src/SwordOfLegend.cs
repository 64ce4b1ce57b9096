/*
 * The legendary sword's passive: skills hit 10% harder (Skill.CalculateBoostDamage checks it).
 */
namespace CynoNix
{
    public class SwordOfLegend : Passive
    {
        public SwordOfLegend(Game1 g) : base(g)
        {
            name = "Sword of Legend";
        }
    }
}
