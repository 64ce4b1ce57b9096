/*
 * The Glockenspiel Vest outfit, part of the Glockenspiel set.
 */
namespace CynoNix
{
    public class GlockenspielVest : Outfit
    {
        public GlockenspielVest()
        {
            name = "Glockenspiel Vest";
            description = "A marching band vest with extra shoulder tassels.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 7;
            health = 35;
            setName = "Glockenspiel";
        }
    }
}
