/*
 * A breakable wall with two looks cut from one sheet: the intact 87-wide slab at x 0 and a
 * 241-wide rubble frame at x 174, plus an 87-wide damage overlay at x 87 that is drawn on top at a
 * fading alpha. Each hit flashes the overlay and plays an optional damage sound. The hit that
 * brings health to zero switches the wall to rubble, widens its bounds and plays the destroy
 * sound, and Update then keeps the rubble wide and passable.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class BreakableWall : BreakableObject
    {
        float redDamageAlpha;
        string soundName = "none";

        public BreakableWall(Game1 g, int x, int y, int health, Texture2D s, bool facingRight, string soundName = "none")
            : base(g, x, y, s, false, health, 0, 0, false, false)
        {
            rec = new Rectangle(x, y, 87, 379);
            this.facingRight = facingRight;
            vitalRec = rec;
            frameState = 0;
            this.soundName = soundName;
        }

        public override Rectangle GetSourceRec()
        {
            if (frameState == 0) return new Rectangle(0, 0, 87, 379);
            else if (frameState == 1) return new Rectangle(174, 0, 241, 379);
            return new Rectangle();
        }

        public override void Update()
        {
            base.Update();

            // This fades the hit flash from 1 to zero over about 25 updates.
            if (redDamageAlpha > 0) redDamageAlpha -= 0.04f;

            if (frameState == 1 && rec.Width != 241) rec.Width = 241;
            if (frameState == 1 && passable == false) passable = true;
        }

        public override void TakeHit(int damage = 1)
        {
            // Hits are ignored once the wall is broken, so health and sounds stop changing after
            // frameState becomes 1.
            if (frameState != 1)
            {
                base.TakeHit(damage);
                redDamageAlpha = 1;

                if(health == 0)
                {
                    rec.Width = 241;
                    finished = true;
                    frameState = 1;
                    // Event names are built from the prefix, so a wall made with "stone" plays
                    // stone_destroy here and stone_damage below, while "none" plays nothing.
                    if (soundName != "none")
                        Sound.PlaySoundEvent(soundObject, soundName + "_destroy");
                }
                else
                {
                    if (soundName != "none")
                        Sound.PlaySoundEvent(soundObject, soundName + "_damage");
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (!isHidden)
            {
                if (facingRight)
                {
                    s.Draw(sprite, rec, GetSourceRec(), Color.White);
                    s.Draw(sprite, rec, new Rectangle(87, 0, 87, 379), (Color.White * redDamageAlpha));
                }
                else
                {
                    s.Draw(sprite, rec, GetSourceRec(), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    s.Draw(sprite, rec, new Rectangle(87, 0, 87, 379), (Color.White * redDamageAlpha), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }
            }
        }
    }
}
