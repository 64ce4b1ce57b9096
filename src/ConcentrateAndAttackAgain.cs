/*
 * Equipment passive; nothing checks it yet.
 */
namespace CynoNix
{
    public class ConcentrateAndAttackAgain : Passive
    {
        public ConcentrateAndAttackAgain(Game1 g) : base(g)
        {
            name = "Concentrate and Attack Again";
        }
    }
}
