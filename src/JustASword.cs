/*
 * The Just a Sword weapon.
 */
namespace CynoNix
{
    public class JustASword : Weapon
    {
        public JustASword()
        {
            name = "Just a Sword";
            description = "It's just a sword.";
            icon = Game1.equipmentTextures[name];
            // Only strength is set; every other stat stays at whatever Weapon leaves it.
            strength = 5;
        }
    }
}
