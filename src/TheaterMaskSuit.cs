/*
 * The Theater Mask Suit outfit, part of the Maracas set.
 */
namespace CynoNix
{
    public class TheaterMaskSuit : Outfit
    {
        public TheaterMaskSuit()
        {
            name = "Theater Mask Suit";
            description = "A costume straight from the stage.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 15;
            setName = "Maracas";
        }
    }
}
