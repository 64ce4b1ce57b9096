/*
 * Equipment passive; nothing checks it yet.
 */
namespace CynoNix
{
    public class InfiniteLivesPassive : Passive
    {
        public InfiniteLivesPassive(Game1 g) : base(g)
        {
            name = "Infinite Lives";
        }
    }
}
