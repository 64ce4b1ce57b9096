/*
 * Models a missile that speeds up in flight, sticks to the first platform it touches and then
 * explodes over a large area after a delay. The state field drives every step. In flying, each
 * update checks players and platforms; in stuck, each update only counts down. In exploding,
 * players are checked against an enlarged hit box while the explosion animation plays. Camera
 * shake, both on sticking and on exploding, is scaled by the first player's distance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TrollMissile : Projectile
    {
        public enum State
        {
            flying,stuck,exploding
        };
        public State state;
        /// <summary>
        /// Set only when a stuck missile detonates, and used as the drawing area of the explosion.
        /// </summary>
        Rectangle explodeRec;
        /// <summary>
        /// A strip as wide as the hit box, used to detect platforms.
        /// </summary>
        Rectangle checkPlatRec;
        int explosionTimer;
        /// <summary>
        /// A missile still flying after this many updates explodes in midair.
        /// </summary>
        int timeInAirBeforeExplode = 160;
        public TrollMissile(int x, int y, int time, Vector2 vel, int dam, Vector2 kb, int spd, int level)
            : base(x, y, time, vel, 0, dam, kb, 1, 1, spd, ProjType.poop, level, false)
        {
            rec = new Rectangle(x, y, 171, 169);
            vitalRec = new Rectangle(rec.X + 34, rec.Y + 36, 67, 81);
            checkPlatRec = new Rectangle(vitalRec.X, vitalRec.Y - 40, vitalRec.Width, 40);
            // Initial knockback is velocity times speed; during flight it is recomputed every
            // update.
            knockback = vel * speed;
            // A horizontal velocity of zero counts as facing right.
            facingRight = vel.X >= 0;
            maxTimeInAir = 10000000;
            piercing = true;
        }

        public override void Update()
        {
            // The base update runs before the state logic on every update.
            base.Update();
            switch (state)
            {
                case State.flying:
                    if (timeInAir > timeInAirBeforeExplode)
                    {
                        // The stuck case's detonation runs on the next update.
                        state = State.stuck;
                        explosionTimer = 80;
                        // Zeroing velocity stops the missile where it is.
                        velocity = Vector2.Zero;
                    }
                    else
                    {
                        // Accelerates by 0.5 percent per update, which is about 1.65 times the
                        // starting speed after 100 updates.
                        velocity *= 1.005f;
                        // The hit box sits at the nose, which is on the right or the left of the
                        // sprite depending on facing.
                        if (facingRight)
                        {
                            vitalRec.X = rec.X + 95;
                        }
                        else
                        {
                            vitalRec.X = rec.X + 6;
                        }
                        vitalRec.Y = rec.Y + 82;
                        checkPlatRec.X = vitalRec.X;
                        checkPlatRec.Y = vitalRec.Y;
                        // Knockback grows with current velocity: 13.5 plus each velocity
                        // component.
                        knockback = new Vector2(13.5f + velocity.X, 13.5f + velocity.Y);
                        CheckPlayerCollisions();
                        foreach (Platform p in Game1.g.CurrentChapter.CurrentMap.Platforms)
                        {
                            // Platforms flagged enemyOnly are ignored.
                            if (!p.enemyOnly)
                            {
                                if (checkPlatRec.Intersects(p.Rec))
                                {
                                    // A solid platform catches the missile anywhere it touches. A
                                    // passable platform catches it only when the strip touches the
                                    // platform's top; && binds tighter than || here.
                                    if (p.Passable && checkPlatRec.Intersects(p.top) || !p.Passable)
                                    {
                                        state = State.stuck;
                                        velocity = Vector2.Zero;
                                        // Moving the hit box far off to the left keeps a stuck
                                        // missile from hitting anyone before it explodes.
                                        vitalRec.X = -1000;
                                        // Shake falls off with distance: 1000 divided by the
                                        // distance, set to 0 below 1, capped at 3, then doubled.
                                        // Example: at 400 pixels the value is 2.5, giving 5; at
                                        // 1500 pixels it is 0.67, giving no shake.
                                        float shakeNum = 1000 / Vector2.Distance(new Vector2(rec.Center.X, rec.Center.Y), new Vector2(Game1.g.Player.Rec.Center.X, Game1.g.Player.Rec.Center.Y));
                                        if (shakeNum < 1)
                                        {
                                            shakeNum = 0;
                                        }
                                        if (shakeNum > 3)
                                        {
                                            shakeNum = 3;
                                        }
                                        shakeNum *= 2;
                                        Game1.g.Camera.ShakeCamera(3, shakeNum, false);
                                        Sound.PlaySoundEvent(soundObject, "patroll_missile_stuck");
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case State.stuck:
                    explosionTimer++;
                    // Detonates on the 81st update after the missile sticks.
                    if (explosionTimer > 80)
                    {
                        state = State.exploding;
                        // The explosion hits a 200 by 200 square centered on the missile but is
                        // drawn over a 400 by 305 area.
                        vitalRec = new Rectangle(rec.Center.X - 100, rec.Center.Y - 100, 200, 200);
                        explodeRec = new Rectangle(rec.Center.X - 200, rec.Center.Y - 150, 400, 305);
                        knockback = new Vector2(15, -8);
                        Sound.PlaySoundEvent(soundObject, "object_explode");
                        
					    // Same falloff as sticking with larger numbers: 2000 divided by the
					    // distance, 0 below 1, capped at 6, then tripled. Example: at 500 pixels
					    // the value is 4, giving 12.
					    float shakeNum = 2000 / Vector2.Distance(new Vector2(rec.Center.X, rec.Center.Y), new Vector2(Game1.g.Player.Rec.Center.X, Game1.g.Player.Rec.Center.Y));
                        if (shakeNum < 1)
                        {
                            shakeNum = 0;
                        }
                        if (shakeNum > 6)
                        {
                            shakeNum = 6;
                        }
                        shakeNum *= 3;
                        Game1.g.Camera.ShakeCamera(5,shakeNum,false);
                    }
                    break;
                case State.exploding:
                    // Players are checked on every update of the animation, using the hit box set
                    // at detonation.
                    CheckPlayerCollisions();
                    // Advances a frame every 5 updates over 6 frames, and clears the sound object
                    // when the helper returns true.
                    if (HelperMethods.UpdateAnimation(ref frameTimer, 5, ref moveframe, 6))
                    {
                        ClearSoundObject();
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            switch (state)
            {
                case State.stuck:
                    s.Draw(Game1.g.EnemySpriteSheets["missile2"], rec, null, Color.White, 0.0f, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0.0f);
                    break;
                case State.flying:
                    s.Draw(Game1.g.EnemySpriteSheets["missile"], rec, null, Color.White, 0.0f, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0.0f);
                    break;
                case State.exploding:
                    // Explosion frames are 400 by 300 cells laid out in one row of the shared
                    // effects sheet.
                    s.Draw(EffectsManager.deathSpriteSheet, explodeRec, new Rectangle(moveframe * 400, 1216, 400, 300), Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
                    break;
            }
        }
    }
}
