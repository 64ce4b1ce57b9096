/*
 * The Cactus Suit outfit, part of the Cactus set.
 */
namespace CynoNix
{
    public class CactusSuit : Outfit
    {
        public CactusSuit()
        {
            name = "Cactus Suit";
            description = "Hugs not recommended.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 15;
            setName = "Cactus";
        }
    }
}
