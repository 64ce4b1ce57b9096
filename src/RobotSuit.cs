/*
 * The Robot Suit outfit, part of the Robot set.
 */
namespace CynoNix
{
    public class RobotSuit : Outfit
    {
        public RobotSuit()
        {
            name = "Robot Suit";
            description = "A shiny metal suit. Squeaks when you walk.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 5;
            health = 25;
            setName = "Robot";
        }
    }
}
