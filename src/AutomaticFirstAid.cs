/*
 * The Automatic First Aid accessory, with the "Automated Healing" passive.
 */
namespace CynoNix
{
    public class AutomaticFirstAid : Accessory
    {
        public AutomaticFirstAid()
        {
            name = "Automatic First Aid";
            description = "A first aid kit that does the work for you.";
            icon = Game1.equipmentTextures[name];
            defense = 2;
            health = 15;
            passive = "Automated Healing";
        }
    }
}
