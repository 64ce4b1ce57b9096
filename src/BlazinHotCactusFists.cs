/*
 * The Blazin' Hot Cactus Fists weapon, with the "Hell's Strength" passive.
 */
namespace CynoNix
{
    public class BlazinHotCactusFists : Weapon
    {
        public BlazinHotCactusFists()
        {
            name = "Blazin' Hot Cactus Fists";
            description = "Cactus fists that have been set on fire. Twice the pain.";
            icon = Game1.equipmentTextures[name];
            strength = 7;
            defense = 1;
            passive = "Hell's Strength";
        }
    }
}
