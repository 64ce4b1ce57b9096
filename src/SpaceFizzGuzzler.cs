/*
 * The Space Fizz Guzzler accessory, with the "Plus Five Experience" passive.
 */
namespace CynoNix
{
    public class SpaceFizzGuzzler : Accessory
    {
        public SpaceFizzGuzzler()
        {
            name = "Space Fizz Guzzler";
            description = "Gulp down the fizz of the cosmos.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 1;
            health = 10;
            passive = "Plus Five Experience";
        }
    }
}
