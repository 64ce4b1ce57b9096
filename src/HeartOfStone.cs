/*
 * The Heart of Stone accessory, part of the Asp set, with the "Shield of Desperation" passive.
 */
namespace CynoNix
{
    public class HeartOfStone : Accessory
    {
        public HeartOfStone()
        {
            name = "Heart of Stone";
            description = "A cold, hard heart.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 4;
            health = 20;
            setName = "Asp";
            passive = "Shield of Desperation";
        }
    }
}
