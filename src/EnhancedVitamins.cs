/*
 * A social-rank perk: health drops heal more (checked by name where they are picked up).
 */
namespace CynoNix
{
    public class EnhancedVitamins : Passive
    {
        public EnhancedVitamins(Game1 g) : base(g)
        {
            name = "Enhanced Vitamins";
        }
    }
}
