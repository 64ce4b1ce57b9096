/*
 * The Tree Branch weapon.
 */
namespace CynoNix
{
    /// <summary>
    /// Icon lookup keys on name, so name must be set first and match an equipment texture key.
    /// </summary>
    public class TreeBranch : Weapon
    {
        public TreeBranch()
        {
            name = "Tree Branch";
            description = "A sturdy branch from an ancient tree.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
        }
    }
}
