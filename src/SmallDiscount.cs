/*
 * Equipment passive: a small discount at shops (checked by name).
 */
namespace CynoNix
{
    public class SmallDiscount : Passive
    {
        public SmallDiscount(Game1 g) : base(g)
        {
            name = "Small Discount";
        }
    }
}
