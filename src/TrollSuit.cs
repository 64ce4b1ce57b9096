/*
 * The Troll Suit outfit, part of the Troll set.
 */
namespace CynoNix
{
    public class TrollSuit : Outfit
    {
        public TrollSuit()
        {
            name = "Troll Suit";
            description = "Smells exactly like you think it does.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 5;
            health = 25;
            setName = "Troll";
        }
    }
}
