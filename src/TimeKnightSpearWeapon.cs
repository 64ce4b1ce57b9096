/*
 * The Time Knight Spear weapon, part of the Time Knight set.
 */
namespace CynoNix
{
    public class TimeKnightSpearWeapon : Weapon
    {
        public TimeKnightSpearWeapon()
        {
            name = "Time Knight Spear";
            description = "A spear that strikes now, then and later.";
            icon = Game1.equipmentTextures[name];
            strength = 7;
            defense = 1;
            setName = "Time Knight";
        }
    }
}
