/*
 * The Mecha Daryl Head hat, part of the Mecha Daryl set.
 */
namespace CynoNix
{
    public class MechaDarylHead : Hat
    {
        public MechaDarylHead()
        {
            name = "Mecha Daryl Head";
            description = "A robot version of your own head. Don't think about it too much.";
            icon = Game1.equipmentTextures[name];
            strength = 3;
            defense = 7;
            health = 35;
            setName = "Mecha Daryl";
        }
    }
}
