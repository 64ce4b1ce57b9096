/*
 * The Earthy Staff weapon, part of the Earthy set.
 */
namespace CynoNix
{
    public class EarthyStaff : Weapon
    {
        public EarthyStaff()
        {
            name = "Earthy Staff";
            description = "A staff carved from a sturdy tree branch.";
            icon = Game1.equipmentTextures[name];
            strength = 4;
            defense = 1;
            setName = "Earthy";
        }
    }
}
