/*
 * The Space Helmet hat, part of the Robot set.
 */
namespace CynoNix
{
    public class SpaceHelmet : Hat
    {
        public SpaceHelmet()
        {
            name = "Space Helmet";
            description = "A helmet for breathing in space. Or on Earth.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 15;
            jumpHeight = 1f;
            setName = "Robot";
        }
    }
}
