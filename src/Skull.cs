/*
 * The Skull hat, part of the Bone set.
 */
namespace CynoNix
{
    public class Skull : Hat
    {
        public Skull()
        {
            name = "Skull";
            description = "Alas, poor Yorick.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 15;
            setName = "Bone";
        }
    }
}
