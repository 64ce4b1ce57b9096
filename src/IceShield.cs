/*
 * Equipment passive: burns do half damage to the player.
 */
namespace CynoNix
{
    public class IceShield : Passive
    {
        public IceShield(Game1 g) : base(g)
        {
            name = "Ice Shield";
        }

        public override void Update()
        {
            game.Player.fireDamageMultiplier = 0.5f;
        }
    }
}
