/*
 * Equipment passive; nothing checks it yet.
 */
namespace CynoNix
{
    public class UnlockAllSkills : Passive
    {
        public UnlockAllSkills(Game1 g) : base(g)
        {
            name = "Unlock All Skills";
        }
    }
}
