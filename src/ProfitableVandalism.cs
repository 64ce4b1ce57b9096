/*
 * A social-rank perk: breaking things pays (checked by name where objects break).
 */
namespace CynoNix
{
    public class ProfitableVandalism : Passive
    {
        public ProfitableVandalism(Game1 g) : base(g)
        {
            name = "Profitable Vandalism";
        }
    }
}
