/*
 * The Ancient Time Knight Spear weapon, part of the Ancient Time Knight set.
 */
namespace CynoNix
{
    public class TimeKnightSpearv2 : Weapon
    {
        public TimeKnightSpearv2()
        {
            name = "Ancient Time Knight Spear";
            description = "The Time Knight's spear, restored from a broken timeline.";
            icon = Game1.equipmentTextures[name];
            strength = 10;
            defense = 2;
            setName = "Ancient Time Knight";
        }
    }
}
