/*
 * The Crest of Count Roger accessory, part of the Count Roger set, with the "Wrath of Count Roger" passive.
 */
namespace CynoNix
{
    public class CrestOfCountRoger : Accessory
    {
        public CrestOfCountRoger()
        {
            name = "Crest of Count Roger";
            description = "The family crest of the Rogers. It is mostly bats.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 2;
            health = 10;
            setName = "Count Roger";
            passive = "Wrath of Count Roger";
        }
    }
}
