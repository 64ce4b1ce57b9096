/*
 * The Biker's Vest outfit, part of the Biker set.
 */
namespace CynoNix
{
    public class BikersVest : Outfit
    {
        public BikersVest()
        {
            name = "Biker's Vest";
            description = "A leather vest with a skull on the back.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 15;
            setName = "Biker";
        }
    }
}
