/*
 * The King Arthur's Helmet hat, part of the King Arthur set.
 */
namespace CynoNix
{
    public class KingArthursHelmet : Hat
    {
        public KingArthursHelmet()
        {
            name = "King Arthur's Helmet";
            description = "A helmet fit for the king of the Britons.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 6;
            health = 30;
            setName = "King Arthur";
        }
    }
}
