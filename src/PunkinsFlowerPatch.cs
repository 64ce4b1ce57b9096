/*
 * The Punkin's Flower Patch accessory, with the "A Bit of Luck" passive.
 */
namespace CynoNix
{
    public class PunkinsFlowerPatch : Accessory
    {
        public PunkinsFlowerPatch()
        {
            name = "Punkin's Flower Patch";
            description = "A portable flower patch. Punkin would be proud.";
            icon = Game1.equipmentTextures[name];
            defense = 1;
            health = 10;
            passive = "A Bit of Luck";
        }
    }
}
