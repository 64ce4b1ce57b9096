/*
 * The VCR accessory, part of the Antivirus set.
 */
namespace CynoNix
{
    public class VCR : Accessory
    {
        public VCR()
        {
            name = "VCR";
            description = "Be kind, rewind.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 3;
            health = 15;
            setName = "Antivirus";
        }
    }
}
