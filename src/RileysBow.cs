/*
 * The Riley's Bow accessory, with the "Avian Aggression" passive.
 */
namespace CynoNix
{
    public class RileysBow : Accessory
    {
        public RileysBow()
        {
            name = "Riley's Bow";
            description = "A bow from Riley's hair. Birds hate it.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 1;
            health = 5;
            passive = "Avian Aggression";
        }
    }
}
