/*
 * Equipment passive: 10% more chance of critical hits.
 */
namespace CynoNix
{
    public class ALottaLuck : Passive
    {
        public ALottaLuck(Game1 g) : base(g)
        {
            name = "A Lotta Luck";
        }

        public override void Update()
        {
            game.Player.critChanceModifier += 10;
        }
    }
}
