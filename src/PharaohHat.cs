/*
 * The Pharaoh Hat hat, part of the Pharaoh set.
 */
namespace CynoNix
{
    public class PharaohHat : Hat
    {
        public PharaohHat()
        {
            name = "Pharaoh Hat";
            description = "The headdress of a mummified ruler.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 3;
            health = 15;
            setName = "Pharaoh";
        }
    }
}
