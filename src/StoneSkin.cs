/*
 * The Stone Skin outfit, part of the Asp set.
 */
namespace CynoNix
{
    public class StoneSkin : Outfit
    {
        public StoneSkin()
        {
            name = "Stone Skin";
            description = "Skin turned to stone by the Asp's gaze.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 9;
            health = 45;
            setName = "Asp";
        }
    }
}
