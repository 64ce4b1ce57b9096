/*
 * The Dumbell accessory, part of the Maracas set.
 */
namespace CynoNix
{
    public class Dumbell : Accessory
    {
        public Dumbell()
        {
            name = "Dumbell";
            description = "Do you even lift?";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            moveSpeed = -0.5f;
            setName = "Maracas";
        }
    }
}
