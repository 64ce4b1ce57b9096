/*
 * The Dried Out Marker weapon.
 */
namespace CynoNix
{
    /// <summary>
    /// The Dried Out Marker weapon, which sets only its name, description, equipment icon and a
    /// strength of 2.
    /// </summary>
    public class Marker : Weapon
    {
        public Marker()
        {
            name = "Dried Out Marker";
            description = "A marker that stopped working years ago. Still pointy.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
        }
    }
}
