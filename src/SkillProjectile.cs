/*
 * A shot, trap or strike released by a skill. It flies along a fixed velocity until its time runs
 * out or it meets a wall, and hits enemies, bosses and interactive objects it overlaps (through
 * the overridable CheckIfCanHit.../CheckPierce/SetKnockback steps), rolling its status effect.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Each frame, Update refreshes the target lists from the current map, moves the shot, tests
    /// hits, then checks time and walls. Any shot type can override Update, Draw, CheckCollisions
    /// and the hit rules.
    /// </summary>
    public class SkillProjectile
    {
        public Texture2D texture;
        public Rectangle rec, sourceRectangle;
        public Vector2 floatPosition, normalizedVelocity, knockback;
        public float rotation, damage, statusEffectChance, poisonDamageMultiplier;
        public int speed, hitPauseTime, cameraShake, shakeTime, timeInAir, maxTimeInAir, moveframe, frameTimer;
        /// <summary>
        /// The shot plays at most two hit sounds over its whole life, however many targets it
        /// strikes.
        /// </summary>
        public int pierceAmount, hitSoundsLeftThisAttack = 2, damageToObjects, statusEffectTime;
        public float fireTickBetweenDamage = 60;
        public bool piercingShot, facingRight, dead, hasHitEnemy;
        public string hitSoundName, skillName;
        public AttackType.AttackTypes skillType;
        public AttackType.RangedOrMelee rangedOrMelee;
        public Skill.SkillEffectType skillEffectType;
        public Skill.StatusEffect statusEffect;
        public WwiseSoundObject soundObject;
        public Game1 game;
        public Player owner;
        public Skill ownerSkill;

        public List<Enemy> enemies = new List<Enemy>();
        public Dictionary<string, InteractiveObject> interactiveObjectsInMap = new Dictionary<string, InteractiveObject>();
        public Boss currentBoss, secondBoss;
        public List<Enemy> enemiesHitThisAttack = new List<Enemy>();
        public List<Boss> bossesHitThisAttack = new List<Boss>();
        public List<InteractiveObject> interactiveObjectsThisAttack = new List<InteractiveObject>();

        /// <summary>
        /// The status-effect fields are not parameters here. The owning skill sets them after
        /// construction, and they are read on every enemy or boss hit.
        /// </summary>
        public SkillProjectile(Texture2D tex, Rectangle r, int time, Vector2 normVel, float rot, float dam, Vector2 kb, int hitPause, int shake, int shakeTime,
            int spd, Game1 g, bool piercing, int pierceAmount, Rectangle sourceRec, bool facingRight, AttackType.AttackTypes type, AttackType.RangedOrMelee rom,
            string hitSoundName, int damageToObjects, string skillName, Player owner, Skill ownerSkill)
        {
            texture = tex;
            rec = r;
            // Position is kept as floats so fractional steps add up: a velocity of (0.7, 0.7) at
            // speed 5 moves 3.5 pixels a frame, which the integer rectangle alone would lose.
            floatPosition = new Vector2(r.X, r.Y);
            maxTimeInAir = time;
            normalizedVelocity = normVel;
            rotation = rot;
            // The damage passed in is a multiplier on the owner's strength, as a skill's own hits
            // take it (Shocking Statements' bolts, Reaching Out's hands).
            damage = dam * owner.totalStrength;
            knockback = kb;
            hitPauseTime = hitPause;
            cameraShake = shake;
            this.shakeTime = shakeTime;
            speed = spd;
            game = g;
            piercingShot = piercing;
            this.pierceAmount = pierceAmount;
            sourceRectangle = sourceRec;
            this.facingRight = facingRight;
            skillType = type;
            rangedOrMelee = rom;
            this.hitSoundName = hitSoundName;
            this.damageToObjects = damageToObjects;
            this.skillName = skillName;
            this.owner = owner;
            this.ownerSkill = ownerSkill;
        }

        public bool Dead { get { return dead; } }

        public virtual void Update()
        {
            UpdateSoundObjects();
            // Targets are refreshed before moving so that collisions use the current map's
            // enemies, objects and bosses.
            UpdateTargetLists();

            // timeInAir is raised before the limit test, so a maxTimeInAir of 30 ends the shot on
            // its 30th Update.
            timeInAir++;
            floatPosition += normalizedVelocity * speed;
            rec.X = (int)floatPosition.X;
            rec.Y = (int)floatPosition.Y;
            // Collisions are tested before the wall and time check, so a shot that reaches a wall
            // still hits whatever it overlaps on that frame.
            CheckCollisions();

            if (timeInAir >= maxTimeInAir || CheckProjectilesAgainstWalls(rec))
            {
                dead = true;
                Sound.UnassignSoundObject(soundObject);
            }
        }

        public virtual void Draw(SpriteBatch s)
        {
            if (!dead)
            {
                s.Draw(texture, rec, sourceRectangle, Color.White, rotation, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }

        public void UpdateSoundObjects()
        {
            // The first call only obtains a sound object. Later calls move it to the shot's
            // centre, and Update releases it when the shot dies.
            if (soundObject == null)
                soundObject = Sound.AssignSoundObject(this);
            else
                Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y);
        }

        public void UpdateTargetLists()
        {
            enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;
            interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
            currentBoss = game.CurrentChapter.CurrentBoss;
            secondBoss = game.CurrentChapter.SecondBoss;
        }

        public void PlayRandomHitSound(Rectangle? hitRec = null)
        {
            // The counter is never reset, so only the first two hits this shot lands make a sound.
            if (hitSoundsLeftThisAttack > 0)
            {
                hitSoundsLeftThisAttack--;
                Sound.PlaySoundEvent(soundObject, hitSoundName);
            }
        }

        public void CalculateBoostDamage(ref float damage)
        {
            if (ownerSkill != null)
                ownerSkill.CalculateBoostDamage(ref damage);
        }

        public bool CheckProjectilesAgainstWalls(Rectangle r)
        {
            foreach (Platform p in game.CurrentChapter.CurrentMap.Platforms)
            {
                // Only solid platforms stop a shot. Passable platforms and enemy-only platforms
                // let it through.
                if (!p.Passable && !p.enemyOnly && r.Intersects(p.Rec))
                    return true;
            }
            return false;
        }

        #region Hit rules (overridden by shots that keep their own hit lists)
        public virtual bool CheckIfCanHitEnemy(Enemy en, Rectangle r)
        {
            // The same hit rules also gate CheckHarmlessCollisions. A target already in
            // enemiesHitThisAttack is skipped, so a piercing shot cannot hit the same enemy twice.
            return en.CanBeHit && !en.Respawning && !enemiesHitThisAttack.Contains(en) && r.Intersects(en.VitalRec);
        }

        public virtual bool CheckIfCanHitObject(InteractiveObject intObj, Rectangle r)
        {
            // Objects are hit only when this shot does object damage and has an owning skill that
            // the object's skill requirements accept.
            return !intObj.Finished && !intObj.IsHidden && intObj.canBeHit && !interactiveObjectsThisAttack.Contains(intObj) && damageToObjects > 0
                && ownerSkill != null && intObj.CheckSkillRequirements(ownerSkill) && r.Intersects(intObj.VitalRec);
        }

        public virtual bool CheckIfCanHitBoss(Boss currentBoss, Rectangle r)
        {
            // Bosses can be hit only while the chapter is in a boss fight.
            return game.CurrentChapter.BossFight && currentBoss.CanBeHurt && !bossesHitThisAttack.Contains(currentBoss) && r.Intersects(currentBoss.VitalRec);
        }

        /// <summary>
        /// Records the target so this shot does not hit it again, and spends one pierce; a shot
        /// that does not pierce, or runs out of pierces, is finished.
        /// </summary>
        public virtual void CheckPierce(object obj)
        {
            if (obj is Enemy)
                enemiesHitThisAttack.Add(obj as Enemy);
            else if (obj is Boss)
                bossesHitThisAttack.Add(obj as Boss);
            else if (obj is InteractiveObject)
                interactiveObjectsThisAttack.Add(obj as InteractiveObject);

            // A piercing shot with pierceAmount 3 dies on its third hit. With pierceAmount 0 or
            // less, it dies on its first hit, like a non-piercing shot.
            if (piercingShot)
            {
                pierceAmount--;
                if (pierceAmount <= 0)
                    dead = true;
            }
            else
            {
                dead = true;
            }
        }

        /// <summary>
        /// Horizontal knockback pointing away from the shot.
        /// </summary>
        public virtual float SetKnockback(object en)
        {
            Rectangle targetRec = en is Enemy ? (en as Enemy).VitalRec : en is Boss ? (en as Boss).VitalRec : (en as InteractiveObject).VitalRec;
            // The sign follows which side the target is on. A shot centred at x 100 against a
            // target centred at 150 pushes right by |knockback.X|, and equal centres also push
            // right.
            return rec.Center.X <= targetRec.Center.X ? Math.Abs(knockback.X) : -Math.Abs(knockback.X);
        }
        #endregion

        #region Collisions
        public virtual void CheckCollisions()
        {
            CheckCollisions(rec);
        }

        public void CheckCollisions(Rectangle hitRec)
        {
            CheckCollisions(hitRec, hitRec);
        }

        /// <summary>
        /// Tests hitRec against every target; damageRec places the hit effects. A knockback range
        /// replaces the fixed knockback with a random one per target.
        /// </summary>
        public void CheckCollisions(Rectangle hitRec, Rectangle damageRec, RandomizedKnockbackRange? randomizedKnockback = null)
        {
            // Setting dead inside CheckPierce does not stop these loops, so every target the shot
            // overlaps on this frame is still processed.
            for (int i = 0; i < enemies.Count; i++)
            {
                Enemy enemy = enemies[i];
                if (!CheckIfCanHitEnemy(enemy, hitRec))
                    continue;

                Rectangle collision = Rectangle.Intersect(damageRec, enemy.VitalRec);
                // Shake, effects and hit pause are applied once per target hit, so striking two
                // enemies at once shakes twice.
                ShakeOnHit();
                Chapter.effectsManager.AddDamageFX(collision, facingRight, skillEffectType);

                float damageDealt = damage;
                if (game.Player.CheckHasPassive("Avian Aggression") && enemy.enemyTags.Contains(Enemy.EnemyTag.flying))
                    damageDealt = (int)(damageDealt * 1.25f);
                bool criticalHit;
                damageDealt = FinalDamage(damageDealt, out criticalHit);

                enemy.TakeHit((int)damageDealt, GetKnockback(enemy, randomizedKnockback), collision, skillType, rangedOrMelee, criticalHit);
                // Both the enemy and the owner freeze for the same hit-pause time.
                enemy.HitPauseTimer = hitPauseTime;
                owner.HitPauseTimer = hitPauseTime;
                PlayRandomHitSound(collision);
                Skill.ApplyHitEffects(enemy, owner, damageDealt, statusEffect, statusEffectChance, statusEffectTime, poisonDamageMultiplier, (int)fireTickBetweenDamage);
                hasHitEnemy = true;
                CheckPierce(enemy);
            }

            // The map's objects are copied into a new list so that arena-round objects can be
            // added without changing the map's dictionary.
            List<InteractiveObject> objects = new List<InteractiveObject>(interactiveObjectsInMap.Values);
            if (game.CurrentChapter.state == Chapter.GameState.arena)
                objects.AddRange(game.dwarvesDruidsChallengeManager.currentChallenge.currentRound.interactiveObjects);
            foreach (InteractiveObject obj in objects)
            {
                if (!CheckIfCanHitObject(obj, hitRec))
                    continue;

                Rectangle collision = Rectangle.Intersect(damageRec, obj.VitalRec);
                ShakeOnHit();
                Chapter.effectsManager.AddDamageFX(collision, facingRight, skillEffectType);
                obj.TakeHit(damageToObjects);
                PlayRandomHitSound(collision);
                CheckPierce(obj);
            }

            // This runs on every collision pass, whether or not anything else was hit.
            Skill.HitSuspiciousSalesman(game, hitRec, statusEffect);

            // A missing second boss, or no boss at all, shows up as null and is skipped.
            foreach (Boss boss in new Boss[] { currentBoss, secondBoss })
            {
                if (boss == null || !CheckIfCanHitBoss(boss, hitRec))
                    continue;

                Rectangle collision = Rectangle.Intersect(damageRec, boss.VitalRec);
                ShakeOnHit();
                Chapter.effectsManager.AddDamageFX(collision, facingRight, skillEffectType);

                bool criticalHit;
                // Bosses take the base damage without the flying bonus, but crit and the skill
                // damage modifier still apply.
                float damageDealt = FinalDamage(damage, out criticalHit);

                boss.TakeHit((int)damageDealt, GetKnockback(boss, randomizedKnockback), collision, criticalHit);
                boss.HitPauseTimer = hitPauseTime;
                owner.HitPauseTimer = hitPauseTime;
                PlayRandomHitSound(collision);
                Skill.ApplyHitEffects(boss, owner, damageDealt, statusEffect, statusEffectChance, statusEffectTime, poisonDamageMultiplier, (int)fireTickBetweenDamage);
                hasHitEnemy = true;
                CheckPierce(boss);
            }

            if (game.coOpMode)
                CheckHitOtherPlayer(hitRec, knockback, shakeTime, cameraShake);
        }

        /// <summary>
        /// Reports whether an enemy or boss this shot could hit overlaps r, without hurting it.
        /// With includeBosses false only enemies count.
        /// </summary>
        public bool CheckHarmlessCollisions(Rectangle r, bool includeBosses)
        {
            // Checks stop at the first match. Already-hit targets do not count, because the same
            // CheckIfCanHit rules are used.
            foreach (Enemy enemy in enemies)
            {
                if (CheckIfCanHitEnemy(enemy, r))
                    return true;
            }
            if (includeBosses)
            {
                foreach (Boss boss in new Boss[] { currentBoss, secondBoss })
                {
                    if (boss != null && CheckIfCanHitBoss(boss, r))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// In co-op a player's shots knock the other player around without hurting them.
        /// </summary>
        public void CheckHitOtherPlayer(Rectangle r, Vector2 kb, int shakeTime, int shakeMag)
        {
            Player other = owner == game.Player ? game.Player2 : game.Player;
            // The other player is pushed only when they are not invincible. Their health is never
            // touched here.
            if (other != null && other.CheckIfHit(r) && other.InvincibleTime <= 0)
            {
                // The horizontal push points away from the shot's centre, as in SetKnockback, and
                // the vertical part is kb.Y unchanged.
                other.KnockPlayerBack(new Vector2(rec.Center.X <= other.VitalRec.Center.X ? Math.Abs(kb.X) : -Math.Abs(kb.X), kb.Y));
                if (shakeTime > 0)
                    Game1.camera.ShakeCamera(shakeTime, shakeMag);
            }
        }

        Vector2 GetKnockback(object target, RandomizedKnockbackRange? randomizedKnockback)
        {
            if (randomizedKnockback.HasValue)
            {
                RandomizedKnockbackRange r = randomizedKnockback.Value;
                // Random.Next excludes its upper bound, so the +1 makes the range inclusive: minX
                // 5 and maxX 10 give 5 to 10. SetKnockback is used only for the direction.
                float x = Game1.randomNumberGen.Next(r.minX, r.maxX + 1);
                return new Vector2(SetKnockback(target) < 0 ? -x : x, Game1.randomNumberGen.Next(r.minY, r.maxY + 1));
            }
            return new Vector2(SetKnockback(target), knockback.Y);
        }

        void ShakeOnHit()
        {
            if (shakeTime > 0)
            {
                Game1.camera.ShakeCamera(shakeTime, cameraShake, false);
                // Rumble strength is cameraShake / 100 × 10, so a shake of 20 rumbles at 2.
                MyGamePad.SetRumble(shakeTime, (cameraShake / 100f) * 10);
            }
        }

        float FinalDamage(float damageDealt, out bool criticalHit)
        {
            criticalHit = false;
            // Next(100) returns 0 to 99, so a critChanceModifier of 10 crits on 10 of the 100
            // values, which is 10%. A modifier of 0 never crits.
            if (owner.critChanceModifier > 0 && Game1.randomNumberGen.Next(100) < owner.critChanceModifier)
            {
                criticalHit = true;
                // Each multiplier truncates. For example, 37 crits to (int)55.5 = 55, then a
                // skillDamageModifier of 1.2 gives (int)66 = 66.
                damageDealt = (int)(damageDealt * 1.5f);
            }
            // A modifier of 0 or less is ignored, so the damage stays as it is, rather than
            // becoming zero.
            if (owner.skillDamageModifier > 0)
                damageDealt = (int)(damageDealt * owner.skillDamageModifier);
            return damageDealt;
        }

        #endregion
    }
}
