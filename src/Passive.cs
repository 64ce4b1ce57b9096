/*
 * Base of every passive ability (social-rank perks and equipment passives). The player owns
 * passives, calls LoadPassive once when one is gained, Update every tick while it is owned and
 * Draw in the world pass; Update sets each tick whatever bonus the passive gives.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Passive
    {
        protected Game1 game;
        protected string name;

        public Passive(Game1 g)
        {
            game = g;
        }

        public string Name { get { return name; } }

        public virtual void LoadPassive() { }

        public virtual void Update() { }

        public virtual void Draw(SpriteBatch s) { }
    }
}
