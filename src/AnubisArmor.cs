/*
 * The Armor of Anapa outfit, part of the Anubis set.
 */
namespace CynoNix
{
    public class AnubisArmor : Outfit
    {
        public AnubisArmor()
        {
            name = "Armor of Anapa";
            description = "Ancient armor forged in the image of the jackal god.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 7;
            health = 35;
            setName = "Anubis";
        }
    }
}
