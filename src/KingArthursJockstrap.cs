/*
 * The King Arthur's Jockstrap accessory, part of the King Arthur set.
 */
namespace CynoNix
{
    public class KingArthursJockstrap : Accessory
    {
        public KingArthursJockstrap()
        {
            name = "King Arthur's Jockstrap";
            description = "Royal protection where it counts.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 3;
            health = 15;
            setName = "King Arthur";
        }
    }
}
