/*
 * The Royal Armor outfit.
 */
namespace CynoNix
{
    public class RoyalArmor : Outfit
    {
        public RoyalArmor()
        {
            name = "Royal Armor";
            description = "Armor worn by the royal guard of a long-lost castle.";
            // Looks the icon up by name, so name must be set first and must be a key of
            // equipmentTextures.
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 5;
            health = 25;
        }
    }
}
