/*
 * The Earthy Cuirass outfit, part of the Earthy set.
 */
namespace CynoNix
{
    public class EarthyCuirass : Outfit
    {
        public EarthyCuirass()
        {
            name = "Earthy Cuirass";
            description = "Armor grown from the trunk of an ancient tree.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 4;
            health = 20;
            setName = "Earthy";
        }
    }
}
