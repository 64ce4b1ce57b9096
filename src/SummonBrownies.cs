/*
 * Equipment passive; nothing checks it yet.
 */
namespace CynoNix
{
    public class SummonBrownies : Passive
    {
        public SummonBrownies(Game1 g) : base(g)
        {
            name = "Summon Brownies";
        }
    }
}
