/*
 * The Neck Screws accessory, with the "Spinal Shock" passive.
 */
namespace CynoNix
{
    public class NeckScrews : Accessory
    {
        public NeckScrews()
        {
            name = "Neck Screws";
            description = "For keeping your head attached. Electrifying.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            passive = "Spinal Shock";
        }
    }
}
