/*
 * A jet of fire that burns for onTime updates and goes out for offTime updates, in turn. With random
 * timers each turn lasts somewhere around the given time. It burns the player while lit; upside
 * down it shoots from the ceiling, and its base can be drawn as a plain vent or as lava.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MapFire : MapHazard
    {
        public enum BaseType { vent, lava }
        public BaseType baseType = BaseType.vent;
        public bool randomFireTimers;

        int onTime, offTime;
        bool flip, hasBase;
        Rectangle baseRec;

        public MapFire(int onTime, int offTime, int x, int y, Game1 g, int dmg, bool startLit, bool flip, bool hasBase, bool tall = false)
            : base(x, y, g)
        {
            this.onTime = onTime;
            this.offTime = offTime;
            this.flip = flip;
            this.hasBase = hasBase;
            damage = dmg;
            damageType = DamageType.fire;
            rec = new Rectangle(x, y, 150, tall ? 800 : 300);
            active = startLit;
            timer = startLit ? onTime : offTime;
        }

        public override void Update()
        {
            base.Update();

            timer--;
            if (timer <= 0)
            {
                active = !active;
                int time = active ? onTime : offTime;
                if (randomFireTimers)
                    time = Game1.randomNumberGen.Next(time / 2, time * 3 / 2 + 1);
                timer = time;
            }

            DamagePlayer();
        }

        public override void Draw(SpriteBatch s)
        {
            SpriteEffects effect = (upsideDown ? SpriteEffects.FlipVertically : SpriteEffects.None) | (flip ? SpriteEffects.FlipHorizontally : SpriteEffects.None);

            if (active)
                s.Draw(game.MapHazards["Fire"], rec, null, Color.White, 0, Vector2.Zero, effect, 0);

            if (hasBase)
            {
                baseRec = new Rectangle(rec.X, upsideDown ? rec.Y : rec.Bottom - 20, rec.Width, 20);
                s.Draw(Game1.whiteFilter, baseRec, baseType == BaseType.lava ? Color.OrangeRed : Color.DimGray);
            }
        }
    }
}
