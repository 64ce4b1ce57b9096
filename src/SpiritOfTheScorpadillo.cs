/*
 * Equipment passive: skill hits may poison like a Scorpadillo's sting (Skill.ApplyHitEffects checks it).
 */
namespace CynoNix
{
    public class SpiritOfTheScorpadillo : Passive
    {
        public SpiritOfTheScorpadillo(Game1 g) : base(g)
        {
            name = "Spirit of the Scorpadillo";
        }
    }
}
