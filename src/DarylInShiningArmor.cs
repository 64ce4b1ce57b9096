/*
 * The King Arthur set's passive; only its wearer may take Excalibur (Room5 checks it by name).
 */
namespace CynoNix
{
    public class DarylInShiningArmor : Passive
    {
        public DarylInShiningArmor(Game1 g) : base(g)
        {
            name = "Daryl in Shining Armor";
        }
    }
}
