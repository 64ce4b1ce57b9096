/*
 * An enemy drop that also carries a success rate. The rate is copied from the allDrops entry for
 * the same drop name at construction and can be changed afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace CynoNix
{
    public class CraftingItem : EnemyDrop
    {
        private int successRate;
        public int SuccessRate
        {
            get
            {
                return this.successRate;
            }
            set
            {
                this.successRate = value;
            }
        }
        public CraftingItem(string drop, Rectangle r) : base(drop, r)
        {
            this.successRate = EnemyDrop.allDrops[drop].successRate;
        }

    }
}
