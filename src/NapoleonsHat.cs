/*
 * The Napoleon's Hat hat, with the "Napoleonic Taunts" passive.
 */
namespace CynoNix
{
    public class NapoleonsHat : Hat
    {
        public NapoleonsHat()
        {
            name = "Napoleon's Hat";
            description = "A bicorne hat. Makes anyone feel taller.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 3;
            health = 15;
            passive = "Napoleonic Taunts";
        }
    }
}
