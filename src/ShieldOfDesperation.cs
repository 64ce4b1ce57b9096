/*
 * Equipment passive: less damage taken while health is low (checked by name).
 */
namespace CynoNix
{
    public class ShieldOfDesperation : Passive
    {
        public ShieldOfDesperation(Game1 g) : base(g)
        {
            name = "Shield of Desperation";
        }
    }
}
