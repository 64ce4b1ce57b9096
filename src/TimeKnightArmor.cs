/*
 * The Time Knight Armor outfit, part of the Time Knight set, with the "Shield of Time" passive.
 */
namespace CynoNix
{
    public class TimeKnightArmor : Outfit
    {
        public TimeKnightArmor()
        {
            name = "Time Knight Armor";
            description = "The armor of a knight who fights across time.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 5;
            health = 25;
            setName = "Time Knight";
            passive = "Shield of Time";
        }
    }
}
