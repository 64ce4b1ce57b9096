/*
 * The Biker's Helmet hat, part of the Biker set.
 */
namespace CynoNix
{
    public class BikersHelmet : Hat
    {
        public BikersHelmet()
        {
            name = "Biker's Helmet";
            description = "Safety first. Looking cool second.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 10;
            setName = "Biker";
        }
    }
}
