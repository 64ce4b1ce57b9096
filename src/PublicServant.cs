/*
 * A social-rank perk: quests reward their helper better (checked by name when rewards are given).
 */
namespace CynoNix
{
    public class PublicServant : Passive
    {
        public PublicServant(Game1 g) : base(g)
        {
            name = "Public Servant";
        }
    }
}
