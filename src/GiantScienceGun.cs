/*
 * The Giant Science Gun weapon, part of the Corrupted H.A.M. M.E.L.T. set.
 */
namespace CynoNix
{
    public class GiantScienceGun : Weapon
    {
        public GiantScienceGun()
        {
            name = "Giant Science Gun";
            description = "It's a gun. For science.";
            icon = Game1.equipmentTextures[name];
            strength = 8;
            setName = "Corrupted H.A.M. M.E.L.T.";
        }
    }
}
