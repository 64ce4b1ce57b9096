/*
 * A stationary crown boss that attacks on timers. Each Update runs Move, which while the boss is
 * alive counts down the lightning and orb cooldowns and, after the first hit, a periodic push.
 * Update then advances and prunes the boss's own lightning list. TakeHit applies damage, and
 * reaching zero health switches movementState to dying. From then on Move calls Die every update
 * until a chapter five cutscene takes over. Draw shows the dying, pushing or idle frames, then the
 * lightning.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    class ThePrincessPhaseOne : Boss
    {
        /// <summary>
        /// Strikes owned by the boss, updated and drawn here rather than in the map's projectile
        /// list.
        /// </summary>
        List<PrincessLaser> lightning;
        public LightningState lightningState;

        int maxlightningCooldown = 200;
        int lightningChaseCooldown = 300;
        int lightningCooldown;
        int lightningWavePos;

        public Movestate movementState;

        int explosionCooldown;
        int minExplosionCooldown = 125;
        int maxExplosionCooldown = 175;

        int bombDamage = 450;
        int lightningDamage = 200;

        int crownDieTimer;
        Vector2 crownDieOffset;
        Vector2 crownDieShake;

        Rectangle attackRec;

        public enum LightningState
        {
            cooldown,
            random,
            chase,
            wave
        }

        public enum Movestate
        {
            idle,
            dying,
            strangle
        }

        /// <summary>
        /// Values set after the base call replace the field initialisers, so the numbers here are
        /// the ones that apply (orb damage 1600, lightning 1800, push every 360 updates). The first
        /// lightning comes after 400 updates and the first orbs after 600.
        /// </summary>
        public ThePrincessPhaseOne(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur)
            : base(pos, type, g, ref play, cur)
        {
            this.health = 0;
            this.maxHealth = 70000;
            level = 40;
            experienceGiven = 0;
            rec = new Rectangle((int)position.X, (int)position.Y, 689, 340);
            currentlyInMoveState = false;
            tolerance = 700;
            this.distanceFromBottomRecToFeet = 0;
            healthBarRec.Width = 0;
            drawHUDName = true;
            rectanglePaddingLeftRight = 266;
            canBeStunned = false;
            lightning = new List<PrincessLaser>();
            this.immuneToFire = true;
            this.immuneToPoison = true;

            this.minExplosionCooldown = 45;
            this.maxExplosionCooldown = 80;
            this.bombDamage = 1600;
            this.lightningDamage = 1800;
            maxlightningCooldown = 120;
            lightningChaseCooldown = 180;
            this.fullAttackCooldown = 360;


            vitalRec = new Rectangle(rec.Center.X - 128, rec.Y + 70, 256, 232);

            // Fixed hit zone for the push, placed by map coordinates rather than by the boss
            // rectangle.
            attackRec = new Rectangle(2304 - 152, currentMap.mapRec.Y + 844, 704, 82);
            crownDieShake = new Vector2();
            crownDieOffset = new Vector2();
            lightningCooldown = 400;
            explosionCooldown = 600;
        }

        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);
            Move(currentMap.MapWidth);
            UpdateRectangles();
            // Finished strikes are removed in place and the index is stepped back, so the next
            // strike isn't skipped.
            for (int a = 0; a < lightning.Count; a++)
            {
                if (lightning[a].finished)
                {
                    lightning.RemoveAt(a);
                    a--;
                }
                else
                {
                    lightning[a].Update();
                }
            }
        }

        public void SummonLightning()
        {
            // Counts down on every update in every state. Chase and wave also use it as their
            // timing clock.
            lightningCooldown--;
            if (lightningCooldown <= 0 && lightningState == LightningState.cooldown)
            {
                // 0 fires a scattered volley at once, and 1 starts a wave.
                int select = Game1.randomNumberGen.Next(2);
                if (select == 0)
                {
                    // Fires 4 or 5 strikes, spread from 850 left of the player's vital box to 800
                    // right of its right edge. The state stays cooldown, so the next choice comes
                    // maxlightningCooldown (120) updates later.
                    int num = Game1.randomNumberGen.Next(4, 6);
                    lightningCooldown = maxlightningCooldown;
                    lightningState = LightningState.cooldown;
                    for (int a = 0; a < num; a++)
                    {
                        lightning.Add(new PrincessLaser(Game1.randomNumberGen.Next(player.VitalRecX - 50 - 800, player.VitalRecX + player.VitalRecWidth + 800), currentMap.mapRec.Y, game, true, lightningDamage));
                    }
                }
                else if (select == 1)
                {
                    lightningState = LightningState.wave;
                    lightningCooldown = lightningChaseCooldown;
                    // The wave starts at the left edge or 300 in.
                    lightningWavePos = Game1.randomNumberGen.Next(2) * 300;
                }
                else
                {
                    lightningState = LightningState.chase;
                    lightningCooldown = 50 * Game1.randomNumberGen.Next(6, 10);
                }
            }

            if (lightningState == LightningState.chase)
            {
                // Drops one strike above the player's vital box each time the countdown hits a
                // multiple of 50, and ends when the countdown reaches zero.
                if (lightningCooldown % 50 == 0)
                {
                    lightning.Add(new PrincessLaser(Game1.randomNumberGen.Next(player.VitalRecX - 50, player.VitalRecX + player.VitalRecWidth), currentMap.mapRec.Y, game, false, lightningDamage));
                }
                if (lightningCooldown <= 0)
                {
                    lightningState = LightningState.cooldown;
                    lightningCooldown = maxlightningCooldown;
                }
            }
            else if (lightningState == LightningState.wave)
            {
                int xDiff = 200;
                // Every 20 updates, one strike lands at lightningWavePos and a mirrored one lands
                // from the right edge, then both step 200 inward. On a 2000-wide map starting at
                // 0, the pairs are 0/1800, 200/1600, 400/1400, 600/1200 and 800/1000; the position
                // then reaches 1000 and the wave ends.
                if (lightningCooldown % 20 == 0)
                {
                    lightning.Add(new PrincessLaser(lightningWavePos, currentMap.mapRec.Y, game, false, lightningDamage));
                    lightning.Add(new PrincessLaser(currentMap.MapWidth - lightningWavePos - xDiff, currentMap.mapRec.Y, game, false, lightningDamage));
                    lightningWavePos += xDiff;
                }
                if (lightningWavePos >= currentMap.MapWidth / 2)
                {
                    lightningState = LightningState.cooldown;
                    lightningCooldown = maxlightningCooldown;
                }
            }
        }

        public void SummonExplosions()
        {
            explosionCooldown--;
            if (explosionCooldown <= 0)
            {
                // After the first volley the interval becomes 300 to 399 updates. These bounds are
                // reassigned every time a volley fires.
                minExplosionCooldown = 300;
                maxExplosionCooldown = 400;
                explosionCooldown = Game1.randomNumberGen.Next(minExplosionCooldown, maxExplosionCooldown);
                // Below half of MaxHealth, two orbs drop from 350 above the vital box, one thrown
                // left and one right. Otherwise a single orb is thrown in a random direction.
                if (this.health < this.MaxHealth / 2)
                {
                    currentMap.Projectiles.Add(new PrincessOrb(vitalRec.X, vitalRec.Y - 350, 140, new Vector2(-20f, 5f), 10f, bombDamage, new Vector2(5f, -5f), 1, 0, 16, Projectile.ProjType.pharaohOrb, level, player, false, 30));
                    currentMap.Projectiles.Add(new PrincessOrb(vitalRec.X, vitalRec.Y - 350, 140, new Vector2(20f, 5f), 10f, bombDamage, new Vector2(5f, -5f), 1, 0, 16, Projectile.ProjType.pharaohOrb, level, player, false, 30));
                }
                else
                {
                    currentMap.Projectiles.Add(new PrincessOrb(vitalRec.X, vitalRec.Y, 120, new Vector2(Game1.randomNumberGen.Next(2) == 0 ? 20 : -20, 5f), 10f, bombDamage, new Vector2(5f, -5f), 1, 0, 13, Projectile.ProjType.pharaohOrb, level, player, false, 30));
                }
            }
        }

        public void KnockBack()
        {
            // Move only calls this after the first hit, and TakeHit loads attackCooldown at that
            // point, so the countdown starts from there.
            if (attackCooldown > 0)
            {
                attackCooldown--;
                if (attackCooldown <= 0)
                {
                    bossState = BossState.attacking;
                    frameDelay = 20;
                    attackFrame = 0;
                    PlaySound("princess_crown_push");
                }
            }
            if (bossState == BossState.attacking)
            {
                // The push animation has 4 frames. When it completes, the boss returns to standing
                // and the countdown restarts at fullAttackCooldown.
                if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 4) == true)
                {
                    bossState = BossState.standing;
                    attackFrame = 0;
                    frameDelay = 5;
                    attackCooldown = fullAttackCooldown;
                }

                // Damage starts from the second push frame and only lands while the player's
                // invincibility timer is at zero.
                if (attackFrame > 0 && player.CheckIfHit(attackRec) && player.InvincibleTime <= 0)
                {
                    player.TakeDamage(1, level, DamageType.normal);
                    // Throws the player 60 away from the zone's centre, horizontally, and 8
                    // upward.
                    player.KnockPlayerBack(new Vector2(player.VitalRec.Center.X < attackRec.Center.X ? -60 : 60, -8), 45);
                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, player.VitalRec), facingRight, Skill.SkillEffectType.Impact);
                }
            }
        }

        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, bool crit = false)
        {
            if (canBeHurt)
            {
                ShakeHealthBar();
                // Clamped to at least 1, so every hit that lands lowers health.
                damage = CalculateDamage(damage, 250);

                if (damage <= 0)
                {
                    damage = 1;
                }

                this.health -= damage;
                // The first hit arms the push cycle that Move checks for.
                if (hasBeenHit == false)
                {
                    hasBeenHit = true;
                    this.attackCooldown = fullAttackCooldown;
                }
                AddDamageNum(damage, collision, crit);
                // The dying check stops the death sound from replaying on later hits.
                if (health <= 0 && this.movementState != Movestate.dying)
                {
                    PlaySound("princess_crown_death");
                    this.movementState = Movestate.dying;
                }
            }
        }

        public void Die()
        {
            // Runs on every update while dying, so enemies that appear meanwhile are also zeroed
            // and give no experience.
            foreach (Enemy monster in game.CurrentChapter.CurrentMap.EnemiesInMap)
            {
                monster.experienceGiven = 0;
                monster.Health = 0;
            }
            foreach (Projectile p in game.CurrentChapter.CurrentMap.Projectiles)
            {
                p.ClearSoundObject();
            }

            game.Camera.ShakeCamera(2, 10f);

            this.crownDieTimer++;
            // The small shake changes every 2 updates, within -3 to 2. The larger offset changes
            // every 4 updates, within -50 to 49.
            if (crownDieTimer % 2 == 0)
            {
                crownDieShake.X = Game1.randomNumberGen.Next(-3, 3);
                crownDieShake.Y = Game1.randomNumberGen.Next(-3, 3);
                if (crownDieTimer % 4 == 0)
                {
                    crownDieOffset.X = Game1.randomNumberGen.Next(-50, 50);
                    crownDieOffset.Y = Game1.randomNumberGen.Next(-50, 50);
                }
            }
            // After 240 updates of dying, the chapter switches to the crown-destroyed cutscene.
            if (crownDieTimer > 240)
            {
                this.game.CurrentChapter.state = Chapter.GameState.Cutscene;
                this.game.ChapterFive.chapterFiveScenes = ChapterFive.ChapterFiveScenes.CrownDestroyed;
            }
        }

        /// <summary>
        /// Keeps the sound running, forces the idle state and loops a 15-frame animation on
        /// moveFrame.
        /// </summary>
        public void CutsceneFloat()
        {
            UpdateSoundObject();
            movementState = Movestate.idle;
            HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 15);
        }

        public override void Move(int mapWidth)
        {
            distanceFromPlayer = Vector2.Distance(new Vector2(VitalRec.Center.X, vitalRec.Center.Y), new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y));
            // Measures the horizontal gap only, since both points are given a y of 0.
            horizontalDistanceToPlayer = Math.Abs(Vector2.Distance(new Vector2(player.VitalRec.Center.X, 0), new Vector2(vitalRec.Center.X, 0)));

            if (movementState != Movestate.dying)
            {
                SummonLightning();
                SummonExplosions();

                if (hasBeenHit)
                {
                    KnockBack();
                }
            }
            else
            {
                Die();
            }

            // moveFrame keeps advancing even while attacking or dying, but Draw only uses it in
            // the idle branch.
            HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 4);
        }
        public override void Draw(SpriteBatch s)
        {
            if (movementState == Movestate.dying)
            {
                // While dying, a random one of the five crown frames is drawn each frame, shifted
                // by the offset plus the shake.
                s.Draw(game.EnemySpriteSheets["crown" + Game1.randomNumberGen.Next(5)], new Rectangle((int)(rec.X + crownDieOffset.X + crownDieShake.X), (int)(rec.Y + crownDieOffset.Y + crownDieShake.Y), rec.Width, rec.Height), null, Color.White);
            }
            else if (this.bossState == BossState.attacking)
            {
                s.Draw(game.EnemySpriteSheets["crownPush" + attackFrame], rec, null, Color.White);
            }
            else
            {
                s.Draw(game.EnemySpriteSheets["crown" + moveFrame], rec, null, Color.White);
            }

            for (int a = 0; a < lightning.Count; a++)
            {
                lightning[a].Draw(s);
            }
        }

        /// <summary>
        /// Overridden to do nothing, so the crown never falls.
        /// </summary>
        public override void ImplementGravity()
        {
            return;
        }
    }
}
