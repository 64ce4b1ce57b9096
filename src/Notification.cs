/*
 * Base of the pop-ups that wait in EffectsManager's notification queue. The chapter updates and
 * draws the head of the queue and removes it once Finished reports true.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Notification
    {
        protected bool finished;
        public bool Finished { get { return finished; } }

        public virtual void Update()
        {
        }

        public virtual void Draw(SpriteBatch s)
        {
        }
    }
}
