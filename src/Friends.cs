/*
 * A social-rank perk that only marks the player as having friends; nothing checks it yet.
 */
namespace CynoNix
{
    public class Friends : Passive
    {
        public Friends(Game1 g) : base(g)
        {
            name = "Friends";
        }
    }
}
