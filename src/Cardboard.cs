/*
 * The Cardboard accessory, part of the Cardboard set, with the "Good Fortune" passive.
 */
namespace CynoNix
{
    public class Cardboard : Accessory
    {
        public Cardboard()
        {
            name = "Cardboard";
            description = "A sturdy piece of cardboard. Surprisingly protective.";
            icon = Game1.equipmentTextures[name];
            defense = 1;
            health = 5;
            setName = "Cardboard";
            passive = "Good Fortune";
        }
    }
}
