/*
 * The Snake Arms weapon, part of the Asp set, with the "Sword of Desperation" passive.
 */
namespace CynoNix
{
    public class SnakeArms : Weapon
    {
        public SnakeArms()
        {
            name = "Snake Arms";
            description = "Your arms are snakes now. Deal with it.";
            icon = Game1.equipmentTextures[name];
            strength = 9;
            defense = 1;
            setName = "Asp";
            passive = "Sword of Desperation";
        }
    }
}
