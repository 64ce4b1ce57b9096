/*
 * The Powergurt accessory, part of the Corrupted H.A.M. M.E.L.T. set, with the "Hell's Strength" passive.
 */
namespace CynoNix
{
    public class Powergurt : Accessory
    {
        public Powergurt()
        {
            name = "Powergurt";
            description = "Yogurt with a powerful kick.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 1;
            health = 10;
            setName = "Corrupted H.A.M. M.E.L.T.";
            passive = "Hell's Strength";
        }
    }
}
