/*
 * The Mad Scientist Hair hat, part of the Corrupted H.A.M. M.E.L.T. set.
 */
namespace CynoNix
{
    public class MadScientistHair : Hat
    {
        public MadScientistHair()
        {
            name = "Mad Scientist Hair";
            description = "It stands up on its own. Electricity is involved.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 3;
            health = 15;
            setName = "Corrupted H.A.M. M.E.L.T.";
        }
    }
}
