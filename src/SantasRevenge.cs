/*
 * The Christmas gear's passive; nothing checks it yet.
 */
namespace CynoNix
{
    public class SantasRevenge : Passive
    {
        public SantasRevenge(Game1 g) : base(g)
        {
            name = "Santa's Revenge";
        }
    }
}
