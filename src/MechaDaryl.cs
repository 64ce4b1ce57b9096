/*
 * The Mecha Daryl set's passive: skills hit 10% harder (Skill.CalculateBoostDamage checks it).
 */
namespace CynoNix
{
    public class MechaDaryl : Passive
    {
        public MechaDaryl(Game1 g) : base(g)
        {
            name = "Mecha Daryl";
        }
    }
}
