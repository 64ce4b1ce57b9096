/*
 * Draws a breakable stone guard statue and tracks its damage through three sprite frames: intact,
 * cracked and rubble. TakeHit lowers health, plays a hit or destroy sound and sets a red flash to
 * full strength. Update fades that flash and, the first time health reaches zero, bursts smoke,
 * shakes the camera and marks the statue finished. Draw picks the frame from health and finished,
 * then lays the fading flash frame over it until the statue breaks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class LitGuardStatue : BreakableObject
    {
        private Player player;
        private float redDamageAlpha;
        public LitGuardStatue(Game1 g, int x, int y, Texture2D s, bool facingRight) : base(g, x, y, s, true, 10, 0) 
        {
            rec = new Rectangle(x, y, 325, 369);
            this.facingRight = facingRight;
            // The hit area is a narrower strip inside the 325 by 369 frame, 117 pixels from its
            // left edge and 80 pixels wide.
            vitalRec = new Rectangle(rec.X + 117, rec.Y + 13, 80, 322);
            player = Game1.g.Player;
        }

        public override Rectangle GetSourceRec()
        {
            // Integer division sets the thresholds: with maxHealth 10, half is 5, so health 6 to
            // 10 shows the intact frame and 5 or below shows the cracked frame.
            if(health > maxHealth / 2)
            {
                return new Rectangle(0, 0, 325, 369);
            }
            if(finished == false)
            {
                return new Rectangle(325, 0, 325, 369);
            }
            return new Rectangle(975, 0, 325, 369);
        }

        public override void Update()
        {
            if (!finished)
            {

                if (redDamageAlpha > 0.0f)
                {
                    // The flash starts at 1.0 and falls by 0.04 each update, so it fades out in
                    // about 25 updates.
                    redDamageAlpha -= 0.04f;
                }

                // Setting finished here means the smoke and camera shake happen only once, even
                // though health stays at or below zero.
                if (health <= 0 && !finished)
                {
                    // The 350 by 350 smoke box is centred on the statue horizontally but sits
                    // lower than centre, from 125 above to 225 below it.
                    Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(rec.Center.X - 175, rec.Center.Y - 125, 350, 350), 2);
                    game.Camera.ShakeCamera(5, 15);
                    finished = true;
                }
            }
            else
            {
                frameState = 2;
            }

            base.Update();
        }

        public override void TakeHit(int damage = 1)
        {

            // A damage of zero or less does nothing: no sound and no flash.
            if(damage > 0)
            {
                // Health only goes down while it is above zero, so a finishing hit can push it
                // below zero only once.
                if(health > 0)
                {
                    health -= damage;
                }

                if (health > 0)
                {
                    Sound.PlaySoundEvent(soundObject, "object_breakable_stone_large_hit");
                }
                else
                {
                    Sound.PlaySoundEvent(soundObject, "object_breakable_stone_large_destroy");

                }

                // The flash is reset even on the destroying hit, but Draw stops showing it once
                // the statue is finished.
                redDamageAlpha = 1.0f;
            }

        }

        public override void Draw(SpriteBatch s)
        {
            if (!isHidden)
            {
                base.Draw(s);

                SpriteEffects spriteEffect = facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally;

                s.Draw(sprite, rec, GetSourceRec(), Color.White, 0.0f, Vector2.Zero, spriteEffect, 0);

                // Each flash frame matches the frame under it: the one at x 1300 for intact and
                // the one at x 650 for cracked.
                if(finished == false)
                {
                    if (health > maxHealth / 2)
                    {
                        s.Draw(sprite, rec, new Rectangle(1300, 0, 325, 369), Color.White * redDamageAlpha, 0.0f, Vector2.Zero, spriteEffect, 0);
                    }
                    else
                    {
                        s.Draw(sprite, rec, new Rectangle(650, 0, 325, 369), Color.White * redDamageAlpha, 0.0f, Vector2.Zero, spriteEffect, 0);
                    }
                }
            }
        }
    }
}
