/*
 * The Scorpadillo Shell outfit, with the "Spirit of the Scorpadillo" passive.
 */
namespace CynoNix
{
    public class ScorpadilloShell : Outfit
    {
        public ScorpadilloShell()
        {
            name = "Scorpadillo Shell";
            description = "A hard shell from the rare Scorpadillo.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 6;
            health = 30;
            passive = "Spirit of the Scorpadillo";
        }
    }
}
