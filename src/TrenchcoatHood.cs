/*
 * The Trenchcoat Hood hat, with the "Small Discount" passive.
 */
namespace CynoNix
{
    public class TrenchcoatHood : Hat
    {
        public TrenchcoatHood()
        {
            name = "Trenchcoat Hood";
            description = "Hides your face from the hall monitors.";
            icon = Game1.equipmentTextures[name];
            defense = 2;
            health = 10;
            passive = "Small Discount";
        }
    }
}
