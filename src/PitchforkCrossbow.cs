/*
 * The Pitchfork Crossbow weapon.
 */
namespace CynoNix
{
    public class PitchforkCrossbow : Weapon
    {
        public PitchforkCrossbow()
        {
            name = "Pitchfork Crossbow";
            description = "The weapon of choice for any angry mob.";
            icon = Game1.equipmentTextures[name];
            // Only strength is given here; unlike the set pieces, no setName or defense is
            // assigned in this constructor.
            strength = 6;
        }
    }
}
