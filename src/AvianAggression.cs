/*
 * Equipment passive: skills deal 25% more damage to flying enemies (the skills check it by name).
 */
namespace CynoNix
{
    public class AvianAggression : Passive
    {
        public AvianAggression(Game1 g) : base(g)
        {
            name = "Avian Aggression";
        }
    }
}
