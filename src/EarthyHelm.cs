/*
 * The Earthy Helm hat, part of the Earthy set.
 */
namespace CynoNix
{
    public class EarthyHelm : Hat
    {
        public EarthyHelm()
        {
            name = "Earthy Helm";
            description = "A helm carved from the top of a tree.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 15;
            setName = "Earthy";
        }
    }
}
