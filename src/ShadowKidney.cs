/*
 * The Shadow Kidney accessory, with the "Concentrate and Attack Again" passive.
 */
namespace CynoNix
{
    public class ShadowKidney : Accessory
    {
        public ShadowKidney()
        {
            name = "Shadow Kidney";
            description = "A kidney made of pure shadow. Filters out weakness.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 2;
            health = 10;
            passive = "Concentrate and Attack Again";
        }
    }
}
