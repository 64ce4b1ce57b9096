/*
 * The Miscellaneous Bone weapon, part of the Bone set.
 */
namespace CynoNix
{
    public class MiscBone : Weapon
    {
        public MiscBone()
        {
            name = "Miscellaneous Bone";
            description = "Nobody knows what it used to be part of.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            setName = "Bone";
        }
    }
}
