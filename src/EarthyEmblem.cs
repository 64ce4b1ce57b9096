/*
 * The Earthy Emblem accessory, part of the Earthy set.
 */
namespace CynoNix
{
    public class EarthyEmblem : Accessory
    {
        public EarthyEmblem()
        {
            name = "Earthy Emblem";
            description = "An emblem of hardened goblin rock.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 2;
            health = 10;
            setName = "Earthy";
        }
    }
}
