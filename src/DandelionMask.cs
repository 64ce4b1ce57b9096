/*
 * The Dandelion Mask hat.
 */
namespace CynoNix
{
    public class DandelionMask : Hat
    {
        public DandelionMask()
        {
            name = "Dandelion Mask";
            description = "A mask woven from dandelions. Achoo.";
            // The icon is looked up by the item's name, so the name must match an
            // equipmentTextures key exactly.
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
        }
    }
}
