/*
 * The Ancient Time Knight Armor outfit, part of the Ancient Time Knight set, with the "Shield of Time" passive.
 */
namespace CynoNix
{
    public class TimeKnightArmorv2 : Outfit
    {
        public TimeKnightArmorv2()
        {
            name = "Ancient Time Knight Armor";
            description = "The Time Knight's armor, restored from a broken timeline.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 9;
            health = 45;
            setName = "Ancient Time Knight";
            passive = "Shield of Time";
        }
    }
}
