/*
 * The Tree Trunk outfit.
 */
namespace CynoNix
{
    public class TreeTrunk : Outfit
    {
        public TreeTrunk()
        {
            name = "Tree Trunk";
            description = "The hollowed trunk of an ancient tree.";
            // Icon lookup keys on name, so name must be set first and match an equipment texture
            // key.
            icon = Game1.equipmentTextures[name];
            defense = 3;
            health = 15;
        }
    }
}
