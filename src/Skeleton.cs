/*
 * The Skeleton outfit, part of the Bone set.
 */
namespace CynoNix
{
    public class Skeleton : Outfit
    {
        public Skeleton()
        {
            name = "Skeleton";
            description = "A full skeleton. Wear it on the outside for once.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 4;
            health = 20;
            setName = "Bone";
        }
    }
}
