/*
 * The Excalibur weapon, with the "Sword of Legend" passive.
 */
namespace CynoNix
{
    public class Excalibur : Weapon
    {
        public Excalibur()
        {
            name = "Excalibur";
            description = "The legendary sword, pulled from the stone by the worthy.";
            icon = Game1.equipmentTextures[name];
            strength = 12;
            defense = 3;
            passive = "Sword of Legend";
        }
    }
}
