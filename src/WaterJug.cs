/*
 * The Water Jug accessory.
 */
namespace CynoNix
{
    public class WaterJug : Accessory
    {
        /// <summary>
        /// Sets only defense and health and no set name, so this item belongs to no set.
        /// </summary>
        public WaterJug()
        {
            name = "Water Jug";
            description = "Stay hydrated.";
            icon = Game1.equipmentTextures[name];
            defense = 1;
            health = 10;
        }
    }
}
