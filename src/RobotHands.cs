/*
 * The Robot Hands weapon, part of the Robot set.
 */
namespace CynoNix
{
    public class RobotHands : Weapon
    {
        public RobotHands()
        {
            name = "Robot Hands";
            description = "Beep boop punch.";
            icon = Game1.equipmentTextures[name];
            strength = 5;
            defense = 1;
            setName = "Robot";
        }
    }
}
