/*
 * The Fake Ghost Suit outfit, with the "Saw Ghost" passive.
 */
namespace CynoNix
{
    public class FakeGhostSuit : Outfit
    {
        public FakeGhostSuit()
        {
            name = "Fake Ghost Suit";
            description = "A bedsheet with two holes cut out. Convincing.";
            icon = Game1.equipmentTextures[name];
            strength = 1;
            defense = 3;
            health = 15;
            moveSpeed = 0.5f;
            jumpHeight = 1f;
            passive = "Saw Ghost";
        }
    }
}
