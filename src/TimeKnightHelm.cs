/*
 * The Time Knight Helm hat, part of the Time Knight set, with the "History's Breath" passive.
 */
namespace CynoNix
{
    public class TimeKnightHelm : Hat
    {
        public TimeKnightHelm()
        {
            name = "Time Knight Helm";
            description = "The helm of a knight who fights across time.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 4;
            health = 20;
            setName = "Time Knight";
            passive = "History's Breath";
        }
    }
}
