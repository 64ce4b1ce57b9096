/*
 * The Ice Necklace accessory, with the "Ice Shield" passive.
 */
namespace CynoNix
{
    public class IceNecklace : Accessory
    {
        public IceNecklace()
        {
            name = "Ice Necklace";
            description = "A necklace of ice that never melts.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            passive = "Ice Shield";
        }
    }
}
