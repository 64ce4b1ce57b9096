/*
 * The Shadow Hand weapon, with the "Psychic Saws" passive.
 */
namespace CynoNix
{
    public class ShadowHand : Weapon
    {
        public ShadowHand()
        {
            name = "Shadow Hand";
            description = "A hand made of pure shadow.";
            icon = Game1.equipmentTextures[name];
            strength = 7;
            passive = "Psychic Saws";
        }
    }
}
