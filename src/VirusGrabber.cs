/*
 * The Virus Grabber weapon, part of the Virus set, with the "Grabby Fingers" passive.
 */
namespace CynoNix
{
    public class VirusGrabber : Weapon
    {
        public VirusGrabber()
        {
            name = "Virus Grabber";
            description = "A claw that grabs what isn't yours.";
            icon = Game1.equipmentTextures[name];
            strength = 6;
            setName = "Virus";
            passive = "Grabby Fingers";
        }
    }
}
