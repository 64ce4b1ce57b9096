/*
 * The Fire Pendant accessory, with the "Fire Be Gone" passive.
 */
namespace CynoNix
{
    public class FirePendant : Accessory
    {
        public FirePendant()
        {
            name = "Fire Pendant";
            description = "A pendant that keeps the flames away.";
            icon = Game1.equipmentTextures[name];
            defense = 2;
            health = 10;
            passive = "Fire Be Gone";
        }
    }
}
