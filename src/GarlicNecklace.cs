/*
 * The Garlic Necklace accessory, part of the Pharaoh set, with the "Avian Aggression" passive.
 */
namespace CynoNix
{
    public class GarlicNecklace : Accessory
    {
        public GarlicNecklace()
        {
            name = "Garlic Necklace";
            description = "Wards off vampires and friends alike.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            setName = "Pharaoh";
            passive = "Avian Aggression";
        }
    }
}
