/*
 * A social-rank perk: 10% more experience per defeated enemy.
 */
namespace CynoNix
{
    public class ExperienceBoost : Passive
    {
        public ExperienceBoost(Game1 g) : base(g)
        {
            name = "Experience Boost";
        }

        public override void Update()
        {
            game.Player.experienceModifier += 0.1f;
        }
    }
}
