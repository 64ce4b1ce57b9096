/*
 * Equipment passive: 6% more chance of critical hits.
 */
namespace CynoNix
{
    public class AHandfulOfLuck : Passive
    {
        public AHandfulOfLuck(Game1 g) : base(g)
        {
            name = "A Handful of Luck";
        }

        public override void Update()
        {
            game.Player.critChanceModifier += 6;
        }
    }
}
