/*
 * The Duffle Bag accessory, with the "Grabby Fingers" passive.
 */
namespace CynoNix
{
    public class DuffleBag : Accessory
    {
        public DuffleBag()
        {
            name = "Duffle Bag";
            description = "Room for everything you could possibly grab.";
            icon = Game1.equipmentTextures[name];
            defense = 1;
            health = 10;
            passive = "Grabby Fingers";
        }
    }
}
