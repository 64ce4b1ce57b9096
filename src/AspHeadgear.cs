/*
 * The Asp Headgear hat, part of the Asp set.
 */
namespace CynoNix
{
    public class AspHeadgear : Hat
    {
        public AspHeadgear()
        {
            name = "Asp Headgear";
            description = "Scaly headgear shed by the Asp herself.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 6;
            health = 30;
            setName = "Asp";
        }
    }
}
