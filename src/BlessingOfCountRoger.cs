/*
 * The Count Roger gear's blessing; nothing checks it yet.
 */
namespace CynoNix
{
    public class BlessingOfCountRoger : Passive
    {
        public BlessingOfCountRoger(Game1 g) : base(g)
        {
            name = "Blessing of Count Roger";
        }
    }
}
