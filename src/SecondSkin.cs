/*
 * A social-rank perk that toughens the skin: less damage taken (checked by name).
 */
namespace CynoNix
{
    public class SecondSkin : Passive
    {
        public SecondSkin(Game1 g) : base(g)
        {
            name = "Second Skin";
        }
    }
}
