/*
 * The Mecha Daryl Torso outfit, part of the Mecha Daryl set.
 */
namespace CynoNix
{
    public class MechaDarylTorso : Outfit
    {
        public MechaDarylTorso()
        {
            name = "Mecha Daryl Torso";
            description = "Steel abs. Literally.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 9;
            health = 45;
            setName = "Mecha Daryl";
        }
    }
}
