/*
 * The Time Knight's Hourglass accessory, part of the Time Knight set, with the "Hourglass of Time" passive.
 */
namespace CynoNix
{
    public class TimeKnightsHourglass : Accessory
    {
        public TimeKnightsHourglass()
        {
            name = "Time Knight's Hourglass";
            description = "The sands of time, in a handy carrying case.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 2;
            health = 10;
            setName = "Time Knight";
            passive = "Hourglass of Time";
        }
    }
}
