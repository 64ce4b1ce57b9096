/*
 * Equipment passive: 50% more experience per defeated enemy.
 */
namespace CynoNix
{
    public class ExperienceBoostMax : Passive
    {
        public ExperienceBoostMax(Game1 g) : base(g)
        {
            name = "Experience Boost Max";
        }

        public override void Update()
        {
            game.Player.experienceModifier += 0.5f;
        }
    }
}
