/*
 * The Cape of Count Roger outfit, part of the Count Roger set, with the "Curse of Count Roger" passive.
 */
namespace CynoNix
{
    public class CapeOfCountRoger : Outfit
    {
        public CapeOfCountRoger()
        {
            name = "Cape of Count Roger";
            description = "The cape of a vampire who never quite got the hang of it.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 4;
            health = 20;
            setName = "Count Roger";
            passive = "Curse of Count Roger";
        }
    }
}
