/*
 * The Blood Scepter weapon, with the "Life in Death" passive.
 */
namespace CynoNix
{
    public class BloodScepter : Weapon
    {
        public BloodScepter()
        {
            name = "Blood Scepter";
            description = "A scepter that thirsts for the blood of your enemies.";
            icon = Game1.equipmentTextures[name];
            strength = 6;
            passive = "Life in Death";
            canHoldTwo = true;
        }
    }
}
