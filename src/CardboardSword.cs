/*
 * The Cardboard Sword weapon, part of the Cardboard set.
 */
namespace CynoNix
{
    public class CardboardSword : Weapon
    {
        public CardboardSword()
        {
            name = "Cardboard Sword";
            description = "It's the thought that counts.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            setName = "Cardboard";
        }
    }
}
