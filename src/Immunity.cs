/*
 * Equipment passive: the player can be neither burned nor poisoned.
 */
namespace CynoNix
{
    public class Immunity : Passive
    {
        public Immunity(Game1 g) : base(g)
        {
            name = "Immunity";
        }

        public override void Update()
        {
            game.Player.immuneToFire = true;
            game.Player.immuneToPoison = true;
        }
    }
}
