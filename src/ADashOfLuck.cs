/*
 * Equipment passive: 4% more chance of critical hits.
 */
namespace CynoNix
{
    public class ADashOfLuck : Passive
    {
        public ADashOfLuck(Game1 g) : base(g)
        {
            name = "A Dash of Luck";
        }

        public override void Update()
        {
            game.Player.critChanceModifier += 4;
        }
    }
}
