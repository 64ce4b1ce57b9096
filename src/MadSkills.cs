/*
 * A social-rank perk for skilled players: more skill experience (checked by name where skill
 * experience is given).
 */
namespace CynoNix
{
    public class MadSkills : Passive
    {
        public MadSkills(Game1 g) : base(g)
        {
            name = "Mad Skills";
        }
    }
}
