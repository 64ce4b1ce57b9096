/*
 * The Personal Satellite Dish accessory, part of the Robot set.
 */
namespace CynoNix
{
    public class PersonalSatelliteDish : Accessory
    {
        public PersonalSatelliteDish()
        {
            name = "Personal Satellite Dish";
            description = "Never miss a signal again.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            setName = "Robot";
        }
    }
}
