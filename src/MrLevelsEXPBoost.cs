/*
 * Equipment passive: 25% more experience per defeated enemy.
 */
namespace CynoNix
{
    public class MrLevelsEXPBoost : Passive
    {
        public MrLevelsEXPBoost(Game1 g) : base(g)
        {
            name = "Mr. Level's EXP Boost";
        }

        public override void Update()
        {
            game.Player.experienceModifier += 0.25f;
        }
    }
}
