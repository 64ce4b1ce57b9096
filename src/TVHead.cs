/*
 * The TV Head hat, part of the Antivirus set, with the "Impaired Vision" passive.
 */
namespace CynoNix
{
    public class TVHead : Hat
    {
        public TVHead()
        {
            name = "TV Head";
            description = "A television for a head. Hard to see out of.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 6;
            health = 30;
            setName = "Antivirus";
            passive = "Impaired Vision";
        }
    }
}
