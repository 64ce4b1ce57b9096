/*
 * The Crowbar weapon, part of the Biker set.
 */
namespace CynoNix
{
    public class CrowBar : Weapon
    {
        public CrowBar()
        {
            name = "Crowbar";
            description = "Good for prying things open, including skulls.";
            icon = Game1.equipmentTextures[name];
            strength = 4;
            setName = "Biker";
        }
    }
}
