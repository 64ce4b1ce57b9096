/*
 * A catalyst drop that carries its own success rate. The rate starts from the allDrops entry named
 * by drop, and the SuccessRate setter can override it later.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace CynoNix
{
    public class Catalyst : EnemyDrop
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
        public Catalyst(string drop, Rectangle r) : base(drop, r)
        {
            this.successRate = EnemyDrop.allDrops[drop].successRate;
        }

    }
}
