/*
 * The Half Monster Torso outfit, part of the Corrupted H.A.M. M.E.L.T. set.
 */
namespace CynoNix
{
    public class HalfMonsterTorso : Outfit
    {
        public HalfMonsterTorso()
        {
            name = "Half Monster Torso";
            description = "Half of a monster. The better half.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 5;
            health = 25;
            setName = "Corrupted H.A.M. M.E.L.T.";
        }
    }
}
