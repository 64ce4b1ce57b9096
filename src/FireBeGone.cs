/*
 * Equipment passive: the player cannot be set on fire.
 */
namespace CynoNix
{
    public class FireBeGone : Passive
    {
        public FireBeGone(Game1 g) : base(g)
        {
            name = "Fire Be Gone";
        }

        public override void Update()
        {
            game.Player.immuneToFire = true;
        }
    }
}
