/*
 * Equipment passive that lets Daryl talk; nothing checks it yet.
 */
namespace CynoNix
{
    public class DarylCanTalk : Passive
    {
        public DarylCanTalk(Game1 g) : base(g)
        {
            name = "Daryl Can Talk";
        }
    }
}
