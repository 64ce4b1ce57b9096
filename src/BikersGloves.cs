/*
 * The Biker's Gloves accessory, part of the Biker set.
 */
namespace CynoNix
{
    public class BikersGloves : Accessory
    {
        public BikersGloves()
        {
            name = "Biker's Gloves";
            description = "Fingerless, as all good gloves should be.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 1;
            health = 5;
            setName = "Biker";
        }
    }
}
