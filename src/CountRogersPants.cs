/*
 * The Count Roger's Pants accessory, part of the Count Roger set.
 */
namespace CynoNix
{
    public class CountRogersPants : Accessory
    {
        public CountRogersPants()
        {
            name = "Count Roger's Pants";
            description = "Velvet trousers of the undead. Smells faintly of garlic.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 15;
            setName = "Count Roger";
        }
    }
}
