/*
 * The Glockenspiel Tuning Fork accessory, part of the Glockenspiel set.
 */
namespace CynoNix
{
    public class GlockenspielTuningFork : Accessory
    {
        public GlockenspielTuningFork()
        {
            name = "Glockenspiel Tuning Fork";
            description = "Keeps every blow perfectly in tune.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 3;
            health = 15;
            setName = "Glockenspiel";
        }
    }
}
