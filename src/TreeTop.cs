/*
 * The Tree Top hat.
 */
namespace CynoNix
{
    public class TreeTop : Hat
    {
        public TreeTop()
        {
            name = "Tree Top";
            description = "The leafy top of an ancient tree.";
            // Icon lookup keys on name, so name must be set first and match a texture key.
            icon = Game1.equipmentTextures[name];
            defense = 2;
            health = 10;
        }
    }
}
