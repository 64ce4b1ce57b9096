/*
 * The Jaw Handkerchief accessory, with the "Small Discount" passive.
 */
namespace CynoNix
{
    public class JawHandkerchief : Accessory
    {
        public JawHandkerchief()
        {
            name = "Jaw Handkerchief";
            description = "Keeps your jaw from falling off. Essential for the recently deceased.";
            icon = Game1.equipmentTextures[name];
            defense = 2;
            health = 10;
            passive = "Small Discount";
        }
    }
}
