/*
 * A social-rank perk: 5% more chance of critical hits.
 */
namespace CynoNix
{
    public class GettinLucky : Passive
    {
        public GettinLucky(Game1 g) : base(g)
        {
            name = "Gettin' Lucky";
        }

        public override void Update()
        {
            game.Player.critChanceModifier += 5;
        }
    }
}
