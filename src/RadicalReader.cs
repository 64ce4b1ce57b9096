/*
 * A social-rank perk for readers: textbooks are worth more to its owner (checked by name).
 */
namespace CynoNix
{
    public class RadicalReader : Passive
    {
        public RadicalReader(Game1 g) : base(g)
        {
            name = "Radical Reader";
        }
    }
}
