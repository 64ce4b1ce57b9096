/*
 * The Heat Seeking Headband accessory, part of the Mecha Daryl set.
 */
namespace CynoNix
{
    public class HeatSeekingHeadband : Accessory
    {
        public HeatSeekingHeadband()
        {
            name = "Heat Seeking Headband";
            description = "It always knows where the action is.";
            icon = Game1.equipmentTextures[name];
            strength = 4;
            defense = 4;
            health = 20;
            setName = "Mecha Daryl";
        }
    }
}
