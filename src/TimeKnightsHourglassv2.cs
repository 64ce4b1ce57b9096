/*
 * The Ancient Time Knight's Hourglass accessory, part of the Ancient Time Knight set, with the "Hourglass of Time" passive.
 */
namespace CynoNix
{
    public class TimeKnightsHourglassv2 : Accessory
    {
        public TimeKnightsHourglassv2()
        {
            name = "Ancient Time Knight's Hourglass";
            description = "The Time Knight's hourglass, restored from a broken timeline.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 3;
            health = 15;
            setName = "Ancient Time Knight";
            passive = "Hourglass of Time";
        }
    }
}
