/*
 * The Hellfire Staff weapon, part of the Anubis set.
 */
namespace CynoNix
{
    public class AnubisSpear : Weapon
    {
        public AnubisSpear()
        {
            name = "Hellfire Staff";
            description = "A staff that burns with the fires of the underworld.";
            icon = Game1.equipmentTextures[name];
            strength = 8;
            defense = 2;
            setName = "Anubis";
        }
    }
}
