/*
 * Equipment passive: the player cannot be poisoned.
 */
namespace CynoNix
{
    public class PoisonBeGone : Passive
    {
        public PoisonBeGone(Game1 g) : base(g)
        {
            name = "Poison Be Gone";
        }

        public override void Update()
        {
            game.Player.immuneToPoison = true;
        }
    }
}
