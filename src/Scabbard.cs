/*
 * The Scabbard accessory.
 */
namespace CynoNix
{
    /// <summary>
    /// Builds the Scabbard accessory: its name, description, icon looked up by that name in the
    /// equipment textures, and its strength, defense and health bonuses.
    /// </summary>
    public class Scabbard : Accessory
    {
        public Scabbard()
        {
            name = "Scabbard";
            description = "A fine scabbard with no sword to put in it.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
        }
    }
}
