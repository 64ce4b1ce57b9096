/*
 * Equipment passive of grabby fingers; nothing checks it yet.
 */
namespace CynoNix
{
    public class GrabbyFingers : Passive
    {
        public GrabbyFingers(Game1 g) : base(g)
        {
            name = "Grabby Fingers";
        }
    }
}
