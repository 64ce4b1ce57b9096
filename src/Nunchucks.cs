/*
 * The Nunchucks weapon, part of the Maracas set.
 */
namespace CynoNix
{
    public class Nunchucks : Weapon
    {
        public Nunchucks()
        {
            name = "Nunchucks";
            description = "Whap whap whap.";
            icon = Game1.equipmentTextures[name];
            strength = 5;
            moveSpeed = 0.5f;
            setName = "Maracas";
        }
    }
}
