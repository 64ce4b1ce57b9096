/*
 * Spikes that come out of the floor (or the ceiling, when upside down) for a while, then sink back
 * for the same time, over and over. They hurt only while they are out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SpikeTrap : MapHazard
    {
        int switchTime;

        public SpikeTrap(int switchTime, int x, int y, Game1 g, int dmg) : base(x, y, g)
        {
            this.switchTime = switchTime;
            damage = dmg;
            rec = new Rectangle(x, y, 200, 100);
            timer = switchTime;
        }

        public override void Update()
        {
            base.Update();

            timer--;
            if (timer <= 0)
            {
                timer = switchTime;
                active = !active;
            }

            DamagePlayer();
        }

        public override void Draw(SpriteBatch s)
        {
            if (active)
                s.Draw(game.MapHazards["Spike Trap"], rec, null, Color.White, 0, Vector2.Zero, upsideDown ? SpriteEffects.FlipVertically : SpriteEffects.None, 0);
        }
    }
}
