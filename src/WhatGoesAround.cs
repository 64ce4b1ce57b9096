/*
 * Runs a thrown-weapon skill that keeps a fixed pool of four projectiles, each with its own state
 * cycle: ready, then forward flight, then the return flight, then reloading, then ready again. Use
 * only starts a 20-frame throw pose; the shot is launched later, from Update, when animationLength
 * reaches 3. Each shot turns around at half its air time or when it hits a wall, then steers back
 * toward the player. Catching it sets a short reload, while a timeout or a wall hit on the way
 * back sets a long one. Every frame the skill recomputes ammo, currentCooldown and canUse from the
 * states of the first maxAmmo shots, so its own cooldown is never counted down directly.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class WhatGoesAround : Skill
    {
        /// <summary>
        /// Four shots are always allocated, but only indexes below maxAmmo are thrown, updated or
        /// counted. Draw visits all four, and each shot skips itself unless it is in flight.
        /// </summary>
        List<BoomerangProjectile> shots;
        /// <summary>
        /// phase picks one of three throw poses (1 to 3) for GetSourceRec. previousPhase is used to
        /// make every new throw pick a different pose from the last one.
        /// </summary>
        int phase, previousPhase;
        public class BoomerangProjectile : SkillProjectile
        {
            public enum State
            {
                forward,
                backward,
                hanging,
                reloading,
                ready
            }
            /// <summary>
            /// Frames left before a reloading shot becomes ready: 40 after a catch, 240 after a
            /// timeout or a wall hit on return, and 20 after ClearShot.
            /// </summary>
            public int reloadTimer;
            public State state;
            Player player;
            /// <summary>
            /// Key into Game1.skillAnimations for the base-tier sprite. Draw appends " P2" once
            /// when the owner is Player2.
            /// </summary>
            string drawName = "What Goes Around";
            /// <summary>
            /// Pierce count given to Throw, restored when the shot turns, so the return pass can
            /// pierce as many foes as the outward pass.
            /// </summary>
            int maxPierce;
            /// <summary>
            /// Hitbox used both for enemy collisions and for the catch test. Update moves it every
            /// frame to sit 40 px right of and 16 px below rec's corner.
            /// </summary>
            Rectangle vitalRec;
            /// <summary>
            /// skillRank and transformLevels are copied from the owning skill just before each
            /// Throw. Update reads transformLevels only while the shot is in flight, so it is
            /// always set by then.
            /// </summary>
            public int skillRank;
            public int[] transformLevels;
            /// <summary>
            /// Set to 3 when the shot turns. While it is above zero, touching a wall on the return
            /// does not end the flight, so a turn caused by a wall is not counted again as a wall
            /// hit.
            /// </summary>
            int bounceTimer;

            /// <summary>
            /// Starts ready and marked piercing, so it passes through foes instead of ending on the
            /// first hit.
            /// </summary>
            public BoomerangProjectile(Texture2D tex, string bankName, string skillName, Player player, Skill skill)
                : base(tex, new Rectangle(), 60, Vector2.Zero, 0, 0, Vector2.Zero, 2, 1, 1, 0, Game1.g, true, 1000, new Rectangle(), true, AttackType.AttackTypes.Blunt, AttackType.RangedOrMelee.Melee, "what_goes_around_hit", 0, skillName, player, skill)
            {
                state = State.ready;
                this.player = player;
                piercingShot = true;
            }

            /// <summary>
            /// Resets every per-flight field for a new launch. floatPosition holds the float position and rec
            /// is its integer copy. Damage is scaled by the player's totalStrength and then by
            /// CalculateBoostDamage, and the speed is fixed at 24 px per frame along vel.
            /// </summary>
            public void Throw(Rectangle rec, float damage, Vector2 kb, int damageToObjects, int timeInAir, Vector2 vel, int pierceAmount)
            {
                this.rec = rec;
                floatPosition.X = rec.X;
                floatPosition.Y = rec.Y;
                this.maxTimeInAir = timeInAir;
                this.damage = damage;
                this.damageToObjects = damageToObjects;
                this.damage *= player.totalStrength;
                CalculateBoostDamage(ref this.damage);
                this.timeInAir = 0;
                this.speed = 24;
                this.normalizedVelocity = vel;
                this.state = WhatGoesAround.BoomerangProjectile.State.forward;
                this.pierceAmount = pierceAmount;
                maxPierce = pierceAmount;
                knockback = kb;
                // With no hit pause and at most two hit sounds per pass, piercing through a crowd
                // stays smooth. The sound budget is refilled when the shot turns.
                hitPauseTime = 0;
                shakeTime = 1;
                this.hitSoundsLeftThisAttack = 2;
                // Clearing the hit sets lets foes struck by an earlier throw be struck again.
                enemiesHitThisAttack.Clear();
                this.interactiveObjectsThisAttack.Clear();
                bossesHitThisAttack.Clear();
                // frameTimer is the frame counter for the spin animation: every 2 updates moveframe
                // advances, looping through 10 frames (0 to 9).
                frameTimer = 2;
                moveframe = 0;
                vitalRec = new Rectangle(rec.X + 80, rec.Y + 31, 118, 53);
                hasHitEnemy = false;
            }

            /// <summary>
            /// Forces the shot into a 20-frame reload and stops its flight sound. Called on every
            /// shot when content unloads, and on shots in flight when leaving a map.
            /// </summary>
            public void ClearShot()
            {
                state = State.reloading;
                reloadTimer = 20;
                if (soundObject != null)
                {
                    Sound.PlaySoundEvent(soundObject, "what_goes_around_projectile_stop");
                    Sound.UnassignSoundObject(soundObject);
                    soundObject = null;
                }
            }

            /// <summary>
            /// Advances one frame of the state cycle. Reloading only counts down; forward and
            /// backward move the shot, steer it, run collisions and decide between a catch and a
            /// miss.
            /// </summary>
            public override void Update()
            {
                if (state == State.reloading)
                {
                    // Example: after a catch reloadTimer is 40, so the shot is ready again 40
                    // updates later.
                    reloadTimer--;
                    if (reloadTimer <= 0)
                    {
                        state = State.ready;
                    }
                }
                else if (state != State.ready && state != State.reloading)
                {
                    // The sound object is taken on the first flight frame and released on every
                    // path that ends the flight, so a new throw gets a fresh one.
                    if (soundObject == null)
                    {
                        soundObject = Sound.AssignSoundObject(this);
                        // With transformLevels {3, 5}, ranks 1 to 2 use lvl1, ranks 3 to 4 use
                        // lvl2, and rank 5 uses lvl4.
                        if (skillRank < transformLevels[0])
                        {
                            Sound.WwiseSetSwitch(soundObject, "what_goes_around", "lvl1");
                        }
                        else if (skillRank < transformLevels[1])
                        {
                            Sound.WwiseSetSwitch(soundObject, "what_goes_around", "lvl2");
                        }
                        else
                        {
                            Sound.WwiseSetSwitch(soundObject, "what_goes_around", "lvl4");
                        }
                        Sound.PlaySoundEvent(soundObject, "what_goes_around_projectile");
                    }
                    else
                    {
                        Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y, 0);
                    }
                    // Target lists are re-read every frame, so a shot in flight always collides
                    // with the current map's foes and bosses.
                    this.enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;
                    this.interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
                    this.currentBoss = game.CurrentChapter.CurrentBoss;
                    this.secondBoss = game.CurrentChapter.SecondBoss;
                    this.timeInAir++;
                    frameTimer--;
                    if (frameTimer <= 0)
                    {
                        frameTimer = 2;
                        moveframe++;
                        if (moveframe > 9)
                        {
                            moveframe = 0;
                        }
                    }
                    if (bounceTimer > 0)
                    {
                        bounceTimer--;
                    }
                    // Knockback follows the direction of travel. A shot thrown right with
                    // knockback (8, -8) pushes foes with (-8, -8) once it flies back left.
                    if (normalizedVelocity.X >= 0)
                    {
                        knockback.X = Math.Abs(knockback.X);
                    }
                    else
                    {
                        knockback.X = -Math.Abs(knockback.X);
                    }

                    if (state == State.forward)
                    {
                        // With maxTimeInAir 80, from timeInAir 33 on, Y aims at the player's
                        // center and X is multiplied by 0.75 each frame. By the turn at 40, that
                        // is 8 decays, so X falls from 1 to about 0.1 and the path curls before
                        // turning.
                        if (timeInAir > (maxTimeInAir / 2) - 8)
                        {
                            Vector2 force = (player.VitalRec.Center.ToVector2() - floatPosition);
                            // Normalizing a zero vector yields NaN components, which would then
                            // spread into floatPosition and the position.
                            if (force != Vector2.Zero)
                            {
                                force.Normalize();
                            }
                            normalizedVelocity.Y = force.Y;
                            normalizedVelocity.X *= 0.75f;
                        }
                        floatPosition += normalizedVelocity * speed;
                        // The shot turns at exactly half its air time (frame 40 of 80) or as soon
                        // as rec touches a wall. Pierce, hit sets and the sound budget are
                        // refilled so the return counts as a fresh attack.
                        if (timeInAir == maxTimeInAir / 2 || CheckProjectilesAgainstWalls(rec))
                        {
                            bounceTimer = 3;
                            hitSoundsLeftThisAttack = 2;
                            state = State.backward;
                            Vector2 force = (player.VitalRec.Center.ToVector2() - floatPosition);
                            if (force != Vector2.Zero)
                            {
                                force.Normalize();
                            }
                            // The return starts as a full unit vector aimed at the player's center
                            // at this moment. Afterwards only its Y part is steered.
                            normalizedVelocity = force;
                            pierceAmount = maxPierce;
                            enemiesHitThisAttack.Clear();
                            interactiveObjectsThisAttack.Clear();
                            bossesHitThisAttack.Clear();
                        }

                    }
                    else
                    {
                        // While more than 10 frames remain, Y is re-aimed at a point 60 px above
                        // the player's vital center and scaled by 0.25, so it drifts gently. X
                        // keeps the value it had at the turn.
                        if (maxTimeInAir - timeInAir > 10)
                        {
                            Vector2 force = (player.VitalRec.Center.ToVector2() - floatPosition - new Vector2(0,60));
                            if (force != Vector2.Zero)
                            {
                                force.Normalize();
                            }
                            normalizedVelocity.Y = force.Y * .25f;
                        }
                        floatPosition += normalizedVelocity * speed;
                        // The catch test uses vitalRec as it was placed on the previous frame,
                        // because it is moved only further below. An overlap with the player gives
                        // the short 40-frame reload.
                        if (vitalRec.Intersects(player.VitalRec))
                        {
                            state = State.reloading;
                            reloadTimer = 40;
                            if (soundObject != null)
                            {
                                Sound.PlaySoundEvent(soundObject, "what_goes_around_projectile_stop");
                                Sound.UnassignSoundObject(soundObject);
                            }
                            soundObject = null;
                        }
                    }

                    // Casting truncates toward zero, and floatPosition keeps the fraction, so slow drift is
                    // not lost between frames.
                    rec.X = (int)floatPosition.X;
                    rec.Y = (int)floatPosition.Y;

                    // The hitbox is placed relative to rec after the move, and CheckCollisions
                    // damages whatever it overlaps this frame.
                    if (facingRight)
                    {
                        vitalRec.X = rec.X + 40;
                    }
                    else
                    {
                        vitalRec.X = rec.X + 40;
                    }
                    vitalRec.Y = rec.Y + 16;
                    CheckCollisions(vitalRec);

                    // A miss ends the flight: timeInAir reaches maxTimeInAir + 25 (105 frames for
                    // an 80-frame throw), or the returning shot hits a wall once bounceTimer has
                    // run out. Either case sets the long 240-frame reload.
                    if (timeInAir >= maxTimeInAir + 25 || (CheckProjectilesAgainstWalls(rec) && state == State.backward && bounceTimer <= 0))
                    {
                        // The smoke puff is a square as wide as rec, centered on the shot.
                        Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(rec.Center.X - (rec.Width / 2), rec.Center.Y - (rec.Width / 2), rec.Width, rec.Width), 2);
                        state = State.reloading;
                        reloadTimer = 240;
                        if (soundObject != null)
                        {
                            Sound.PlaySoundEvent(soundObject, "what_goes_around_projectile_stop");
                            Sound.PlayRandomRegularPoof(soundObject);
                            Sound.UnassignSoundObject(soundObject);
                        }
                        soundObject = null;
                    }
                }
            }

            /// <summary>
            /// Only shots in flight are drawn. transformLevel 2 and 1 pick the owning skill's rank
            /// sprites, each with its own frame size, and 0 uses the base sheet at 208x69 per frame
            /// on row y=802. The sprite is flipped when facingRight is true.
            /// </summary>
            public void Draw(SpriteBatch s, int transformLevel)
            {
                Rectangle frame = new Rectangle(208 * moveframe, 802, 208, 69);
                if (player is Player2 && !drawName.EndsWith(" P2"))
                {
                    drawName += " P2";
                }
                if (state != State.ready && state != State.reloading)
                {
                    if (transformLevel == 2)
                    {
                        s.Draw(((WhatGoesAround)ownerSkill).rankThreeSprite, rec, new Rectangle(208 * moveframe,802,208,81), Color.White, rotation, new Vector2(0, 0), (!facingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                    }
                    else if (transformLevel == 1)
                    {
                        s.Draw(((WhatGoesAround)ownerSkill).rankTwoSprite, rec, new Rectangle(274 * moveframe, 802, 274, 73), Color.White, rotation, new Vector2(0, 0), (!facingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                    }
                    else
                    {
                        s.Draw(Game1.skillAnimations[drawName], rec, frame, Color.White, rotation, new Vector2(0, 0), (!facingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the rank-1 stats: 0.38 damage, 240 cooldown and 2 uses. It also builds the four
        /// pooled shots and the tier thresholds {3, 5} that switch sprites and sounds at ranks 3
        /// and 5.
        /// </summary>
        public WhatGoesAround(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, false)
        {
            damage = .38f;
            experience = 0;
            experienceUntilLevel = 100;
            skillRank = 1;
            name = "What Goes Around";
            canUse = true;
            description = "Toss a bent weapon at your foes-- catching it refreshes the cooldown! You don't want to know what happens if you miss it.";
            fullCooldown = 240;
            animationLength = 0;
            hitPauseTime = 1;
            shots = new List<BoomerangProjectile>() { new BoomerangProjectile(Game1.skillAnimations[name], bankName, name, play, this),
                new BoomerangProjectile(Game1.skillAnimations[name], bankName, name, play, this),
                new BoomerangProjectile(Game1.skillAnimations[name], bankName, name, play, this),
                new BoomerangProjectile(Game1.skillAnimations[name], bankName, name, play, this),
            };
            skillBarColor = new Color(255, 217, 0);
            transformLevels = new int[]{
                3, 5
            };
            cancelEarlyTimer = 1;
            costToBuy = 4;

            maxAmmo = 2;
            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            skillTier = WhatGoesAround.SkillTier.Ok;
            skillTags.Add(Skill.SkillTag.Range);
            skillTags.Add(Skill.SkillTag.Strategic);
            // numberOfUses starts equal to maxAmmo. ApplyLevelUp changes maxAmmo only.
            numberOfUses = maxAmmo;

            SetPlayerLevelRequirements();
            SetExperienceToLevel();

            nextRankOfSkill = this.Clone();
        }

        /// <summary>
        /// Sets the stats for the new rank after the base level-up. Damage rises up to rank 4, and
        /// rank 5 raises the usable shots from 2 to 3. Ranks outside 2 to 5 keep their current
        /// values.
        /// </summary>
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    {
                        damage = .43f;
                        experience = 0;
                        maxAmmo = 2;
                    }
                    break;
                case 3:
                    {
                        damage = .48f;
                        experience = 0;
                        maxAmmo = 2;
                    }
                    break;
                case 4:
                    {
                        damage = .52f;
                        experience = 0;
                        maxAmmo = 2;
                    }
                    break;
                case 5:
                    {
                        damage = .52f;
                        experience = 0;
                        maxAmmo = 3;
                    }
                    break;

            }
            description = "Toss a bent weapon at your foes-- catching it refreshes the cooldown! You don't want to know what happens if you miss it.";
            SetExperienceToLevel();
        }

        /// <summary>
        /// Every shot, even a ready one, is put into the 20-frame reload, so none stays active past
        /// unloading.
        /// </summary>
        public override void UnloadContent(bool p1)
        {
            base.UnloadContent(p1);
            foreach (BoomerangProjectile b in shots)
            {
                b.ClearShot();
            }
        }

        /// <summary>
        /// Only shots in flight are cleared. Shots already reloading keep their remaining
        /// reloadTimer across the map change.
        /// </summary>
        public override void LeaveMap()
        {
            base.LeaveMap();
            foreach (BoomerangProjectile b in shots)
            {
                if (b.state != BoomerangProjectile.State.ready && b.state != BoomerangProjectile.State.reloading)
                {
                    b.ClearShot();
                }
            }
        }

        /// <summary>
        /// Picks the player's throw-pose frame from 535 px wide cells by phase and moveFrame (0 to
        /// 3). Phase 2 starts at x=2140 on the first row and wraps to the second row's first cell
        /// on frame 3. Phase 3 starts one cell into the second row, so frame 0 gives x=535. The
        /// rank tiers differ only in frame height and second-row y. A phase outside 1 to 3 gives an
        /// empty rectangle.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            if (skillRank < transformLevels[0])
            {
                switch (phase)
                {
                    case 1:
                        return new Rectangle(535 * moveFrame, 0, 535, 401);
                    case 2:
                        if (moveFrame == 3)
                        {
                            return new Rectangle(0, 401, 535, 401);
                        }
                        else
                        {
                            return new Rectangle(2140 + (535 * moveFrame), 0, 535, 401);
                        }
                    case 3:
                        return new Rectangle(535 * moveFrame + 535, 401, 535, 401);
                }
            }
            else if (skillRank < transformLevels[1])
            {
                switch (phase)
                {
                    case 1:
                        return new Rectangle(535 * moveFrame, 0, 535, 398);
                    case 2:
                        if (moveFrame == 3)
                        {
                            return new Rectangle(0, 401, 535, 398);
                        }
                        else
                        {
                            return new Rectangle(2140 + (535 * moveFrame), 0, 535, 398);
                        }
                    case 3:
                        return new Rectangle(535 * moveFrame + 535, 401, 535, 398);
                }
            }
            else
            {
                switch (phase)
                {
                    case 1:
                        return new Rectangle(535 * moveFrame, 0, 535, 398);
                    case 2:
                        if (moveFrame == 3)
                        {
                            return new Rectangle(0, 398, 535, 398);
                        }
                        else
                        {
                            return new Rectangle(2140 + (535 * moveFrame), 0, 535, 398);
                        }
                    case 3:
                        return new Rectangle(535 * moveFrame + 535, 398, 535, 398);
                }
            }
            return new Rectangle();
        }

        /// <summary>
        /// Starts a throw only if one of the first maxAmmo shots is ready and no throw is already
        /// in progress. It sets the 20-frame pose, the sound switch and a new phase, while the
        /// launch itself happens later in Update.
        /// </summary>
        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            {
                for (int a = 0; a < shots.Count; a++)
                {
                    if (maxAmmo <= a)
                    {
                        break;
                    }
                    if (shots[a].state == BoomerangProjectile.State.ready && !justPressed)
                    {
                        {
                            justPressed = true;
                            animationLength = 20;
                            moveFrame = 0;
                            this.useKey = key;
                            this.overrideUseSoundName = "what_goes_around_throw";
                            if (skillRank < transformLevels[0])
                            {
                                Sound.WwiseSetPlayerSwitch("what_goes_around", "lvl1");
                            }
                            else if (skillRank < transformLevels[1])
                            {
                                Sound.WwiseSetPlayerSwitch("what_goes_around", "lvl2");
                            }
                            else
                            {
                                Sound.WwiseSetPlayerSwitch("what_goes_around", "lvl4");
                            }
                            PlayRandomUseSound();
                            previousPhase = phase;
                            // Next(1, 4) returns 1 to 3, so the loop always ends with a pose
                            // different from the previous one.
                            while (phase == previousPhase)
                            {
                                phase = Game1.randomNumberGen.Next(1, 4);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Launches the first ready shot among the first maxAmmo, then stops. The spawn rect is 35
        /// px beyond the right edge of the player's vital box, or 225 px left of its left edge,
        /// raised for phase 3 (y offset 37 instead of 57). The rect is sized to the tier's sprite
        /// frame. Each throw gets 80 frames of air time, so it turns at 40 and times out at 105,
        /// with pierce 4 and knockback of ±8 outward and 8 upward.
        /// </summary>
        public void SetRectangles()
        {
            for (int a = 0; a < shots.Count; a++)
            {
                if (maxAmmo <= a)
                {
                    break;
                }
                if (shots[a].state == BoomerangProjectile.State.ready)
                {
                    int yOffset = 57;
                    if (phase == 3)
                    {
                        yOffset = 37;
                    }
                    if (player.FacingRight)
                    {
                        Rectangle rect = new Rectangle(this.player.VitalRecX + player.VitalRecWidth + 35, this.player.VitalRecY + yOffset, 208, 69);
                        if (skillRank >= transformLevels[1])
                        {
                            rect = new Rectangle(this.player.VitalRecX + player.VitalRecWidth + 35, this.player.VitalRecY + yOffset, 208, 81);
                        }
                        else if (skillRank >= transformLevels[0])
                        {
                            rect = new Rectangle(this.player.VitalRecX + player.VitalRecWidth + 35, this.player.VitalRecY + yOffset, 274, 73);
                        }
                        shots[a].skillRank = skillRank;
                        shots[a].transformLevels = transformLevels;
                        shots[a].Throw(rect, damage, new Vector2(8f, -8), 1, 80, new Vector2(1, 0), 4);
                    }
                    else
                    {
                        Rectangle rect = new Rectangle(this.player.VitalRecX - 225, this.player.VitalRecY + yOffset, 208, 69);
                        if (skillRank >= transformLevels[1])
                        {
                            rect = new Rectangle(this.player.VitalRecX - 225, this.player.VitalRecY + yOffset, 208, 81);
                        }
                        else if (skillRank >= transformLevels[0])
                        {
                            rect = new Rectangle(this.player.VitalRecX - 225, this.player.VitalRecY + yOffset, 274, 73);
                        }
                        shots[a].skillRank = skillRank;
                        shots[a].transformLevels = transformLevels;
                        shots[a].Throw(rect, damage, new Vector2(-8, -8), 1, 80, new Vector2(-1, 0), 4);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The order matters: ammo is counted first, then the pose is chosen, the shot is launched
        /// at animationLength 3, queued presses are handled, the cooldown display is set, and the
        /// shots are updated last, so ammo and cooldown reflect the previous frame's shot states.
        /// </summary>
        public override void Update()
        {
            base.Update();
            StayInAir();

            {
                // ammo is the number of ready shots among the first maxAmmo. Shots in flight or
                // reloading are not counted.
                int availableShots = 0;
                for (int a = 0; a < shots.Count; a++)
                {
                    if (maxAmmo <= a)
                    {
                        break;
                    }
                    if (shots[a].state == BoomerangProjectile.State.ready)
                    {
                        availableShots++;
                    }
                }
                ammo = availableShots;
            }

            if (animationLength > 0)
            {
                player.MoveDuringAttackJump(0);
            }
            // Example: animationLength 20 to 13 gives pose frame 0, 12 to 9 gives 1, 8 to 5 gives
            // 2, and 4 or less gives 3. The shot is launched at 3, during the last pose frame.
            if (animationLength > 12)
            {
                moveFrame = 0;
            }
            else if (animationLength > 8)
            {
                moveFrame = 1;
            }
            else if (animationLength > 4)
            {
                moveFrame = 2;
            }
            else
            {
                moveFrame = 3;
            }
            if (animationLength == 3)
            {
                SetRectangles();
            }
            // Once the pose has run past zero, the throw is over and all queued useNext flags are
            // dropped.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
                useNext[0] = false;
                useNext[1] = false;
                useNext[2] = false;
            }
            // Queued presses are served in the order 2, 1, 0, one per finished pose. Each starts
            // another 20-frame throw if a shot is ready and clears only its own flag.
            if (animationLength == 0 && useNext[2])
            {
                for (int a = 0; a < shots.Count; a++)
                {
                    if (maxAmmo <= a)
                    {
                        break;
                    }
                    if (shots[a].state == BoomerangProjectile.State.ready)
                    {
                        animationLength = 20;
                        PlayRandomUseSound();
                        previousPhase = phase;
                        while (phase == previousPhase)
                        {
                            phase = Game1.randomNumberGen.Next(1, 4);
                        }
                        useNext[2] = false;
                        break;
                    }
                }
            }
            else if (animationLength == 0 && useNext[1])
            {
                for (int a = 0; a < shots.Count; a++)
                {
                    if (maxAmmo <= a)
                    {
                        break;
                    }
                    if (shots[a].state == BoomerangProjectile.State.ready)
                    {
                        animationLength = 20;
                        PlayRandomUseSound();
                        previousPhase = phase;
                        while (phase == previousPhase)
                        {
                            phase = Game1.randomNumberGen.Next(1, 4);
                        }
                        useNext[1] = false;
                        break;
                    }
                }
            }
            else if (animationLength == 0 && useNext[0])
            {
                for (int a = 0; a < shots.Count; a++)
                {
                    if (maxAmmo <= a)
                    {
                        break;
                    }
                    if (shots[a].state == BoomerangProjectile.State.ready)
                    {
                        animationLength = 20;
                        PlayRandomUseSound();
                        previousPhase = phase;
                        while (phase == previousPhase)
                        {
                            phase = Game1.randomNumberGen.Next(1, 4);
                        }
                        useNext[0] = false;
                        break;
                    }
                }
            }

            {
                // The displayed cooldown is the smallest remaining reloadTimer among reloading
                // shots, and 0 if none are reloading. Example: timers of 30 and 200 give 30.
                int shortestReload = 0;
                for (int a = 0; a < shots.Count; a++)
                {
                    if (maxAmmo <= a)
                    {
                        break;
                    }
                    if (shots[a].state == BoomerangProjectile.State.reloading)
                    {
                        if (shortestReload == 0 || shots[a].reloadTimer < shortestReload)
                        {
                            shortestReload = shots[a].reloadTimer;
                        }
                    }
                }
                currentCooldown = shortestReload;
            }

            // canUse is true when at least one of the first maxAmmo shots is ready after this
            // frame's shot updates.
            bool activeAtLeastOneProjectile = false;
            for (int a = 0; a < shots.Count; a++)
            {
                if (maxAmmo <= a)
                {
                    break;
                }
                shots[a].Update();
                if (shots[a].state == BoomerangProjectile.State.ready)
                {
                    activeAtLeastOneProjectile = true;
                }
            }

            canUse = activeAtLeastOneProjectile;
        }

        /// <summary>
        /// While the throw pose runs, the rank's sprite is drawn over the player's rec and flipped
        /// when the player faces left. Then every shot is offered a draw with tier 2 at rank 5 and
        /// above, tier 1 at ranks 3 to 4, and 0 otherwise.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                if (skillRank >= transformLevels[1])
                {
                    s.Draw(rankThreeSprite, player.Rec, GetSourceRec(), Color.White, 0, new Vector2(), (!player.FacingRight) ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
                }
                else if (skillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec, GetSourceRec(), Color.White, 0, new Vector2(), (!player.FacingRight) ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0, new Vector2(), (!player.FacingRight) ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
                }
            }

            for (int a = 0; a < shots.Count; a++)
            {
                int level = 0;
                if (skillRank >= transformLevels[1])
                {
                    level = 2;
                }
                else if (skillRank >= transformLevels[0])
                {
                    level = 1;
                }
                shots[a].Draw(s, level);
            }
        }

        /// <summary>
        /// Keeps flights and reload timers advancing on this path. The throw pose, ammo, cooldown
        /// and canUse are not updated here.
        /// </summary>
        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            for (int a = 0; a < shots.Count; a++)
            {
                if (maxAmmo <= a)
                {
                    break;
                }
                shots[a].Update();
            }
        }

        /// <summary>
        /// Draws the shots with the same tier selection as Draw, without the player's throw pose.
        /// </summary>
        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);
            for (int a = 0; a < shots.Count; a++)
            {
                int level = 0;
                if (skillRank >= transformLevels[1])
                {
                    level = 2;
                }
                else if (skillRank >= transformLevels[0])
                {
                    level = 1;
                }
                shots[a].Draw(s, level);
            }
        }
    }
}
