/*
 * The Troll Mask hat, part of the Troll set.
 */
namespace CynoNix
{
    public class TrollMask : Hat
    {
        public TrollMask()
        {
            name = "Troll Mask";
            description = "Ugly, but intimidating.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 4;
            health = 20;
            setName = "Troll";
        }
    }
}
