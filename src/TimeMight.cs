/*
 * The Time Knight gear's might: skills hit 10% harder (Skill.CalculateBoostDamage checks it).
 */
namespace CynoNix
{
    public class TimeMight : Passive
    {
        public TimeMight(Game1 g) : base(g)
        {
            name = "Time Might";
        }
    }
}
