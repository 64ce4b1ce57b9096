/*
 * The Ancient Time Knight Helm hat, part of the Ancient Time Knight set, with the "History's Breath" passive.
 */
namespace CynoNix
{
    public class TimeKnightHelmv2 : Hat
    {
        public TimeKnightHelmv2()
        {
            name = "Ancient Time Knight Helm";
            description = "The Time Knight's helm, restored from a broken timeline.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 7;
            health = 35;
            setName = "Ancient Time Knight";
            passive = "History's Breath";
        }
    }
}
