/*
 * The Weasel Fur Hat hat, with the "A Bit of Luck" passive.
 */
namespace CynoNix
{
    public class WeaselFurHat : Hat
    {
        public WeaselFurHat()
        {
            name = "Weasel Fur Hat";
            description = "Wobbles would not approve.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            passive = "A Bit of Luck";
        }
    }
}
