/*
 * The Goblin Toe accessory, with the "A Handful of Luck" passive.
 */
namespace CynoNix
{
    public class GoblinToe : Accessory
    {
        public GoblinToe()
        {
            name = "Goblin Toe";
            description = "A lucky goblin toe. Not so lucky for the goblin.";
            icon = Game1.equipmentTextures[name];
            defense = 1;
            health = 5;
            passive = "A Handful of Luck";
        }
    }
}
