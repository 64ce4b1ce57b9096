/*
 * The Mecha Power Fist weapon, part of the Mecha Daryl set.
 */
namespace CynoNix
{
    public class MechaPowerFists : Weapon
    {
        public MechaPowerFists()
        {
            name = "Mecha Power Fist";
            description = "A rocket-powered fist with a heat core.";
            icon = Game1.equipmentTextures[name];
            strength = 11;
            defense = 2;
            setName = "Mecha Daryl";
        }
    }
}
