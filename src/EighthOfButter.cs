/*
 * The Eighth of Butter accessory, with the "EZ Baker" passive.
 */
namespace CynoNix
{
    public class EighthOfButter : Accessory
    {
        public EighthOfButter()
        {
            name = "Eighth of Butter";
            description = "An eighth of a stick of butter. Keep it cool.";
            icon = Game1.equipmentTextures[name];
            defense = 1;
            health = 5;
            passive = "EZ Baker";
        }
    }
}
