/*
 * The King Arthur's Sword weapon, part of the King Arthur set.
 */
namespace CynoNix
{
    public class KingArthursSword : Weapon
    {
        public KingArthursSword()
        {
            name = "King Arthur's Sword";
            description = "Not Excalibur, but close enough.";
            icon = Game1.equipmentTextures[name];
            strength = 8;
            defense = 1;
            setName = "King Arthur";
        }
    }
}
