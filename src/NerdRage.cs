/*
 * A social-rank perk: skills hit harder while health is at a quarter or less (Skill.CalculateBoostDamage checks it).
 */
namespace CynoNix
{
    public class NerdRage : Passive
    {
        public NerdRage(Game1 g) : base(g)
        {
            name = "Nerd Rage";
        }
    }
}
