/*
 * Equipment passive: defeated enemies drop more money (checked by name).
 */
namespace CynoNix
{
    public class GoodFortune : Passive
    {
        public GoodFortune(Game1 g) : base(g)
        {
            name = "Good Fortune";
        }
    }
}
