/*
 * The Bone Cream accessory, part of the Bone set.
 */
namespace CynoNix
{
    public class BoneCream : Accessory
    {
        public BoneCream()
        {
            name = "Bone Cream";
            description = "For strong, healthy, moisturized bones.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            setName = "Bone";
        }
    }
}
