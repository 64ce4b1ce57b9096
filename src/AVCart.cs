/*
 * The AV Cart outfit, part of the Antivirus set.
 */
namespace CynoNix
{
    public class AVCart : Outfit
    {
        public AVCart()
        {
            name = "AV Cart";
            description = "A rolling cart of audio-visual equipment. Nobody has seen a teacher push one since 1998.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 8;
            health = 40;
            setName = "Antivirus";
        }
    }
}
