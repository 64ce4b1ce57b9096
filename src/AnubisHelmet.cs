/*
 * The Helmet of Anapa hat, part of the Anubis set.
 */
namespace CynoNix
{
    public class AnubisHelmet : Hat
    {
        public AnubisHelmet()
        {
            name = "Helmet of Anapa";
            description = "A jackal-headed helmet. Makes your ears look enormous.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 5;
            health = 25;
            setName = "Anubis";
        }
    }
}
