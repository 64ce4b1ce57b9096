/*
 * The Slug Hat hat, with the "Poison Be Gone" passive.
 */
namespace CynoNix
{
    public class SlugHat : Hat
    {
        public SlugHat()
        {
            name = "Slug Hat";
            description = "A slimy hat. Poison just slides right off.";
            icon = Game1.equipmentTextures[name];
            defense = 2;
            health = 10;
            passive = "Poison Be Gone";
        }
    }
}
