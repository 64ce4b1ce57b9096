/*
 * The Outlet Hands weapon, part of the Antivirus set.
 */
namespace CynoNix
{
    public class OutletHands : Weapon
    {
        public OutletHands()
        {
            name = "Outlet Hands";
            description = "Hands that double as a power strip. Shocking.";
            icon = Game1.equipmentTextures[name];
            strength = 8;
            defense = 2;
            setName = "Antivirus";
        }
    }
}
