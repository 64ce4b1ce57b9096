/*
 * Equipment passive: 2% more chance of critical hits.
 */
namespace CynoNix
{
    public class ABitofLuck : Passive
    {
        public ABitofLuck(Game1 g) : base(g)
        {
            name = "A Bit of Luck";
        }

        public override void Update()
        {
            game.Player.critChanceModifier += 2;
        }
    }
}
