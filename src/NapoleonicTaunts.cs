/*
 * Napoleon's hat's passive; nothing checks it yet.
 */
namespace CynoNix
{
    public class NapoleonicTaunts : Passive
    {
        public NapoleonicTaunts(Game1 g) : base(g)
        {
            name = "Napoleonic Taunts";
        }
    }
}
