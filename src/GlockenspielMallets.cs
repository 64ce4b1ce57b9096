/*
 * The Glockenspiel Mallets weapon, part of the Glockenspiel set.
 */
namespace CynoNix
{
    public class GlockenspielMallets : Weapon
    {
        public GlockenspielMallets()
        {
            name = "Glockenspiel Mallets";
            description = "Ding ding ding.";
            icon = Game1.equipmentTextures[name];
            strength = 9;
            defense = 2;
            setName = "Glockenspiel";
        }
    }
}
