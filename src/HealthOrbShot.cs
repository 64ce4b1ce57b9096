/*
 * A skill projectile moves each update along a fixed velocity until it reaches its flight limit,
 * hits a wall, or uses up its hits on enemies, breakable objects or bosses. Update drives movement
 * and calls CheckCollisions, and either step can set the shared exploding flag. Once the flag is
 * set, movement and collision checks stop, a six-frame burst animation plays, and then the
 * projectile is marked dead. Draw reads the same flag to choose between the flying sprite and a
 * burst sheet picked by the owning skill's rank. A separate small class fades a splat decal out
 * over time.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class HealthOrbShot : SkillProjectile
    {
        /// <summary>
        /// Once true, this flag never goes back to false. Update and Draw both branch on it, and
        /// setting it ends all movement and hit checks.
        /// </summary>
        bool exploding;


        public HealthOrbShot(Texture2D tex, Rectangle r, int time, Vector2 normVel, float rot, float dam,
            Vector2 kb, int hitPause, int shake, int shakeTim, int spd, Game1 g, bool pierce, int pierceAmnt, Rectangle sourceRec, bool facingRite, AttackType.AttackTypes type, AttackType.RangedOrMelee meleeOrRanged,
            string hitSoundName, int damageToObjects, string skillName, Player player, Skill skill)
            : base(tex, r, time, normVel, rot, dam, kb, hitPause, shake, shakeTim, spd, g, pierce, pierceAmnt, sourceRec, facingRite, type, meleeOrRanged, hitSoundName, damageToObjects, skillName, player, skill)
        {

        }

        public override void Update()
        {
            // The sound object is created on the first update. After that it only follows the
            // projectile's center, and it is released when the burst animation ends.
            if (soundObject == null)
                soundObject = Sound.AssignSoundObject(this);
            else
                Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y, 0);

            // The enemy, object and boss lists are fetched again on every update, so the checks
            // below always use the map and chapter that are current.
            enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;

            interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
            currentBoss = game.CurrentChapter.CurrentBoss; secondBoss = game.CurrentChapter.SecondBoss;

            if (exploding == false)
            {
                timeInAir++;
                // The position builds up in floatPosition as floats and is copied to rec by truncation. For
                // example, normVel (0.6, 0.8) with speed 5 moves floatPosition by (3, 4) each update, while
                // floatPosition.X 10.7 gives rec.X 10. Sub-pixel movement is kept in floatPosition instead of being lost
                // to rounding.
                floatPosition += normalizedVelocity * speed;
                rec.X = (int)(floatPosition.X);
                rec.Y = (int)(floatPosition.Y);
                // Collisions are checked before the timeout and wall test, so a hit on the final
                // update of flight still counts.
                CheckCollisions();
                if (timeInAir >= maxTimeInAir || CheckProjectilesAgainstWalls(rec))
                {
                    PlayRandomHitSound(rec);
                    exploding = true;
                }
            }
            // This is a separate if rather than an else, so the burst countdown starts in the same
            // update that the explosion is triggered.
            if (exploding == true)
            {
                frameTimer--;
                if (frameTimer <= 0)
                {
                    // After the first advance, each burst frame lasts five updates. The projectile
                    // is marked dead when moveframe passes 5, which means frames 0 to 5 are shown.
                    moveframe++;

                    frameTimer = 5;
                    if (moveframe > 5)
                    {
                        dead = true;
                        Sound.UnassignSoundObject(soundObject);
                    }
                }
            }
        }

        /// <summary>
        /// Every candidate target is tested in turn. A hit does not break out of a loop, so every
        /// target overlapping the projectile in that update is still hit, even when the shot is not
        /// piercing.
        /// </summary>
        public override void CheckCollisions()
        {

            for (int i = 0; i < enemies.Count; i++)
            {

                float knockbackXDirection = 0;
                // The per-attack hit list only gains entries on piercing shots. It stops a
                // piercing projectile from hitting the same enemy again on later updates.
                if (rec.Intersects(enemies[i].VitalRec) && enemies[i].CanBeHit && !enemies[i].Respawning && enemiesHitThisAttack.Contains(enemies[i]) == false)
                {
                    if (shakeTime > 0)
                    {
                        Game1.camera.ShakeCamera(shakeTime, cameraShake, false);
                        // Rumble strength is cameraShake / 10, so cameraShake 5 gives 0.5. When
                        // there is no shake, only enemy hits fall back to a weak 3-update rumble;
                        // object and boss hits give no rumble.
                        MyGamePad.SetRumble(shakeTime, (float)(cameraShake / 100f) * 10);
                    }
                    else
                        MyGamePad.SetRumble(3, (float).3);
                    // Knockback points away from the player, based on the player's center relative
                    // to the enemy's left edge. If the two are exactly equal, the horizontal
                    // knockback stays 0.
                    if (Game1.g.Player.VitalRec.Center.X < enemies[i].VitalRec.X)

                        knockbackXDirection = (Math.Abs(knockback.X));

                    else if (Game1.g.Player.VitalRec.Center.X > enemies[i].VitalRec.X)
                        knockbackXDirection = -knockback.X;


                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, enemies[i].VitalRec), facingRight, Skill.SkillEffectType.Impact, 0);

                    // Damage modifiers apply in a fixed order, each truncated to an int: flying
                    // bonus, then critical hit, then skill modifier. For example, 40 against a
                    // flyer gives 50, a crit makes it 75, and a 1.2 modifier makes it 90.
                    float damageDealt = damage;
                    if (game.Player.CheckHasPassive("Avian Aggression"))
                    {
                        if (enemies[i].enemyTags.Contains(Enemy.EnemyTag.flying))
                            damageDealt = (int)(damageDealt * 1.25f);
                    }

                    bool criticalHit = false;

                    // Next(100) returns 0 to 99, so a critChanceModifier of 20 crits about 20
                    // percent of the time. A value of 100 or more always crits.
                    if (owner.critChanceModifier > 0)
                        if (Game1.randomNumberGen.Next(100) < owner.critChanceModifier)
                        {
                            criticalHit = true;
                            damageDealt = (int)(damageDealt * 1.5f);
                        }

                    // The skill damage modifier applies only when it is positive. A zero or
                    // negative value leaves the damage unchanged instead of wiping it out.
                    if (owner.skillDamageModifier > 0)
                        damageDealt = (int)((double)damageDealt * owner.skillDamageModifier);

                    enemies[i].TakeHit((int)damageDealt, new Vector2(knockbackXDirection, knockback.Y),
                        Rectangle.Intersect(rec, enemies[i].VitalRec), skillType, rangedOrMelee, criticalHit);
                    enemies[i].HitPauseTimer = hitPauseTime;
                    Game1.g.Player.HitPauseTimer = hitPauseTime;
                    game.Camera.ZoomCameraDuringHits(cameraShake);
                    PlayRandomHitSound(Rectangle.Intersect(rec, enemies[i].VitalRec));
                    // Each hit on a piercing shot uses up one pierce. With pierceAmount 2, the
                    // second target hit triggers the burst, while a non-piercing shot bursts on
                    // its first hit.
                    if (piercingShot == true)
                    {
                        pierceAmount--;
                        enemiesHitThisAttack.Add(enemies[i]);
                        if (pierceAmount <= 0)
                        {
                            exploding = true;
                            PlayRandomHitSound(rec);
                        }

                    }
                    else
                    {
                        exploding = true;
                        PlayRandomHitSound(rec);
                    }


                }
            }


            // Challenge-round objects are checked only in arena state, and separately from the
            // map's own objects. Both loops use the same per-attack list, so an object is never
            // hit twice by a piercing shot.
            if (game.CurrentChapter.state == Chapter.GameState.arena)
            {
                for (int k = 0; k < game.dwarvesDruidsChallengeManager.currentChallenge.currentRound.interactiveObjects.Count; k++)
                {

                    InteractiveObject obj = game.dwarvesDruidsChallengeManager.currentChallenge.currentRound.interactiveObjects[k];

                    // Objects take damage only when damageToObjects is positive. When ownerSkill
                    // is null, no object is ever hit, because the whole intersect test sits inside
                    // the null check.
                    if (obj.Finished == false && obj.IsHidden == false && obj.canBeHit == true && interactiveObjectsThisAttack.Contains(obj) == false && damageToObjects > 0)
                    {
                        if (ownerSkill != null)
                        {
                            // continue skips only this object, so objects whose skill requirement
                            // fails let the projectile pass through untouched.
                            if (!obj.CheckSkillRequirements(ownerSkill))
                                continue;

                            if (rec.Intersects(obj.VitalRec))
                            {
                                if (shakeTime > 0)
                                {
                                    Game1.camera.ShakeCamera(shakeTime, cameraShake, false);
                                    MyGamePad.SetRumble(shakeTime, (float)(cameraShake / 100f) * 10);
                                }

                                Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, obj.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0);
                                obj.TakeHit(damageToObjects);
                                PlayRandomHitSound(Rectangle.Intersect(rec, obj.VitalRec));


                                if (piercingShot == true)
                                {
                                    pierceAmount--;
                                    interactiveObjectsThisAttack.Add(obj);
                                    if (pierceAmount <= 0)
                                    {
                                        PlayRandomHitSound(rec);
                                        exploding = true;
                                    }

                                }
                                else
                                {
                                    PlayRandomHitSound(rec);
                                    exploding = true;
                                }

                            }
                        }
                    }
                }
            }
            // Map objects follow the same rules as the arena objects above: not finished, not
            // hidden, hittable, not already hit, and the skill requirement met.
            foreach (KeyValuePair<string, InteractiveObject> obj in interactiveObjectsInMap)
            {

                if (obj.Value.Finished == false && obj.Value.IsHidden == false && obj.Value.canBeHit == true
                    && interactiveObjectsThisAttack.Contains(obj.Value) == false && damageToObjects > 0)
                {
                    if (ownerSkill != null)
                    {
                        if (!obj.Value.CheckSkillRequirements(ownerSkill))
                            continue;

                        if (rec.Intersects(obj.Value.VitalRec))
                        {
                            if (shakeTime > 0)
                            {
                                Game1.camera.ShakeCamera(shakeTime, cameraShake, false);
                                MyGamePad.SetRumble(shakeTime, (float)(cameraShake / 100f) * 10);
                            }


                            Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, obj.Value.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0);
                            obj.Value.TakeHit(damageToObjects);
                            PlayRandomHitSound(Rectangle.Intersect(rec, obj.Value.VitalRec));


                            if (piercingShot == true)
                            {
                                pierceAmount--;
                                interactiveObjectsThisAttack.Add(obj.Value);
                                if (pierceAmount <= 0)
                                {
                                    PlayRandomHitSound(rec);
                                    exploding = true;
                                }

                            }
                            else
                            {
                                PlayRandomHitSound(rec);
                                exploding = true;
                            }

                        }
                    }
                }
            }

            // Bosses are checked only while the chapter is in a boss fight. They use
            // bossesHitThisAttack, so a piercing shot damages each boss at most once.
            if (game.CurrentChapter.BossFight && currentBoss.CanBeHurt && bossesHitThisAttack.Contains(currentBoss) == false)
            {
                if (rec.Intersects(currentBoss.VitalRec))
                {
                    float knockbackXDirection = 0;
                    if (shakeTime > 0)
                    {
                        Game1.camera.ShakeCamera(shakeTime, cameraShake, false);
                        MyGamePad.SetRumble(shakeTime, (float)(cameraShake / 100f) * 10);
                    }

                    // Knockback for bosses compares against the boss's Rec left edge, whereas
                    // enemies use VitalRec. A tie leaves the horizontal push at 0.
                    if (Game1.g.Player.VitalRec.Center.X < currentBoss.Rec.X)
                        knockbackXDirection = (Math.Abs(knockback.X));
                    else if (Game1.g.Player.VitalRec.Center.X > currentBoss.Rec.X)
                        knockbackXDirection = -knockback.X;

                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, currentBoss.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0);
                    PlayRandomHitSound(Rectangle.Intersect(rec, currentBoss.VitalRec));
                    game.Camera.ZoomCameraDuringHits(cameraShake);
                    // Boss damage skips the flying bonus but applies crit and skill modifier in
                    // the same order as for enemies.
                    float damageDealt = damage;
                    bool criticalHit = false;

                    if (owner.critChanceModifier > 0)
                        if (Game1.randomNumberGen.Next(100) < owner.critChanceModifier)
                        {
                            criticalHit = true;
                            damageDealt = (int)(damageDealt * 1.5f);
                        }
                    if (owner.skillDamageModifier > 0)
                        damageDealt = (int)((double)damageDealt * owner.skillDamageModifier);

                    currentBoss.TakeHit((int)(damageDealt), new Vector2(knockbackXDirection, knockback.Y), Rectangle.Intersect(rec, currentBoss.VitalRec), criticalHit);
                    currentBoss.HitPauseTimer = hitPauseTime;
                    Game1.g.Player.HitPauseTimer = hitPauseTime;
                    if (piercingShot == true)
                    {
                        pierceAmount--;
                        bossesHitThisAttack.Add(currentBoss);
                        if (pierceAmount <= 0)
                        {
                            PlayRandomHitSound(rec);
                            exploding = true;
                        }

                    }
                    else
                    {
                        PlayRandomHitSound(rec);
                        exploding = true;
                    }
                }
            }


            // The second boss is checked only when present. It goes through the same steps as the
            // first boss and shares its per-attack list.
            if (game.CurrentChapter.BossFight && secondBoss != null && secondBoss.CanBeHurt && bossesHitThisAttack.Contains(secondBoss) == false)
            {
                if (rec.Intersects(secondBoss.VitalRec))
                {
                    float knockbackXDirection = 0;
                    if (shakeTime > 0)
                    {
                        Game1.camera.ShakeCamera(shakeTime, cameraShake, false);
                        MyGamePad.SetRumble(shakeTime, (float)(cameraShake / 100f) * 10);
                    }

                    if (Game1.g.Player.VitalRec.Center.X < secondBoss.Rec.X)
                        knockbackXDirection = (Math.Abs(knockback.X));
                    else if (Game1.g.Player.VitalRec.Center.X > secondBoss.Rec.X)
                        knockbackXDirection = -knockback.X;

                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, secondBoss.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0);
                    PlayRandomHitSound(Rectangle.Intersect(rec, secondBoss.VitalRec));
                    game.Camera.ZoomCameraDuringHits(cameraShake);
                    float damageDealt = damage;
                    bool criticalHit = false;

                    if (owner.critChanceModifier > 0)
                        if (Game1.randomNumberGen.Next(100) < owner.critChanceModifier)
                        {
                            criticalHit = true;
                            damageDealt = (int)(damageDealt * 1.5f);
                        }
                    if (owner.skillDamageModifier > 0)
                        damageDealt = (int)((double)damageDealt * owner.skillDamageModifier);

                    secondBoss.TakeHit((int)(damageDealt), new Vector2(knockbackXDirection, knockback.Y), Rectangle.Intersect(rec, secondBoss.VitalRec), criticalHit);
                    secondBoss.HitPauseTimer = hitPauseTime;
                    Game1.g.Player.HitPauseTimer = hitPauseTime;
                    if (piercingShot == true)
                    {
                        pierceAmount--;
                        bossesHitThisAttack.Add(secondBoss);
                        if (pierceAmount <= 0)
                        {
                            PlayRandomHitSound(rec);
                            exploding = true;
                        }

                    }
                    else
                    {
                        PlayRandomHitSound(rec);
                        exploding = true;
                    }
                }
            }

            if (game.coOpMode)
            {
                // In co-op mode, hits on the other player are handled by the shared base routine,
                // using this projectile's rectangle, knockback and shake values.
                CheckHitOtherPlayer(rec, knockback, shakeTime, cameraShake);

            }

        }

        public override void Draw(SpriteBatch s)
        {
            // The flying sprite rotates around a point 12 pixels down its left edge and is
            // mirrored horizontally when facing left.
            if (exploding == false)
            {
                if (facingRight)
                    s.Draw(texture, rec, sourceRectangle, Color.White,
                        rotation, new Vector2(0, 12), SpriteEffects.None, 0);

                if (facingRight == false)
                    s.Draw(texture, rec, sourceRectangle, Color.White,
                        rotation, new Vector2(0, 12), SpriteEffects.FlipHorizontally, 0);

            }
            else
            {
                // The burst sheet is picked by rank against the skill's two transform thresholds,
                // highest first. Below transformLevels[0], the shared animation texture is used.
                // In every case, moveframe times 75 picks the column of a 75-by-75 cell, which is
                // stretched to 120 square around the projectile's center.
                if (ownerSkill.SkillRank >= ownerSkill.transformLevels[1])
                    s.Draw((ownerSkill as HealthySacrifices).rankThreeSprite,
                   new Rectangle(rec.Center.X - 60, rec.Center.Y - 60, 120, 120), new Rectangle(moveframe * 75, 398, 75, 75), Color.White);
                else
                    if (ownerSkill.SkillRank >= ownerSkill.transformLevels[0])
                    s.Draw((ownerSkill as HealthySacrifices).rankTwoSprite,
                   new Rectangle(rec.Center.X - 60, rec.Center.Y - 60, 120, 120), new Rectangle(moveframe * 75, 398, 75, 75), Color.White);
                else
                    s.Draw(Game1.skillAnimations["Healthy Sacrifices"],
                   new Rectangle(rec.Center.X - 60, rec.Center.Y - 60, 120, 120), new Rectangle(moveframe * 75, 398, 75, 75), Color.White);
            }
        }





    }


    /// <summary>
    /// A splat decal that stays fully at its starting alpha for 60 updates and then fades. The
    /// caller sets rec and alpha directly, since all fields are public.
    /// </summary>
    public class MeatSplot
    {
        public Rectangle rec;
        public int timeActive;
        public float alpha;

        public void Update()
        {
            timeActive++;
            // After 60 updates, alpha drops by 0.01 per update. Starting at 1, it reaches 0 after
            // about 100 more updates, around update 160.
            if (timeActive > 60)
                alpha -= .01f;
        }

        public void Draw(SpriteBatch s, Texture2D t)
        {
            // The texture is tinted by alpha, so the same source region fades as alpha falls.
            s.Draw(t, rec, new Rectangle(0, 1464, 761, 244), Color.White * alpha);
        }
    }
}
