/*
 * Equipment passive: skills hit harder while health is at a quarter or less (Skill.CalculateBoostDamage checks it).
 */
namespace CynoNix
{
    public class SwordOfDesperation : Passive
    {
        public SwordOfDesperation(Game1 g) : base(g)
        {
            name = "Sword of Desperation";
        }
    }
}
