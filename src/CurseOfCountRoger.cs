/*
 * The Count Roger gear's vampiric curse: skill hits heal the player a little (Skill.ApplyHitEffects checks it).
 */
namespace CynoNix
{
    public class CurseOfCountRoger : Passive
    {
        public CurseOfCountRoger(Game1 g) : base(g)
        {
            name = "Curse of Count Roger";
        }
    }
}
