/*
 * The Cowl of Count Roger hat, part of the Count Roger set, with the "Blessing of Count Roger" passive.
 */
namespace CynoNix
{
    public class CowlOfCountRoger : Hat
    {
        public CowlOfCountRoger()
        {
            name = "Cowl of Count Roger";
            description = "A high-collared cowl fit for a count.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 4;
            health = 20;
            setName = "Count Roger";
            passive = "Blessing of Count Roger";
        }
    }
}
