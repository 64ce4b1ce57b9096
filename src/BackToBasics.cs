/*
 * A social-rank perk: Trash and Ok tier skills hit harder (Skill.CalculateBoostDamage checks it).
 */
namespace CynoNix
{
    public class BackToBasics : Passive
    {
        public BackToBasics(Game1 g) : base(g)
        {
            name = "Back to Basics";
        }
    }
}
