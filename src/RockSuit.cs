/*
 * Equipment passive of stone armour: less damage taken (checked by name).
 */
namespace CynoNix
{
    public class RockSuit : Passive
    {
        public RockSuit(Game1 g) : base(g)
        {
            name = "Rock Suit";
        }
    }
}
