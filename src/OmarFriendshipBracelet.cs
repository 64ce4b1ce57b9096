/*
 * The Omar's Friendship Bracelet accessory, with the "Spirit Omar" passive.
 */
namespace CynoNix
{
    public class OmarFriendshipBracelet : Accessory
    {
        public OmarFriendshipBracelet()
        {
            name = "Omar's Friendship Bracelet";
            description = "One half of the Shiv & Omar Friendship Bracelets.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            passive = "Spirit Omar";
        }
    }
}
