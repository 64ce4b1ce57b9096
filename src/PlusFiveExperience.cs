/*
 * Equipment passive: five more experience per defeated enemy.
 */
namespace CynoNix
{
    public class PlusFiveExperience : Passive
    {
        public PlusFiveExperience(Game1 g) : base(g)
        {
            name = "Plus Five Experience";
        }

        public override void Update()
        {
            game.Player.extraExperiencePerKill += 5;
        }
    }
}
