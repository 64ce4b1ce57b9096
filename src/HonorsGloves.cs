/*
 * The WFHS Honors Gloves accessory, with the "Mr. Level's EXP Boost" passive.
 */
namespace CynoNix
{
    public class HonorsGloves : Accessory
    {
        public HonorsGloves()
        {
            name = "WFHS Honors Gloves";
            description = "Awarded only to the most honorable of Water Falls High students.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            passive = "Mr. Level's EXP Boost";
        }
    }
}
