/*
 * The Wooden Stake weapon, with the "Avian Aggression" passive.
 */
namespace CynoNix
{
    public class WoodenStake : Weapon
    {
        public WoodenStake()
        {
            name = "Wooden Stake";
            description = "For vampires. Or particularly stubborn bats.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            passive = "Avian Aggression";
            canHoldTwo = true;
        }
    }
}
