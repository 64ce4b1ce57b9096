/*
 * The Virus Hat hat, part of the Virus set, with the "Unfixed Bug" passive.
 */
namespace CynoNix
{
    public class VirusHat : Hat
    {
        public VirusHat()
        {
            name = "Virus Hat";
            description = "Definitely not a bug. It's a feature.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 15;
            setName = "Virus";
            passive = "Unfixed Bug";
        }
    }
}
