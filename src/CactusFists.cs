/*
 * The Cactus Fists weapon, part of the Cactus set.
 */
namespace CynoNix
{
    public class CactusFists : Weapon
    {
        public CactusFists()
        {
            name = "Cactus Fists";
            description = "Prickly gloves for punching things that deserve it.";
            icon = Game1.equipmentTextures[name];
            strength = 4;
            setName = "Cactus";
        }
    }
}
