/*
 * The Virus Hat's passive, an unfixed bug; nothing checks it yet.
 */
namespace CynoNix
{
    public class UnfixedBugVirusHat : Passive
    {
        public UnfixedBugVirusHat(Game1 g) : base(g)
        {
            name = "Unfixed Bug";
        }
    }
}
