/*
 * A reward of experience points: an Equipment with no slot that holds the amount given on pick-up.
 */
namespace CynoNix
{
    public class Experience : Equipment
    {
        int amount;
        public int Amount { get { return amount; } }

        public Experience(int amount)
        {
            this.amount = amount;
            name = "Experience";
            description = "Experience points. Gain enough and you level up!";
            icon = Game1.equipmentTextures["Experience"];
        }
    }
}
