/*
 * The Lab Coat Plus outfit, with the "Immunity" passive.
 */
namespace CynoNix
{
    public class LabCoatPlus : Outfit
    {
        public LabCoatPlus()
        {
            name = "Lab Coat Plus";
            description = "A lab coat with extra pockets and extra science.";
            icon = Game1.equipmentTextures[name];
            strength = 2;
            defense = 4;
            health = 20;
            passive = "Immunity";
        }
    }
}
