/*
 * Implements a breakable machine that plays a positional looping sound while alive and cycles
 * three animation frames. After each hit it shows a flinch frame. TakeHit lowers health and starts
 * the flinch timer. Update turns that state into effects: when health reaches zero it stops the
 * loop, puffs smoke, plays an explosion and gives the player the "Vacuum Motor" story item exactly
 * once, because it sets finished. Draw picks the animation or flinch cell and flips it when the
 * machine faces left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DestroyableGhostSucker : BreakableObject
    {
        private float redDamageAlpha;
        private int frame;
        private int frameDelay = 5;
        private int flinchTimer;

        public DestroyableGhostSucker(Game1 g, int x, int y, Texture2D s, int hlth) : base(g, x, y, s, true, hlth, false, false)
        {
            // The drawn rectangle matches one 363x166 sprite cell; the hit area is a 100-wide
            // slice that Update keeps 40 pixels in from the left edge.
            rec = new Rectangle(x, y, 363,166);
            vitalRec = new Rectangle(rec.X, rec.Y, 100, 166);
        }

        public override Rectangle GetSourceRec()
        {
            if(frameState == 0)
            {
                return new Rectangle(0, 0, 268, 225);
            }

            // frameState is forced to 1 once the machine is finished or hidden, which selects the
            // cell at x 536.
            return new Rectangle(536, 0, 268, 225);
        }

        public override void StopSound()
        {
            base.StopSound();
            Sound.PlaySoundEvent(soundObject, "object_ghost_sucker_loop_stop");
        }

        public override void Update()
        {
            if (!finished && !isHidden)
            {
                // The sound object is assigned on the first live update, so the loop starts only
                // when the machine first updates while visible.
                if (soundObject == null)
                {
                    soundObject = Sound.AssignSoundObject(this);
                    Sound.PlaySoundEvent(soundObject, "object_ghost_sucker_loop_start");
                }
                else
                {
                    Sound.UpdateSoundObjectPosition(soundObject, vitalRec.Center.X, vitalRec.Center.Y, 0);
                }

                if (flinchTimer > 0)
                    flinchTimer--;

                // The first frame change waits 5 updates and each later one waits 3, cycling
                // frames 0, 1, 2.
                frameDelay--;

                if (frameDelay <= 0)
                {
                    frame++;
                    frameDelay = 3;

                    if (frame > 2)
                    {
                        frame = 0;
                    }
                }

                // The hit area is repositioned every update so it follows rec if the machine is
                // moved.
                vitalRec.X = rec.X + 40;
                vitalRec.Y = rec.Y;

                if (redDamageAlpha > 0)
                    redDamageAlpha -= 0.04f;

                // Setting finished inside this block means the smoke, sound and story item happen
                // only once, even if health stays at or below zero.
                if (health <= 0 && !finished)
                {
                    StopSound();
                    Chapter.effectsManager.AddSmokePoof(new Rectangle(vitalRec.Center.X - (115), vitalRec.Center.Y - (115), 230, 230), 3);
                    Sound.PlaySoundEventForPlayer("object_explode");
                    finished = true;
                    Game1.g.Player.AddStoryItem("Vacuum Motor", "a Vacuum Motor");
                }
            }
            else
            {
                // Once the machine is finished or hidden, the damage tint is cleared and
                // frameState is forced to 1 on every update.
                redDamageAlpha = 0;
                frameState = 1;

            }

            base.Update();
            
        }

        public override void TakeHit(int damage = 1)
        {
            // Hits are ignored once health is at or below zero, and so is damage that is not
            // positive. Overkill can push health below zero, which Update treats the same as zero.
            if (health > 0 && damage > 0)
            {
                if (health > 0)
                {
                    Sound.PlaySoundEvent(soundObject, "object_ghost_sucker_damage");
                }

                health -= damage;
            }

            // For 15 updates after a hit, Draw shows the fourth cell at x 1089 (3 × 363) instead
            // of the running animation.
            if(damage > 0)
                flinchTimer = 15;
        }

        public override void Draw(SpriteBatch s)
        {
            // Nothing is drawn while the sprite is Game1.whiteFilter.
            if (!isHidden && !finished && sprite != Game1.whiteFilter)
            {
                if (flinchTimer <= 0)
                {
                    if (facingRight)
                    {
                        s.Draw(sprite, rec, new Rectangle(363 * frame, 0, 363, 166), Color.White);
                    }
                    else
                    {
                        s.Draw(sprite, rec, new Rectangle(363 * frame, 0, 363, 166), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    }
                }
                else
                {
                    if (facingRight)
                    {
                        s.Draw(sprite, rec, new Rectangle(1089, 0, 363, 166), Color.White);
                    }
                    else
                    {
                        s.Draw(sprite, rec, new Rectangle(1089, 0, 363, 166), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    }
                }
            }
        }
    }
}
