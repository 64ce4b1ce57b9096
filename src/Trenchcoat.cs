/*
 * The Trenchcoat outfit, with the "Large Discount" passive.
 */
namespace CynoNix
{
    public class Trenchcoat : Outfit
    {
        public Trenchcoat()
        {
            name = "Trenchcoat";
            description = "The uniform of the Trenchcoat crony. Lots of inner pockets.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 15;
            // The trenchcoat seller's pricing matches this exact string and multiplies the cost by
            // 0.85, taking 15% off.
            passive = "Large Discount";
        }
    }
}
