/*
 * A social-rank perk: shops give their regulars a discount (checked by name at the shop).
 */
namespace CynoNix
{
    public class LoyalConsumer : Passive
    {
        public LoyalConsumer(Game1 g) : base(g)
        {
            name = "Loyal Consumer";
        }
    }
}
