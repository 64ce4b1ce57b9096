/*
 * The Twin Batons of Count Roger weapon, part of the Count Roger set.
 */
namespace CynoNix
{
    public class TwinBatonsOfCountRoger : Weapon
    {
        public TwinBatonsOfCountRoger()
        {
            name = "Twin Batons of Count Roger";
            description = "The conducting batons of the music-loving Count.";
            icon = Game1.equipmentTextures[name];
            strength = 6;
            defense = 1;
            setName = "Count Roger";
        }
    }
}
