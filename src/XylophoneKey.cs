/*
 * Implements a projectile that flies until it times out, hits a wall or touches a target. At that
 * point it becomes a stationary 150x150 explosion that lasts 20 updates, then marks itself dead.
 * As a player projectile, Update refreshes the current map's enemies, interactive objects and boss
 * every update, and CheckEnemyCollisions damages each of them at most once. That check uses the
 * projectile rectangle while flying and the explosion rectangle afterwards. As an enemy
 * projectile, Update itself damages player one and, in co-op, player two. The explosion is not
 * drawn here; only the effects manager's smoke shows it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class XylophoneKey : Projectile
    {
        /// <summary>
        /// Once true, the projectile stops moving and stops drawing. It is set by the end of flight
        /// or by first contact and is never cleared.
        /// </summary>
        private bool exploding;
        /// <summary>
        /// Centered on the projectile's center at the moment it explodes: a 150 square spanning ±75
        /// on each axis.
        /// </summary>
        private Rectangle explosionRec;
        /// <summary>
        /// Counts updates spent exploding; at 20 the projectile unassigns its sound and is marked
        /// dead.
        /// </summary>
        private int timer;
        /// <summary>
        /// Chooses which side gets hurt: true targets enemies, objects and the boss; false targets
        /// the players.
        /// </summary>
        private bool playerProjectile;
        /// <summary>
        /// Assigned only in Update when playerProjectile is true, so CheckEnemyCollisions relies on
        /// Update having filled these first.
        /// </summary>
        private List<Enemy> enemies;
        private Dictionary<string, InteractiveObject> interactiveObjectsInMap;
        private Boss currentBoss;
        private Player owner;
        private bool passiveKey;
        /// <summary>
        /// Passed to CheckSkillRequirements for map objects; the passive-key constructor leaves it
        /// null, and that null is what gets passed.
        /// </summary>
        private Skill ownerSkill;
        /// <summary>
        /// Each target is added after it is damaged, so it is hit at most once over the
        /// projectile's whole life, flight and explosion together.
        /// </summary>
        private List<Enemy> enemiesHitThisAttack;
        private List<Boss> bossesHitThisAttack;
        private List<InteractiveObject> interactiveObjectsThisAttack;

        /// <summary>
        /// Leaves playerProjectile false and the hit lists and owner unset. Only the
        /// enemy-projectile path runs with this constructor, and that path never reads them.
        /// </summary>
        public XylophoneKey(int x, int y, int time, Vector2 vel, float rot, int dam, Vector2 kb, int hitPause, int shake, int spd, ProjType type, int level)
            : base(x, y, time, vel, rot, dam, kb, hitPause, shake, spd, type, level)
        {
        }

        public XylophoneKey(int x, int y, int time, Vector2 vel, float rot, int dam, Vector2 kb, int hitPause, int shake, int spd, ProjType type, bool playerProjectile, Player owner, Skill ownerSkill)
            : base(x, y, time, vel, rot, dam, kb, hitPause, shake, spd, type)
        {
            this.ownerSkill = ownerSkill;
            this.playerProjectile = playerProjectile;
            enemiesHitThisAttack = new List<Enemy>();
            bossesHitThisAttack = new List<Boss>();
            interactiveObjectsThisAttack = new List<InteractiveObject>();
            this.owner = owner;
        }

        public XylophoneKey(int x, int y, int time, Vector2 vel, float rot, int dam, Vector2 kb, int hitPause, int shake, int spd, ProjType type, bool playerProjectile, Player owner, bool passiveKey)
            : base(x, y, time, vel, rot, dam, kb, hitPause, shake, spd, type)
        {
            this.playerProjectile = playerProjectile;
            enemiesHitThisAttack = new List<Enemy>();
            bossesHitThisAttack = new List<Boss>();
            interactiveObjectsThisAttack = new List<InteractiveObject>();
            this.owner = owner;
            this.passiveKey = passiveKey;
        }

        /// <summary>
        /// The target list is checked against the small projectile rectangle in flight and the
        /// explosion area once exploding.
        /// </summary>
        public void CheckEnemyCollisions()
        {
            Rectangle checkRec = rec;

            if (exploding)
                checkRec = explosionRec;

            for (int i = 0; i < enemies.Count; i++)
            {
                float kx2 = 0;
                // An enemy is hit only if it can be hit, is not respawning, has not been hit
                // already by this projectile, and its vital rectangle overlaps the check area.
                if (enemies[i].CanBeHit == true && enemies[i].Respawning == false && enemiesHitThisAttack.Contains(enemies[i]) == false && checkRec.Intersects(enemies[i].VitalRec) == true)
                {
                    // The first contact turns the flight into an explosion. checkRec was captured
                    // before the loop, so the rest of this pass still uses the small rectangle;
                    // the wider area applies from the next update.
                    if (exploding == false)
                    {
                        exploding = true;
                        Sound.PlaySoundEvent(soundObject, "object_explode");
                        explosionRec = new Rectangle(rec.Center.X - (75), rec.Center.Y - (75), 150, 150);
                        Chapter.effectsManager.AddSmokePoof(explosionRec, 3);
                    }

                    // Horizontal knockback takes its sign from the direction of travel: moving
                    // right pushes right, and a zero or negative velocity.X pushes left.
                    if (velocity.X > 0)
                        kx2 = Math.Abs(knockback.X);
                    else
                        kx2 = -Math.Abs(knockback.X);

                    Game1.camera.ShakeCamera(3, cameraShake, false);
                    // Rumble strength is cameraShake / 100 × 10, so a shake of 5 gives 0.5.
                    MyGamePad.SetRumble(3, (cameraShake / (float)100) * 10);
                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(checkRec, enemies[i].VitalRec),
                        facingRight, Skill.SkillEffectType.Impact);
                    enemiesHitThisAttack.Add(enemies[i]);
                    float damageToBeDealt = damage;
                    bool critical = false;

                    // The passive is read from Game1.g.Player. Flying enemies take 1.25 times
                    // damage, truncated, so 10 becomes 12.
                    if (Game1.g.Player.CheckHasPassive("Avian Aggression") == true && enemies[i].enemyTags.Contains(Enemy.EnemyTag.flying) == true)
                    {
                        damageToBeDealt *= 1.25f;
                        damageToBeDealt = (int)damageToBeDealt;
                    }

                    // Next(100) returns 0..99, so a modifier of 25 gives a 25% chance. A critical
                    // deals 1.5 times damage, truncated, and stacks after the flying bonus: 10 →
                    // 12 → 18.
                    if(owner.critChanceModifier > 0 && Game1.randomNumberGen.Next(100) < owner.critChanceModifier)
                    {
                        critical = true;
                        damageToBeDealt *= 1.5f;
                        damageToBeDealt = (int)damageToBeDealt;
                    }

                    enemies[i].TakeHit((int)damageToBeDealt, new Vector2(kx2, knockback.Y),
                        Rectangle.Intersect(checkRec, enemies[i].VitalRec), AttackType.AttackTypes.Fire, AttackType.RangedOrMelee.Ranged, critical);
                    enemies[i].HitPauseTimer = hitPauseTime;
                }
            }

            // Arena rounds keep their own object list. These objects get the same
            // once-per-projectile rule, but no skill-requirement check is made here.
            if (Game1.g.CurrentChapter.state == Chapter.GameState.arena)
            {
                for (int i = 0; i < Game1.g.dwarvesDruidsChallengeManager.currentChallenge.currentRound.interactiveObjects.Count; i++)
                {
                    var obj = Game1.g.dwarvesDruidsChallengeManager.currentChallenge.currentRound.interactiveObjects[i];

                    if(!obj.Finished && !obj.IsHidden && obj.canBeHit && !interactiveObjectsThisAttack.Contains(obj))
                    {
                        if(checkRec.Intersects(obj.VitalRec))
                        {
                            Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(checkRec, obj.VitalRec),
                        facingRight, Skill.SkillEffectType.Impact);
                            obj.TakeHit();
                            interactiveObjectsThisAttack.Add(obj);

                            if (exploding == false)
                            {
                                exploding = true;
                                Sound.PlaySoundEvent(soundObject, "object_explode");
                                explosionRec = new Rectangle(rec.Center.X - (75), rec.Center.Y - (75), 150, 150);
                                Chapter.effectsManager.AddSmokePoof(explosionRec, 3);
                            }
                        }
                    }
                }
            }

            // Map objects also need CheckSkillRequirements(ownerSkill) to pass. Adding or removing
            // dictionary entries while this loop runs would make the enumerator throw.
            foreach (var kvp in interactiveObjectsInMap)
            {
                if (!kvp.Value.Finished && !kvp.Value.IsHidden && kvp.Value.canBeHit && !interactiveObjectsThisAttack.Contains(kvp.Value) && kvp.Value.CheckSkillRequirements(ownerSkill))
                {
                    if (checkRec.Intersects(kvp.Value.VitalRec))
                    {
                        Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(checkRec, kvp.Value.VitalRec),
                                                 facingRight, Skill.SkillEffectType.Impact);
                        kvp.Value.TakeHit();
                        interactiveObjectsThisAttack.Add(kvp.Value);

                        if (exploding == false)
                        {
                            exploding = true;
                            Sound.PlaySoundEvent(soundObject, "object_explode");
                            explosionRec = new Rectangle(rec.Center.X - (75), rec.Center.Y - (75), 150, 150);
                            Chapter.effectsManager.AddSmokePoof(explosionRec, 3);
                        }
                    }
                }
            }

            // BossFight is tested first so currentBoss is only dereferenced during a boss fight.
            // Boss damage gets the critical roll but no flying bonus.
            if (Game1.g.CurrentChapter.BossFight && currentBoss.CanBeHurt && checkRec.Intersects(currentBoss.VitalRec) && !bossesHitThisAttack.Contains(currentBoss))
            {
                float kx2 = 0;

                if (exploding == false)
                {
                    exploding = true;
                    Sound.PlaySoundEvent(soundObject, "object_explode");
                    explosionRec = new Rectangle(rec.Center.X - (75), rec.Center.Y - (75), 150, 150);
                    Chapter.effectsManager.AddSmokePoof(explosionRec, 3);
                }

                if (velocity.X > 0)
                    kx2 = Math.Abs(knockback.X);
                else
                    kx2 = -Math.Abs(knockback.X);

                Game1.camera.ShakeCamera(3, cameraShake, false);
                MyGamePad.SetRumble(3, (cameraShake / (float)100) * 10);
                Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(checkRec, currentBoss.VitalRec),
                    facingRight, Skill.SkillEffectType.Impact);

                float damageToBeDealt = damage;

                bool critical = false;

                if (owner.critChanceModifier > 0 && Game1.randomNumberGen.Next(100) < owner.critChanceModifier)
                {
                    critical = true;
                    damageToBeDealt *= 1.5f;
                    damageToBeDealt = (int)damageToBeDealt;
                }
                currentBoss.TakeHit((int)damageToBeDealt, new Vector2(kx2, knockback.Y), Rectangle.Intersect(checkRec, currentBoss.VitalRec), critical);
                currentBoss.HitPauseTimer = hitPauseTime;
                bossesHitThisAttack.Add(currentBoss);
            }
        }

        public override void Update()
        {
            // The sound object is assigned on the first update; every later update moves it to the
            // projectile's center.
            if (soundObject == null)
            {
                soundObject = Sound.AssignSoundObject(this);
            }
            else
            {
                Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y, 0);
            }

            // Target lists are re-read every update, so the projectile always checks against the
            // map and boss that are current.
            if (playerProjectile == true)
            {
                enemies = Game1.g.CurrentChapter.CurrentMap.EnemiesInMap;
                interactiveObjectsInMap = Game1.g.CurrentChapter.CurrentMap.InteractiveObjects;
                currentBoss = Game1.g.CurrentChapter.CurrentBoss;
            }

            // In flight, position accumulates velocity × speed as floats, and rec takes the truncated
            // whole-pixel position.
            if (exploding == false)
            {
                timeInAir++;
                position += (velocity * speed);
                rec.X = (int)position.X;
                rec.Y = (int)position.Y;

                // Running out of time or touching a wall explodes the projectile in place, with a
                // different sound for each side.
                if (timeInAir >= maxTimeInAir || CheckProjectilesAgainstWalls(rec) == true)
                {
                    exploding = true;
                    explosionRec = new Rectangle(rec.Center.X - (75), rec.Center.Y - (75), 150, 150);
                    Chapter.effectsManager.AddSmokePoof(explosionRec, 3);

                    if (playerProjectile == true)
                        Sound.PlaySoundEvent(soundObject, "object_explode");
                    else
                        Sound.PlaySoundEvent(soundObject, "xylophone_dollar_explode");
                }

                if (playerProjectile == false)
                {
                    // The explosion is triggered when a player who is not invincible overlaps the
                    // projectile. Each player below is then tested for overlap alone;
                    // invincibility was only part of the trigger.
                    if ((Game1.g.Player.CheckIfHit(rec) == true && Game1.g.Player.InvincibleTime <= 0) ||
                        (Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(rec) && Game1.g.Player2.InvincibleTime <= 0))
                    {
                        exploding = true;
                        explosionRec = new Rectangle(rec.Center.X - (75), rec.Center.Y - (75), 150, 150);
                        Chapter.effectsManager.AddSmokePoof(explosionRec, 3);

                        if (playerProjectile == true)
                            Sound.PlaySoundEvent(soundObject, "object_explode");
                        else
                            Sound.PlaySoundEvent(soundObject, "xylophone_dollar_explode");

                        // knockback.X keeps its magnitude but has its sign rewritten in place to
                        // match the direction of travel.
                        if (velocity.X > 0)
                            knockback.X = Math.Abs(knockback.X);
                        else
                            knockback.X = -Math.Abs(knockback.X);

                        if (Game1.g.Player.CheckIfHit(rec) == true)
                        {
                            Game1.g.Player.TakeDamage(damage, level);
                            Game1.g.Player.KnockPlayerBack(knockback, 45);
                            Game1.g.Player.HitPauseTimer = hitPauseTime;
                            Game1.camera.ShakeCamera(3, cameraShake, false);
                            MyGamePad.SetRumble(3, (cameraShake / (float)100) * 10);
                            Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, Game1.g.Player.VitalRec),
                                facingRight, Skill.SkillEffectType.Impact);
                        }

                        if(Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(rec))
                        {
                            Game1.g.Player2.TakeDamage(damage, level);
                            Game1.g.Player2.KnockPlayerBack(knockback, 45);
                            Game1.g.Player2.HitPauseTimer = hitPauseTime;
                            Game1.camera.ShakeCamera(3, cameraShake, false);
                            MyGamePad.SetRumble(3, (cameraShake / (float)100) * 10);
                            Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, Game1.g.Player2.VitalRec),
                                facingRight, Skill.SkillEffectType.Impact);
                        }
                    }
                }

                // Player projectiles check collisions after moving, in the same update.
                if (playerProjectile == true)
                    CheckEnemyCollisions();
            }
            else
            {
                // While exploding, an enemy projectile can hurt players on any of its 20 updates.
                // Players have no hit list, so repeat hits are held off only by the InvincibleTime
                // test in this condition.
                if (playerProjectile == false)
                {
                    if ((Game1.g.Player.CheckIfHit(explosionRec) == true && Game1.g.Player.InvincibleTime <= 0) ||
                        (Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(explosionRec) == true && Game1.g.Player2.InvincibleTime <= 0))
                    {
                        if (velocity.X > 0)
                            knockback.X = Math.Abs(knockback.X);
                        else
                            knockback.X = -Math.Abs(knockback.X);

                        if (Game1.g.Player.CheckIfHit(explosionRec) == true && Game1.g.Player.InvincibleTime <= 0)
                        {
                            Game1.g.Player.TakeDamage(damage, level);
                            Game1.g.Player.KnockPlayerBack(knockback, 45);
                            Game1.g.Player.HitPauseTimer = hitPauseTime;
                            Game1.camera.ShakeCamera(3, cameraShake, false);
                            MyGamePad.SetRumble(3, (cameraShake / (float)100) * 10);
                            Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(explosionRec, Game1.g.Player.VitalRec),
                                facingRight, Skill.SkillEffectType.Impact);
                        }

                        if(Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(explosionRec) == true && Game1.g.Player2.InvincibleTime <= 0)
                        {
                            Game1.g.Player2.TakeDamage(damage, level);
                            Game1.g.Player2.KnockPlayerBack(knockback, 45);
                            Game1.g.Player2.HitPauseTimer = hitPauseTime;
                            Game1.camera.ShakeCamera(3, cameraShake, false);
                            MyGamePad.SetRumble(3, (cameraShake / (float)100) * 10);
                            Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(explosionRec, Game1.g.Player2.VitalRec),
                                facingRight, Skill.SkillEffectType.Impact);
                        }
                    }
                }

                // Player projectiles keep checking during the explosion; the hit lists stop repeat
                // damage to the same target.
                if (playerProjectile == true)
                    CheckEnemyCollisions();

                // timer only advances here, so the 20-update lifetime counts from the moment of
                // the explosion.
                timer++;

                if (timer >= 20)
                {
                    Sound.UnassignSoundObject(soundObject);
                    dead = true;
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            // Rotation pivots around local point (0, 12); nothing is drawn once the projectile
            // explodes.
            if (exploding == false)
                s.Draw(texture, rec, GetSourceRectangle(), Color.White, rotation, new Vector2(0, 12), SpriteEffects.None, 0);
        }
    }
}
