/*
 * The Cardboard Hat hat, part of the Cardboard set.
 */
namespace CynoNix
{
    public class CardboardHat : Hat
    {
        public CardboardHat()
        {
            name = "Cardboard Hat";
            description = "A hat folded out of an old box.";
            icon = Game1.equipmentTextures[name];
            defense = 1;
            health = 5;
            setName = "Cardboard";
        }
    }
}
