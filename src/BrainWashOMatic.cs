/*
 * The Brainwash-O-Matic hat, with the "Impaired Vision" passive.
 */
namespace CynoNix
{
    /// <summary>
    /// The icon is looked up by the display name, so name must be set first and must match a key in
    /// Game1.equipmentTextures.
    /// </summary>
    public class BrainWashOMatic : Hat
    {
        public BrainWashOMatic()
        {
            name = "Brainwash-O-Matic";
            description = "Dr. Frankenstein's finest invention. Side effects may include obedience.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 3;
            health = 15;
            passive = "Impaired Vision";
        }
    }
}
