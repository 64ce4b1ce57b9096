/*
 * The Quarter of Butter accessory, with the "EZ Baker" passive.
 */
namespace CynoNix
{
    public class QuarterOfButter : Accessory
    {
        public QuarterOfButter()
        {
            name = "Quarter of Butter";
            description = "A quarter stick of butter. Spreads easily.";
            icon = Game1.equipmentTextures[name];
            defense = 1;
            health = 10;
            passive = "EZ Baker";
        }
    }
}
