/*
 * Equipment passive: a large discount at shops (checked by name).
 */
namespace CynoNix
{
    public class LargeDiscount : Passive
    {
        public LargeDiscount(Game1 g) : base(g)
        {
            name = "Large Discount";
        }
    }
}
