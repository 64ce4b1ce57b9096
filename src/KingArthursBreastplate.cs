/*
 * The King Arthur's Breastplate outfit, part of the King Arthur set.
 */
namespace CynoNix
{
    public class KingArthursBreastplate : Outfit
    {
        public KingArthursBreastplate()
        {
            name = "King Arthur's Breastplate";
            description = "The breastplate of the once and future king.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 7;
            health = 35;
            setName = "King Arthur";
        }
    }
}
