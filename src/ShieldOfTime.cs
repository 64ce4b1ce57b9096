/*
 * The Time Knight shield's passive: less damage taken (checked by name).
 */
namespace CynoNix
{
    public class ShieldOfTime : Passive
    {
        public ShieldOfTime(Game1 g) : base(g)
        {
            name = "Shield of Time";
        }
    }
}
