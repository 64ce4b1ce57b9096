/*
 * The Super Weenie Hat hat.
 */
namespace CynoNix
{
    /// <summary>
    /// Hat that takes its icon from Game1.equipmentTextures by its name and gives 1 strength, 1
    /// defense and 5 health.
    /// </summary>
    public class SuperWeenieHat : Hat
    {
        public SuperWeenieHat()
        {
            name = "Super Weenie Hat";
            description = "A hat shaped like a hot dog. Super.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 1;
            health = 5;
        }
    }
}
