/*
 * Lunch-money equipment item that holds a read-only cash amount and takes its icon from the shared
 * equipment texture table under its name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
    class Money : Equipment {
        float amount;
        public float Amount {get { return amount;}}
    public Money(float amount) {
            this.amount = amount;
            name = "Lunch Money";
            description = "Some lunch money!";
            icon = Game1.equipmentTextures["Lunch Money"];
        }
    }
}
