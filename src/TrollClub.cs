/*
 * The Troll Club weapon, part of the Troll set.
 */
namespace CynoNix
{
    public class TrollClub : Weapon
    {
        public TrollClub()
        {
            name = "Troll Club";
            description = "A club as big as a troll's ego.";
            icon = Game1.equipmentTextures[name];
            strength = 7;
            moveSpeed = -0.5f;
            setName = "Troll";
        }
    }
}
