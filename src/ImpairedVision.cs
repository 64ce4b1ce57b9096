/*
 * The drawback passive of some gear: impaired vision; nothing checks it yet.
 */
namespace CynoNix
{
    public class ImpairedVision : Passive
    {
        public ImpairedVision(Game1 g) : base(g)
        {
            name = "Impaired Vision";
        }
    }
}
