/*
 * The Shiv's Friendship Bracelet accessory, with the "Spirit Shiv" passive.
 */
namespace CynoNix
{
    public class ShivFriendshipBracelet : Accessory
    {
        public ShivFriendshipBracelet()
        {
            name = "Shiv's Friendship Bracelet";
            description = "One half of the Shiv & Omar Friendship Bracelets.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            passive = "Spirit Shiv";
        }
    }
}
