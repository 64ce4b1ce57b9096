/*
 * The stronger Life in Death: every defeated enemy heals the player by 5% of max health.
 */
namespace CynoNix
{
    public class LifeInDeathPlus : LifeInDeath
    {
        public LifeInDeathPlus(Game1 g) : base(g)
        {
            name = "Life in Death Plus";
            healPercent = 5;
        }
    }
}
