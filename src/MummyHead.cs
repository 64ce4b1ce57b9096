/*
 * The Mummy Head hat, with the "Life in Death" passive.
 */
namespace CynoNix
{
    public class MummyHead : Hat
    {
        public MummyHead()
        {
            name = "Mummy Head";
            description = "Wrapped up and ready to go.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 4;
            health = 20;
            passive = "Life in Death";
        }
    }
}
