/*
 * An equipment passive of the saw gear; nothing checks it yet.
 */
namespace CynoNix
{
    public class SawGhost : Passive
    {
        public SawGhost(Game1 g) : base(g)
        {
            name = "Saw Ghost";
        }
    }
}
