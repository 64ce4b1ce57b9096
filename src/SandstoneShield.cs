/*
 * The Sandstone Shield accessory, with the "Shield of Desperation" passive.
 */
namespace CynoNix
{
    public class SandstoneShield : Accessory
    {
        public SandstoneShield()
        {
            name = "Sandstone Shield";
            description = "A shield cut from the walls of the pyramid.";
            icon = Game1.equipmentTextures[name];
            defense = 5;
            health = 20;
            passive = "Shield of Desperation";
        }
    }
}
