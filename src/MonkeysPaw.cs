/*
 * The Monkey's Paw accessory, with the "A Lotta Luck" passive.
 */
namespace CynoNix
{
    public class MonkeysPaw : Accessory
    {
        public MonkeysPaw()
        {
            name = "Monkey's Paw";
            description = "Be careful what you wish for.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            passive = "A Lotta Luck";
        }
    }
}
