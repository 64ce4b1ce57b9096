/*
 * Gives the bouncing glob its motion: each update applies gravity, moves it, tests its edge probes
 * against solid platforms and bounces with damping until it has landed enough times or run too
 * long, then spins its sprite. When it stops it is marked dead and its hit box is moved far off to
 * the left so it can no longer touch the player. SetGlob arms it as a poison projectile whose
 * status damage matches its hit damage.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    class PoisonGlob : BouncingGlob
    {
        /// <summary>
        /// Defaults to the asp type.
        /// </summary>
        public PoisonGlob(Type type = Type.asp) : base(type) { }

        public override void Update(List<Platform> plats)
        {
            base.Update(plats);
            PlatformCollisionLogic(plats);
            // Spin keeps running after death; rotation wraps so it stays within 0 to 360 degrees.
            rotation += rotationAmount;
            if (rotation > 360)
            {
                rotation = 0;
            }
            else if (rotation < 0)
            {
                rotation = 360;
            }
        }

        public override void PlatformCollisionLogic(List<Platform> plats)
        {
            // Movement stops once dead or landed; Reset and SetGlob restart it.
            if (!dead && !hitGround)
            {
                timeActive++;
                // Gravity of 0.8 per update, applied before moving.
                velocity.Y+=0.8f;
                position += velocity;
                rec.X = (int)position.X;
                rec.Y = (int)position.Y;
                UpdateRectangles();
                for (int i = 0; i < plats.Count; i++)
                {
                    Platform p = plats[i];
                    // Platforms marked enemy-only are ignored.
                    if (!p.enemyOnly)
                    {
                        // Ceiling bounce only while rising and only on solid platforms: vertical
                        // speed reverses at 70% and sideways speed drops to 70%.
                        if (top.Intersects(p.bottom) && velocity.Y < 0 && !p.Passable)
                        {
                            velocity.Y = -velocity.Y * 0.7f;
                            velocity.X = velocity.X * 0.7f;
                            Sound.PlaySoundEvent(soundObject, "asp_ball_bounce");
                            if (velocity.X < 1.5f && velocity.X > -1.5f)
                            {
                                velocity.X = 0;
                            }
                        }
                        else if (bottom.Intersects(p.top))
                        {
                            // Floor bounce on solid platforms: landing at velocity.Y 10 sends it back up
                            // at 7.5, and velocity.X 4 becomes 3. Any sideways speed between -1.5 and
                            // 1.5 snaps to 0.
                            if (!p.Passable)
                            {
                                timesHitGround++;
                                velocity.Y = -velocity.Y * 0.75f;
                                velocity.X = velocity.X * 0.75f;
                                if (velocity.X < 1.5f && velocity.X > -1.5f)
                                {
                                    velocity.X = 0;
                                }
                                // After maxHitGroundAmount landings the glob stops, records the
                                // platform rectangle and moves its hit box to x -1000 so it no
                                // longer hits the player; the impact sound depends on type.
                                if (timesHitGround >= maxHitGroundAmount)
                                {
                                    velocity.Y = 0;
                                    hitGround = true;
                                    dead = true;
                                    collidingPlatrec = p.Rec;
                                    vitalRec.X = -1000;
                                    if (type == Type.asp)
                                    {
                                        Sound.PlaySoundEvent(soundObject, "asp_spit_hit");
                                    }
                                    else
                                    {
                                        Sound.PlaySoundEvent(soundObject, "cannon_acid_hit");
                                    }
                                }
                                else
                                {
                                    Sound.PlaySoundEvent(soundObject, "asp_ball_bounce");
                                }
                            }
                        }
                        // Side contact reverses sideways speed without damping and is tested even
                        // when a top or bottom contact happened this update.
                        if (rec.Intersects(p.left) || rec.Intersects(p.right))
                        {
                            if (!p.Passable)
                            {
                                Sound.PlaySoundEvent(soundObject, "asp_ball_bounce");
                                velocity.X = -velocity.X;
                            }
                        }
                    }
                }
                // Lifetime cap of 600 updates, after which the glob dies in the air with hitGround
                // left false.
                if (timeActive > 600)
                {
                    velocity.Y = 0;
                    hitGround = false;
                    dead = true;
                    vitalRec.X = -1000;
                } 
            }
        }

        public override void SetGlob(int x, int y, int activeTime, Vector2 vel, float rot, int dam, Vector2 kb, int spd, int level, int poisonTime)
        { 
            // The base call leaves statusEffectTime at 0; it is set to poisonTime below.
            base.SetGlob(x, y, activeTime, vel, rot, dam, kb, spd, level);
            statusEffect = StatusEffect.Poison;
            // Chance set to 100, with poison damage equal to the hit damage.
            statusEffectChance = 100;
            statusEffectDamage = damage;
            statusEffectTime = poisonTime;
        }
    }
}
