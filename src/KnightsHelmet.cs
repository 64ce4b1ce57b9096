/*
 * The Knight's Helmet hat.
 */
namespace CynoNix
{
    public class KnightsHelmet : Hat
    {
        public KnightsHelmet()
        {
            name = "Knight's Helmet";
            description = "A dented helmet from a forgotten knight.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            // Each stat is half that of King Arthur's Helmet (2, 6, 30), and this helmet belongs
            // to no set.
            health = 15;
        }
    }
}
