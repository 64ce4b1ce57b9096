/*
 * The Theater Mask hat, part of the Maracas set.
 */
namespace CynoNix
{
    public class TheaterMask : Hat
    {
        public TheaterMask()
        {
            name = "Theater Mask";
            description = "Comedy and tragedy in one face.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            setName = "Maracas";
        }
    }
}
