/*
 * A reward of karma points: an Equipment with no slot that holds the amount given on pick-up.
 */
namespace CynoNix
{
    public class Karma : Equipment
    {
        int amount;
        public int Amount { get { return amount; } }

        public Karma(int amount)
        {
            this.amount = amount;
            name = "Karma";
            description = "Karma. Good deeds raise your social rank.";
            icon = Game1.equipmentTextures["Karma"];
        }
    }
}
