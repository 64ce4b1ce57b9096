/*
 * Runs one thrown bomb per instance. SetUp places and launches it. Each Update then moves it, adds
 * gravity, bounces it off platforms that are not enemy-only, and lets it settle. Once settled it
 * counts down the fuse, and at zero it hurts every player whose hit box meets a square around it,
 * plays the blast and smoke, and calls Reset. Draw renders the current frame of a five-frame
 * strip, rotated by the spin that Update builds from horizontal speed. Instances start dead, so
 * they stay inert until SetUp is called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace CynoNix
{

    /// <summary>
    /// Bouncing bomb projectile that explodes after resting on a platform
    /// </summary>
    public class Poop : Projectile
    {

        bool resting;
        int frame;
        /// <summary>
        /// Fuse length in Update ticks, counted only while resting; SetUp overwrites it.
        /// </summary>
        int timeUntilExplode = 60;
        /// <summary>
        /// Cleared on the first platform hit; while true, timeInAir grows by one each tick.
        /// </summary>
        bool inAir = true;
        /// <summary>
        /// Ticks until the next animation frame: the first advance comes after 3 ticks, later ones
        /// every 5.
        /// </summary>
        int frameDelay = 3;

        public Poop()
            : base(0, 0, -1, Vector2.Zero, 0, 0, Vector2.Zero, 1, 1, -1, ProjType.poop, 1, false)
        {
            // Starts dead so the instance does nothing until SetUp launches it.
            dead = true;
        }

        /// <summary>
        /// Only position, velocity, damage, knockback, level and fuse are set here; resting, inAir
        /// and frame keep whatever values they already had.
        /// </summary>
        public void SetUp(int x, int y, Vector2 vel, int dam, Vector2 kb, int level, int timeToExplode)
        {

            rec.X = x;
            rec.Y = y;
            vitalRec.X = rec.X;
            vitalRec.Y = rec.Y;

            velocity = vel;

            damage = dam;

            knockback = kb;

            this.level = level;

            timeUntilExplode = timeToExplode;

            dead = false;


        }

        public override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// Update method for Projectile
        /// </summary>
        public override void Update()
        {
            UpdateSoundObject();
            // Spin follows horizontal speed, so the bomb stops turning once velocity.X is zeroed on
            // landing.
            rotation += velocity.X * .75f;
            if (rotation == 360)
            {
                rotation = 0;
            }
            frameDelay--;
            if (frameDelay <= 0)
            {
                // Frames run 0 to 4, matching the five 46-pixel columns that Draw reads.
                frame++;
                frameDelay = 5;
                if (frame > 4)
                {
                    frame = 0;
                }
            }
            if( inAir )
            {
                timeInAir++;
            }

            // position keeps the rectangle from before this tick's move.
            position.X = rec.X;
            position.Y = rec.Y;

            // Velocity is truncated to whole pixels, so a speed under 1 moves nothing.
            rec.X += (int)velocity.X;
            rec.Y += (int)velocity.Y;

            velocity.Y += .8f; //gravity

            for (int i = 0; i < Game1.currentChapter.CurrentMap.Platforms.Count; i++)
            {
                Platform plat = Game1.currentChapter.CurrentMap.Platforms[i];
                if (!plat.enemyOnly)
                {
                    // Each platform is split into thin edge strips so floor and ceiling hits are
                    // handled apart from wall hits.
                    Rectangle top = new Rectangle(plat.Rec.X + 5, plat.Rec.Y + 15, plat.Rec.Width - 5, 10);
                    Rectangle left = new Rectangle(plat.Rec.X, plat.Rec.Y + 5, 10, plat.Rec.Height - 3);
                    Rectangle right = new Rectangle(plat.Rec.X + plat.Rec.Width - 10, plat.Rec.Y + 5, 10, plat.Rec.Height - 3);
                    Rectangle bottom = new Rectangle(plat.Rec.X + 5, plat.Rec.Y + plat.Rec.Height - 10, plat.Rec.Width - 5, 10);

                    Rectangle footRec = new Rectangle(rec.X, rec.Y + rec.Height - 25, rec.Width, 10);
                    Rectangle headRec = new Rectangle(rec.X + 5, rec.Y, rec.Width, 10);

                    //foot collision
                    if (footRec.Intersects(top))
                    {
                        if( inAir )
                        {
                            inAir = false;
                        }
                        // Example: falling at velocity.Y = 6 lifts rec.Y by 3 and leaves velocity.Y = -3,
                        // while velocity.X is halved.
                        rec.Y -= (int)(velocity.Y * .5f);

                        velocity.Y = -velocity.Y * .5f;
                        velocity.X = velocity.X * .5f;

                        // The thresholds test the already halved speeds: a landing at velocity.Y = 2.5
                        // becomes -1.25, which is under 1.5, so the bomb settles with velocity.Y = 0.
                        Vector2 velCap = velocity;
                        if( Math.Abs(velCap.X) < 1.5f )
                        {
                            velocity.X = 0;
                        }
                        if( Math.Abs(velCap.Y) < 1.5f )
                        {
                            Sound.PlaySoundEvent(soundObject, "frankenbat_bomb_fuse");
                            // Nothing in Update clears resting, so the fuse keeps counting even if
                            // the bomb moves again.
                            resting = true;
                            velocity.Y = 0;
                        }
                        if (velocity.Y != 0)
                        {
                            Sound.PlaySoundEvent(soundObject, "frankenbat_bomb_bounce");
                        }
                    }

                    // Every overlapping wall strip flips velocity.X, so two strips hit in the same tick
                    // cancel each other out.
                    if (rec.Intersects(left) || rec.Intersects(right))
                    {
                        velocity.X = -velocity.X;
                    }

                }
            }

            if (resting)
            {
                timeUntilExplode--;
                // Fires on each of the last ticks below 3, not just once.
                if (timeUntilExplode < 3)
                {
                    Sound.PlaySoundEvent(soundObject, "frankenbat_bomb_fuse_stop");
                }
                if (timeUntilExplode <= 0)
                {
                    //explode
                    if (Game1.g.Player.CheckIfHit(new Rectangle(rec.X + rec.Width / 2 - 105, rec.Y + rec.Height / 2 - 105, 210, 210)) && Game1.g.Player.InvincibleTime <= 0)
                    {
                        Game1.g.Player.TakeDamage(damage, level, DamageType.normal);
                        
                        // Knockback pushes away from the bomb: a bomb left of the player's centre
                        // sends them right and upward.
                        if( rec.Center.X < Game1.g.Player.VitalRec.Center.X )
                        {
                            Game1.g.Player.KnockPlayerBack(new Vector2(25f, -8f), 45);
                        }
                        else
                        {
                            Game1.g.Player.KnockPlayerBack(new Vector2(-25f, -8f), 45);
                        }
                        Game1.g.Player.HitPauseTimer = 3;
                        Game1.camera.ShakeCamera(3, 5f, false);
                        MyGamePad.SetRumble(3, (cameraShake / 100f) * 10f);
                        Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, Game1.g.Player.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0);
                    }

                    // Player2 gets the same checks and effects, independently of the first player.
                    if (Game1.g.coOpMode)
                    {
                        if (Game1.g.Player2.CheckIfHit(new Rectangle(rec.X + rec.Width / 2 - 105, rec.Y + rec.Height / 2 - 105, 210, 210)) && Game1.g.Player2.InvincibleTime <= 0)
                        {
                            Game1.g.Player2.TakeDamage(damage, level, DamageType.normal);

                            if (rec.Center.X < Game1.g.Player2.VitalRec.Center.X)
                            {
                                Game1.g.Player2.KnockPlayerBack(new Vector2(25f, -8f), 45);
                            }
                            else
                            {
                                Game1.g.Player2.KnockPlayerBack(new Vector2(-25f, -8f), 45);
                            }
                            Game1.g.Player2.HitPauseTimer = 3;
                            Game1.camera.ShakeCamera(3, 5f, false);
                            MyGamePad.SetRumble(3, (cameraShake / 100f) * 10f);
                            Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, Game1.g.Player2.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0);
                        }
                    }

                    Sound.PlaySoundEvent(soundObject, "frankenbat_bomb_explode");
                    // The smoke square is centred horizontally but sits 20 pixels above the bomb's
                    // centre.
                    Chapter.effectsManager.AddSmokePoof(new Rectangle(rec.X + rec.Width / 2 - 75, rec.Y + rec.Height / 2 - 95, 150, 150), 3, null);
                    Reset();
                }
            }

        }

        /// <summary>
        /// Draws Single Projectile
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            // rotation is kept in degrees and turned to radians here; the source rectangle steps
            // 46 pixels per frame along a row starting at y 48.
            s.Draw(texture, rec, new Rectangle(46 * frame, 48, 46, 67), Color.White, MathHelper.ToRadians(rotation), new Vector2(rec.Width / 2, rec.Height / 2), SpriteEffects.None, 0f);
        }
    }
}
