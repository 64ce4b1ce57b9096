/*
 * The Cat Claws weapon, part of the Pharaoh set.
 */
namespace CynoNix
{
    public class CatClaws : Weapon
    {
        public CatClaws()
        {
            name = "Cat Claws";
            description = "Claws taken from a sacred Egyptian cat.";
            icon = Game1.equipmentTextures[name];
            strength = 5;
            moveSpeed = 0.5f;
            setName = "Pharaoh";
        }
    }
}
