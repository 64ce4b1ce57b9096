/*
 * The Glockenspiel Cap hat, part of the Glockenspiel set.
 */
namespace CynoNix
{
    public class GlockenspielCap : Hat
    {
        public GlockenspielCap()
        {
            name = "Glockenspiel Cap";
            description = "The cap of a true glockenspiel virtuoso.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 6;
            health = 30;
            setName = "Glockenspiel";
        }
    }
}
