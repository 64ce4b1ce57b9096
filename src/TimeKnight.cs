/*
 * Drives a giant armored boss one frame at a time. Update does nothing but count down the hit
 * pause while it is active; otherwise it runs the shared enemy update, then Move, then the
 * cooldowns, the spear pools and a 300-frame health history. Move either picks a weighted action
 * while idle or advances the current attack, collapse, retreat or landing. TakeHit clamps health
 * at 80, 55, 30 and 5 percent to force each collapse, and Move then waits for more damage before
 * the boss leaps away and lands again. After the third landing a chapter flag starts phase three,
 * which reweights the choices and fires spears without pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Steamworks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    /// <summary>
    /// moveFrame, attackFrame and frameDelay are shared by every state, so each state change resets
    /// them (usually to 0 and 5) before the next animation starts; otherwise the new animation
    /// would begin mid-sequence.
    /// </summary>
    public class TimeKnight : Boss
    {
        /// <summary>
        /// Every cooldown below counts down by one in UpdateCooldowns, and an action can only be
        /// picked once its counter is at zero. The constructor replaces the enemy-wave value with
        /// 1000.
        /// </summary>
        int maxsummonEnemiesCooldown = 200, summonEnemiesCooldown;
        int maxgroundSpearsCooldown = 200, groundSpearsCooldown;
        int maxforcePushCooldown = 200, forcePushCooldown;
        int maxSpearsCooldown = 600, spearsCooldown;
        /// <summary>
        /// idleTime is the number of frames left standing before the next pick, and maxIdleTime
        /// refills it. idleCooldown is set when an idle stretch ends and blocks picking idle again
        /// for 300 frames.
        /// </summary>
        int maxIdleTime = 180, idleTime;
        int maxIdleCooldown = 300, idleCooldown;

        /// <summary>
        /// Camera shake strength for each footstep, recomputed from the distance to the player in
        /// MoveTowardPlayer.
        /// </summary>
        float stepShakeMag;

        /// <summary>
        /// The weights are added up into cumulative thresholds against a roll of 0 to 100. With the
        /// defaults, basic is below 30, spears below 55, ground spears below 75 and enemies below
        /// 80. Ground smash starts at weight 0, so it only takes a share once phase three assigns
        /// it one.
        /// </summary>
        int attackWeight = 30, enemiesWeight = 5, groundSpearsWeight = 20, summonSpearsWeight = 25, idleWeight = 20, groundSmashWeight;
        /// <summary>
        /// knockDownState counts collapses from 0 to 4. TakeHit raises it, and Move reads it to
        /// choose the retreat threshold and to end the fight at 4.
        /// </summary>
        int knockDownState, taunttimer, flinchFrame, flinchDelay = 5;
        bool flinching;
        /// <summary>
        /// groundSmashAttackWarningLoop counts how many times the landing warning animation has
        /// looped. Die reuses it as its own loop counter.
        /// </summary>
        int groundSmashAttackWarningLoop, phase3GroundSpearTimer, groundSmashHoverTimer;
        /// <summary>
        /// damageToKnockBack is the amount of health lost within the 300-frame history window that
        /// makes Move queue a force push.
        /// </summary>
        int damageToKnockBack = 2000;

        public Movestate movementState;
        public AttackState attackState;
        public SpawnEnemyState spawnEnemyState;
        public RetreatState retreatState;
        public Intentions intentions;

        /// <summary>
        /// Fist holds the position and facing of the fist sprite thrown at the end of a basic
        /// attack. Update raises it and Draw renders it.
        /// </summary>
        public struct Fist
        {
            public Vector2 fistPos;
            public bool facingRight;

            public void SetFist(Vector2 fistPos, bool facingRight)
            {
                this.fistPos = fistPos;
                this.facingRight = facingRight;
            }
        }

        Fist fist;

        public bool hardMode;

        /// <summary>
        /// These are the default hit damages. Every constructor branch overwrites them.
        /// </summary>
        int spearDamage = 1;
        int basicAttackDamage = 4;
        int groundSpearDamage = 5;
        int groundImpactDamage = 10;

        /// <summary>
        /// Picks the stats from the demo state, normal mode or hard mode, then builds the hitboxes
        /// and the two projectile pools. Field initializers run before this body, so any values
        /// assigned here replace them.
        /// </summary>
        public TimeKnight(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, bool hard = false)
            : base(pos, type, g, ref play, cur)
        {
            hardMode = hard;
            health = 0;
            experienceGiven = 0;

            // The igf demo state gets its own fixed stats, a little below those of normal mode.
            if (game.demoState == Game1.DemoState.igf)
            {
                maxHealth = 155000;
                level = 40;
                tolerance = 650;
                spearDamage = 1000;
                basicAttackDamage = 1650;
                groundSpearDamage = 1100;
                groundImpactDamage = 1050;
                damageToKnockBack = 8000;
            }
            else if (!hardMode)
            {
                maxHealth = 175000;
                level = 40;
                tolerance = 750;
                spearDamage = 1100;
                basicAttackDamage = 1850;
                groundSpearDamage = 1300;
                groundImpactDamage = 1250;
                damageToKnockBack = 8000;
            }
            else
            {
                // Hard mode scales with the number of recorded defeats of this boss, clamped to 0
                // through 3, so the stats stop growing after three wins.
                defeats = game.betaBossManager.betaBossDefeats["Time Knight"];
                defeats = HelperMethods.Clamp(defeats, 0, 3);

                // Worked example with 2 defeats: maxHealth 240000, level 44, tolerance 850, 50000
                // experience, spear 1550, melee 2600, ground spear 1700, impact 1950, knockback
                // threshold 13000.
                maxHealth = (200000 + (defeats * 20000));
                level = 42 + defeats;
                tolerance = 750 + (defeats * 50);
                experienceGiven = 30000 + (defeats * 10000);
                spearDamage = 1200 + (defeats * 175);
                basicAttackDamage = 2000 + (defeats * 300);
                groundSpearDamage = 1400 + (defeats * 150);
                groundImpactDamage = 1350 + (defeats * 300);

                damageToKnockBack = 10000 + (defeats * 1500);

                // Each defeat shortens the volley cooldown by 33 frames, so 3 defeats give 501.
                maxSpearsCooldown = 600 - (defeats * 33);
            }

            // This runs after every branch, so all modes wait 1000 frames before the first enemy
            // wave.
            maxsummonEnemiesCooldown = 1000;
            summonEnemiesCooldown = maxsummonEnemiesCooldown;

            rec = new Rectangle(
            (int)position.X,
            (int)position.Y,
            1722,
            1250);
            currentlyInMoveState = false;
            // The hurtbox is much smaller than the 1722 by 1250 sprite box, and Update moves it to
            // offset 724, 669 inside rec every frame.
            vitalRec = new Rectangle((int)position.X, (int)position.Y, 320, 430);
            moveSpeed = 3;
            distanceFromBottomRecToFeet = 90;
            // This replaces the field initializer of 180, so a pending intention is abandoned
            // after 600 frames.
            maxTimeAfterIntentionsPicked = 600;
            healthBarRec.Width = 0;
            drawHUDName = true;
            // This padding is part of the left-edge bound that MoveTowardPlayer uses to stop the
            // walk.
            rectanglePaddingLeftRight = 366;
            movementState = Movestate.idle;
            idleTime = maxIdleTime;
            yScroll = true;
            canBeStunned = false;
            immuneToFire = true;
            canBeKnockbacked = false;

            // This is a fixed pool of 15 spears that are reused rather than allocated. A spear is
            // free while its dead flag is set.
            spearPool = new List<TimeKnightSpear> { new TimeKnightSpear(), new TimeKnightSpear(), new TimeKnightSpear(), new TimeKnightSpear(), new TimeKnightSpear(), new TimeKnightSpear(), new TimeKnightSpear(),
        new TimeKnightSpear(), new TimeKnightSpear(), new TimeKnightSpear(), new TimeKnightSpear(), new TimeKnightSpear(), new TimeKnightSpear(), new TimeKnightSpear(),
        new TimeKnightSpear() };

            // The ground spear pool must stay the same size as spearPool, because Update,
            // ClearSpears and Draw index both pools with the spearPool count.
            groundSpearPool = new List<TimeKnightGroundSpear> { new TimeKnightGroundSpear(), new TimeKnightGroundSpear(), new TimeKnightGroundSpear(), new TimeKnightGroundSpear(), new TimeKnightGroundSpear(), new TimeKnightGroundSpear(), new TimeKnightGroundSpear(),

        new TimeKnightGroundSpear(), new TimeKnightGroundSpear(), new TimeKnightGroundSpear(), new TimeKnightGroundSpear(), new TimeKnightGroundSpear(), new TimeKnightGroundSpear(), new TimeKnightGroundSpear(),
        new TimeKnightGroundSpear() };

            // Newest entry first, capped at 300 entries; Move compares the oldest entry with the
            // newest.
            healthPerFrame = new List<int>();

            // The boss starts in none rather than idle. Random picking only begins once something
            // sets idle, such as a cutscene method.
            movementState = Movestate.none;

            // The fist is only moved and drawn while its Y is below mapRec.Y - 480.
            fist.fistPos = new Vector2(-500, -1000);
        }

        /// <summary>
        /// Horizontal distance in pixels at which a pending basic attack stops walking and swings.
        /// </summary>
        int meleeRange = 500;

        int basicAttackState = 0;

        /// <summary>
        /// Frames between basic attacks. Phase three sets it to 0.
        /// </summary>
        int maxAttackCooldown = 30;

        /// <summary>
        /// Counts the frames an intention has been pending without starting, mostly while walking
        /// toward the player.
        /// </summary>
        int timeAfterIntentionsPicked = 0, maxTimeAfterIntentionsPicked = 180;

        /// <summary>
        /// Shared hitbox rebuilt by each attack and landing before CheckHitPlayer uses it.
        /// </summary>
        Rectangle attackRec;

        /// <summary>
        /// The action Move has chosen but not yet started. Move's switch turns it into a movement
        /// and attack state and then clears it.
        /// </summary>
        public enum Intentions
        {
            none,
            basic,
            spawnEnemies,
            summonSpears,
            forcePush,
            groundSpears,
            groundSmash
        }

        /// <summary>
        /// Stages of the leap, hover and landing that follows the first three collapses.
        /// </summary>
        public enum RetreatState
        {
            none,
            leap,
            hover,
            returnToFight,
            land
        }

        /// <summary>
        /// Top-level state. Move branches on it and Draw picks the sprite family from it.
        /// </summary>
        public enum Movestate
        {
            idle,
            attacking,
            moving,
            knockedDown,
            retreating,
            groundSmash,
            dying,
            spawning,
            none
        }

        /// <summary>
        /// Which attack runs while the movement state is attacking.
        /// </summary>
        public enum AttackState
        {
            none,
            basic,
            spawnEnemies,
            summonSpears,
            forcePush,
            groundSpears,
            groundSmash
        }

        /// <summary>
        /// Sub-stages of the enemy wave attack. The ground smash reuses them for its own leap,
        /// warning and landing.
        /// </summary>
        public enum SpawnEnemyState
        {
            none,
            leap,
            hover,
            returnToFight,
            land
        }

        public int staticNum;

        List<TimeKnightSpear> spearPool;
        /// <summary>
        /// Counts down while a volley is active. A spear fires whenever it is a multiple of 60.
        /// </summary>
        int spearSummonTimer;
        List<TimeKnightGroundSpear> groundSpearPool;

        /// <summary>
        /// True while SummonSpears is firing. It blocks picking another volley.
        /// </summary>
        public bool summoningSpears;

        /// <summary>
        /// When set, Draw always shows the final landing frame, whatever the state.
        /// </summary>
        public bool cutsceneJustLanded;

        /// <summary>
        /// The order matters: Move runs before the cooldowns tick, and the hurtbox is moved after
        /// Move, so Move works with last frame's vitalRec.
        /// </summary>
        public override void Update(int mapwidth)
        {
            // While a hit pause is active, nothing updates or animates and the health history
            // doesn't grow.
            if (hitPauseTimer <= 0)
            {
                base.Update(mapwidth);
                // The thrown fist rises 55 pixels per frame until it passes 480 above the map top,
                // where Draw also stops showing it.
                if (fist.fistPos.Y > currentMap.mapRec.Y - 480)
                    fist.fistPos.Y -= 55;
                // The HUD face texture is fetched again if it is missing or was disposed.
                if (faceTexture == null || faceTexture.IsDisposed)
                {
                    faceTexture = game.EnemySpriteSheets["Don Face Small"];
                }
                Move(currentMap.MapWidth);
                UpdateCooldowns();
                UpdateRectangles();
                // Phase three reapplies its weights every frame. In hard mode it only takes effect
                // with more than 2 defeats or at 33 percent health or less.
                if (game.ChapterFour.ChapterBooleans["startedPhaseThree"])
                {
                    if (hardMode == false || defeats > 2 || health <= maxHealth * 0.33f)
                    {
                        // Setting summoningSpears every frame keeps SummonSpears firing for all of
                        // phase three, and the summonSpears weight is 0 so no separate volley is
                        // picked.
                        summoningSpears = true;
                        attackWeight = 40;
                        enemiesWeight = 20;
                        groundSpearsWeight = 0;
                        summonSpearsWeight = 0;
                        idleWeight = 20;
                        groundSmashWeight = 20;
                        maxAttackCooldown = 0;

                        // Ground spears erupt on their own timer here, in addition to any that are
                        // picked. Each hard-mode defeat shortens the gap by 33 frames, so 3
                        // defeats give 351.
                        phase3GroundSpearTimer--;
                        if (phase3GroundSpearTimer <= 0)
                        {
                            SummonGroundSpears();
                            if (hardMode == false)
                            {
                                phase3GroundSpearTimer = 450; //7.5
                            }
                            else
                            {
                                phase3GroundSpearTimer = 450 - (defeats * 33); //7.5
                            }
                        }
                    }
                }
                // SummonSpears does nothing unless a volley is active, so calling it every frame
                // is harmless outside volleys.
                SummonSpears();

                vitalRec.X = rec.X + 724;
                vitalRec.Y = rec.Y + 669;

                // Both pools share the index. A spear that has died but is still active gets Reset
                // so it returns to the pool; live spears are updated.
                for (int i = 0; i < spearPool.Count; ++i)
                {
                    if (spearPool[i].dead && spearPool[i].active)
                        spearPool[i].Reset();
                    else if (!spearPool[i].dead)
                        spearPool[i].Update();
                    if (groundSpearPool[i].dead && groundSpearPool[i].active)
                        groundSpearPool[i].Reset();
                    else if (!groundSpearPool[i].dead)
                        groundSpearPool[i].Update();
                }

                // Rolling window of the last 300 health values, newest at index 0. With 300
                // entries the oldest is dropped before the new one is inserted.
                if (healthPerFrame.Count < 300)
                {
                    healthPerFrame.Insert(0, health);
                }
                else
                {
                    healthPerFrame.RemoveAt(299);
                    healthPerFrame.Insert(0, health);
                }
            }
            else
            {
                hitPauseTimer--;
            }
        }
        /// <summary>
        /// Each counter is lowered by one per frame and stops at zero. idleTime is also lowered by
        /// Move while idle.
        /// </summary>
        public void UpdateCooldowns()
        {
            if (groundSpearsCooldown > 0)
            {
                groundSpearsCooldown--;
            }
            if (spearsCooldown > 0)
            {
                spearsCooldown--;
            }
            if (forcePushCooldown > 0)
            {
                forcePushCooldown--;
            }
            if (summonEnemiesCooldown > 0)
            {
                summonEnemiesCooldown--;
            }
            if (attackCooldown > 0)
            {
                attackCooldown--;
            }
            if (idleTime > 0)
            {
                idleTime--;
            }
            if (idleCooldown > 0)
            {
                idleCooldown--;
            }
        }

        /// <summary>
        /// The intro landing, driven by a cutscene each frame. It returns true once the 10-frame
        /// landing finishes and the boss is idle.
        /// </summary>
        public bool CutsceneDropIntoMap()
        {
            movementState = Movestate.spawning;
            // This condition is only true for one tick near the start of frame 1, so the shake and
            // zoom fire once on impact.
            if (frameDelay == 1 && moveFrame == 1)
            {
                game.Camera.ShakeCamera(30, 20);
                game.Camera.ZoomCameraDuringHits(25);
            }
            // Frame 10 is held for 15 ticks instead of 6 so the final pose lingers before the
            // method reports that it has finished.
            if (HelperMethods.UpdateAnimation(ref frameDelay, moveFrame == 10 ? 15 : 6, ref moveFrame, 10))
            {
                movementState = Movestate.idle;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loops the idle animation while a cutscene keeps the boss standing.
        /// </summary>
        public void CutsceneStand()
        {
            movementState = Movestate.idle;
            HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 10);
        }

        /// <summary>
        /// Runs once per frame and owns the whole behaviour: the taunt countdown, distances,
        /// collapse, retreat, choosing an intention, turning it into an attack, and running that
        /// attack through Attack.
        /// </summary>
        public override void Move(int mapWidth)
        {
            // The taunt countdown only advances while the boss is on its feet. Laugh sets it to
            // -1, which cancels a pending taunt because the sound only plays when a positive count
            // reaches zero.
            if (movementState != Movestate.dying && movementState != Movestate.knockedDown && movementState != Movestate.retreating)
            {
                if (taunttimer > 0)
                {
                    taunttimer--;
                    if (taunttimer <= 0)
                    {
                        PlaySound("tk_taunt");
                    }
                }
            }
            // Both distances are measured between the centers of the hurtboxes. The horizontal one
            // drops Y so height differences don't delay the melee.
            distanceFromPlayer = Vector2.Distance(new Vector2(VitalRec.Center.X, vitalRec.Center.Y), new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y));
            horizontalDistanceToPlayer = Math.Abs(Vector2.Distance(new Vector2(player.VitalRec.Center.X, 0), new Vector2(vitalRec.Center.X, 0)));
            // While knocked down, the boss doesn't act. It waits for the player to deal more
            // damage past the next threshold.
            if (movementState == Movestate.knockedDown)
            {
                // The collapse plays frames 0 to 5 at 8 ticks each and then holds at frame 6.
                // TakeHit only starts a flinch at frame 6.
                if (moveFrame < 6)
                {
                    frameDelay--;

                    if (frameDelay <= 0)
                    {
                        frameDelay = 8;
                        moveFrame++;
                    }
                }
                else
                {
                    if (flinching)
                    {
                        if (HelperMethods.UpdateAnimation(ref flinchDelay, 5, ref flinchFrame, 2))
                        {
                            flinching = false;
                        }
                    }
                }

                // The retreat thresholds sit 5 points below the collapse clamps. Worked example
                // with maxHealth 175000: the first collapse clamps health at 140000, and the leap
                // begins once hits bring it to 131250 or less.
                if ((health <= maxHealth * 0.75f && knockDownState == 1) || (health <= maxHealth * 0.5f && knockDownState == 2) || (health <= maxHealth * 0.25f && knockDownState == 3))
                {
                    PlaySound("tk_leap");
                    moveFrame = 0;
                    frameDelay = 5;
                    movementState = Movestate.retreating;
                    retreatState = RetreatState.leap;
                    flinching = false;
                    canBeHurt = false;
                }
                else if (health <= 1 && knockDownState == 4)
                {
                    // The fourth collapse ends the fight once health reaches 1. Health is pinned
                    // at 1 and hits are blocked.
                    health = 1;
                    moveFrame = 0;
                    frameDelay = 5;
                    canBeHurt = false;

                    // Outside hard mode, the defeat hands control to the chapter: it sets the
                    // beaten flag, checks an achievement and selects the defeat scene for the
                    // current demo state.
                    if (!hardMode)
                    {
                        game.CurrentChapter.state = Chapter.GameState.Cutscene;

                        game.ChapterFour.ChapterBooleans["beatTimeKnight"] = true;

                        game.CheckAchievementUnlock(AchievementManager.Achievement.History_Is_Cancelled);
                        if (game.demoState == Game1.DemoState.igf)
                        {
                            game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.IGFDemoTimeKnightDefeated;
                        }
                        else
                        {
                            game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.TimeKnightDefeated;
                        }
                    }
                }
            }
            else if (movementState == Movestate.retreating)
            {
                // The retreat runs in order: leap, hover while the player fights elsewhere,
                // warning animation as the boss comes back, then a damaging landing.
                switch (retreatState)
                {
                    case RetreatState.leap:
                        // When the 11-frame leap ends, the boss starts hovering, and the phase-one
                        // boss's shield is dropped if that boss is the current chapter boss.
                        if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 11))
                        {
                            attackFrame = 0;
                            frameDelay = 5;
                            retreatState = RetreatState.hover;
                            if (game.CurrentChapter.CurrentBoss is TimeKnightPhaseOne)
                            {
                                (game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne).DeactivatePhaseTwoShield();
                                // A line of spoken encouragement for each of the first three
                                // retreats, shown only outside hard mode.
                                if (!hardMode)
                                {
                                    switch (knockDownState)
                                    {
                                        case 1:
                                            Chapter.effectsManager.AddInGameDialogue("The shield around the Machine is down, Daryl! Now's your chance!", "The Janitor", "Normal", 200);
                                            break;
                                        case 2:
                                            Chapter.effectsManager.AddInGameDialogue("The shield is down again! Go kick its ass!", "The Janitor", "Normal", 200);
                                            break;
                                        case 3:
                                            Chapter.effectsManager.AddInGameDialogue("You almost got it, kid! Destroy that Machine!", "The Janitor", "Normal", 200);
                                            break;
                                    }
                                }
                            }
                        }
                        // The boss becomes untouchable from leap frame 5, once it is visually
                        // leaving the ground.
                        if (moveFrame > 4)
                        {
                            canBeHurt = false;
                        }
                        break;
                    case RetreatState.hover:
                        // The hover ends when the current chapter boss, not this one, drops past
                        // 66 percent, 33 percent or 1 health for the first, second and third
                        // retreat.
                        if ((game.CurrentChapter.CurrentBoss.health <= game.CurrentChapter.CurrentBoss.MaxHealth * 0.66f && knockDownState == 1)
                            || (game.CurrentChapter.CurrentBoss.health <= game.CurrentChapter.CurrentBoss.MaxHealth * 0.33f && knockDownState == 2)
                            || (game.CurrentChapter.CurrentBoss.health <= 1 && knockDownState == 3))
                        {
                            // The chapter boss's health is clamped to the exact threshold so that
                            // overkill damage can't carry into the next stage. The third retreat
                            // has no clamp.
                            switch (knockDownState)
                            {
                                case 1:
                                    game.CurrentChapter.CurrentBoss.health = (int)(game.CurrentChapter.CurrentBoss.MaxHealth * 0.66f);
                                    break;
                                case 2:
                                    game.CurrentChapter.CurrentBoss.health = (int)(game.CurrentChapter.CurrentBoss.MaxHealth * 0.33f);
                                    break;
                            }
                            moveFrame = 0;
                            frameDelay = 5;
                            retreatState = RetreatState.returnToFight;

                            // The boss always returns at X 720, whatever its position when it
                            // left.
                            PositionX = 720;
                            UpdatePosition();
                            if (game.CurrentChapter.CurrentBoss is TimeKnightPhaseOne)
                            {
                                (game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne).ActivatePhaseTwoShield();
                            }
                        }
                        break;
                    case RetreatState.returnToFight:
                        // hoverPosY first sinks 25 pixels per frame to zero. Only then does the
                        // 5-frame warning animation play, after which the landing starts and the
                        // taunt is set for 120 frames later.
                        if (hoverPosY <= 0)
                        {
                            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 5))
                            {
                                hoverPosY = 0;

                                moveFrame = 0;
                                frameDelay = 5;
                                retreatState = RetreatState.land;
                                PlaySound("tk_land");
                                taunttimer = 120;
                            }
                        }
                        else
                        {
                            hoverPosY -= 25;
                        }
                        break;
                    case RetreatState.land:
                        // The landing hits with two boxes: one under the boss and a tall column
                        // through its body. Horizontal knockback pushes the player away from the
                        // center of the impact.
                        Rectangle landRecLeft = new Rectangle(rec.X + 672, rec.Y, 420, 860);
                        attackRec = new Rectangle(rec.X + 490, rec.Y + 860, 800, 320);
                        // Fires once, on the first tick of frame 1, as in the intro landing.
                        if (frameDelay == 1 && moveFrame == 1)
                        {
                            game.Camera.ShakeCamera(30, 20);
                            game.Camera.ZoomCameraDuringHits(25);
                        }
                        if (HelperMethods.UpdateAnimation(ref frameDelay, moveFrame == 10 ? 15 : 6, ref moveFrame, 10))
                        {
                            FinishAttack();
                            summonEnemiesCooldown = maxsummonEnemiesCooldown;
                            // Ending the third retreat's landing turns on phase three, which
                            // Update then applies every frame.
                            if (knockDownState == 3)
                            {
                                game.ChapterFour.ChapterBooleans["startedPhaseThree"] = true;
                            }
                        }

                        // The boss can be hurt again from landing frame 4, once the impact frames
                        // 1 to 3 are over.
                        if (moveFrame > 3)
                        {
                            canBeHurt = true;
                        }
                        if (moveFrame < 4 && moveFrame > 0)
                        {
                            if (CheckHitPlayer(attackRec, groundImpactDamage, level, new Vector2(attackRec.Center.X < player.VitalRec.Center.X ? 10 : -10, -35), 3, 3, 3) || CheckHitPlayer(landRecLeft, groundImpactDamage, level, new Vector2(attackRec.Center.X < player.VitalRec.Center.X ? 10 : -10, 25), 3, 3, 3))
                            {
                                Laugh();
                            }
                        }
                        break;
                }
            }
            else if (movementState != Movestate.attacking)
            {
                // Health lost over the window is the oldest value minus the newest. For example,
                // 175000 three hundred frames ago and 166000 now is 9000, which is above 8000. The
                // window is cleared even when the push is on cooldown or the player is 500 or more
                // pixels away, so the same damage can't trigger it twice.
                if (healthPerFrame.Count >= 300)
                {
                    if (healthPerFrame[299] - healthPerFrame[0] > damageToKnockBack)
                    {
                        if (forcePushCooldown <= 0 && horizontalDistanceToPlayer < 500)
                        {
                            intentions = Intentions.forcePush;
                        }
                        healthPerFrame.Clear();
                    }
                }
                // If the pending intention doesn't start within maxTimeAfterIntentionsPicked
                // frames, phase three switches it to a ground smash, which needs no range;
                // otherwise the boss drops it and goes idle.
                if (intentions != Intentions.none)
                {
                    timeAfterIntentionsPicked++;
                    if (timeAfterIntentionsPicked >= maxTimeAfterIntentionsPicked)
                    {
                        if (game.ChapterFour.ChapterBooleans["startedPhaseThree"])
                        {
                            intentions = Intentions.groundSmash;
                        }
                        else
                        {
                            intentions = Intentions.none;
                            movementState = Movestate.idle;
                            moveFrame = 0;
                            frameDelay = 5;
                            timeAfterIntentionsPicked = 0;
                        }
                    }
                }
                else
                {
                    timeAfterIntentionsPicked = 0;
                }
                // A new action is only drawn from an idle stance with nothing pending, and only
                // after the idle time runs out.
                if (movementState == Movestate.idle && intentions == Intentions.none)
                {
                    if (idleTime <= 0)
                    {
                        // Each pass draws a roll from 0 to 100. A roll that lands on an action
                        // whose cooldown hasn't finished picks nothing and rolls again. On the
                        // fifth pass the idle branch is forced, which refills idleTime and ends
                        // the loop.
                        int loopProtector = 0;
                        do
                        {
                            loopProtector++;
                            int r = Game1.randomNumberGen.Next(101);
                            // Outside phase three, the basic threshold shrinks by the horizontal
                            // distance divided by 500, so at 1000 pixels away it is 28 rather than
                            // 30. In phase three the thresholds are basic 40, enemies 60, smash 80
                            // and idle 80, so a roll of 80 or more rolls again.
                            if (r < attackWeight - (game.ChapterFour.ChapterBooleans["startedPhaseThree"] ? 0 : (horizontalDistanceToPlayer / 500)) && attackCooldown <= 0)
                            {
                                intentions = Intentions.basic;
                            }
                            else if (r < summonSpearsWeight + attackWeight && spearsCooldown <= 0 && !summoningSpears)
                            {
                                intentions = Intentions.summonSpears;
                            }
                            else if (r < summonSpearsWeight + attackWeight + groundSpearsWeight && groundSpearsCooldown <= 0)
                            {
                                intentions = Intentions.groundSpears;
                            }
                            else if (r < summonSpearsWeight + attackWeight + groundSpearsWeight + enemiesWeight && summonEnemiesCooldown <= 0)
                            {
                                intentions = Intentions.spawnEnemies;
                            }
                            else if (r < summonSpearsWeight + attackWeight + groundSpearsWeight + enemiesWeight + groundSmashWeight && summonEnemiesCooldown <= 0)
                            {
                                intentions = Intentions.groundSmash;
                            } 
                            else if (r < summonSpearsWeight + attackWeight + groundSpearsWeight + enemiesWeight + idleWeight && idleCooldown <= 0 || loopProtector >= 5)
                            {
                                // Picking idle refills idleTime, which ends the do-while because
                                // its condition requires idleTime to be zero or less.
                                intentions = Intentions.none;
                                idleTime = maxIdleTime;
                            }
                            if (intentions != Intentions.none)
                            {
                                break;
                            }
                        } while (idleTime <= 0);
                    }
                    else
                    {
                        // This decrement comes on top of the one in UpdateCooldowns, so while idle
                        // the count drops by two per frame. When it reaches zero, idleCooldown
                        // starts so the next pick can't be idle right away.
                        idleTime--;
                        HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 10);
                        if (idleTime <= 0)
                        {
                            idleCooldown = maxIdleCooldown;
                        }
                    }
                }
                // Each intention except basic starts its attack on the same frame. Every case
                // resets attackFrame and frameDelay and clears the intention so it doesn't start
                // twice.
                switch (intentions)
                {
                    case Intentions.basic:
                        // Basic walks toward the player until the boss is within meleeRange
                        // horizontally, then turns and swings. The intention stays set while it
                        // walks, so the timeout above can abandon it.
                        if (horizontalDistanceToPlayer > meleeRange)
                        {
                            MoveTowardPlayer(mapWidth);
                        }
                        else
                        {
                            FacePlayer();
                            PlaySound("tk_melee");
                            basicAttackState = 1;
                            movementState = Movestate.attacking;
                            attackState = AttackState.basic;
                            attackFrame = 0;
                            frameDelay = 5;
                            intentions = Intentions.none;
                        }
                        break;
                    case Intentions.summonSpears:
                        PlaySound("tk_summon_spears");
                        movementState = Movestate.attacking;
                        attackState = AttackState.summonSpears;
                        attackFrame = 0;
                        frameDelay = 5;
                        intentions = Intentions.none;
                        break;
                    case Intentions.groundSpears:
                        PlaySound("tk_summon_spears");
                        movementState = Movestate.attacking;
                        attackState = AttackState.groundSpears;
                        attackFrame = 0;
                        frameDelay = 5;
                        intentions = Intentions.none;
                        break;
                    case Intentions.forcePush:
                        FacePlayer();
                        PlaySound("tk_knockback_long");
                        movementState = Movestate.attacking;
                        attackState = AttackState.forcePush;
                        attackFrame = 0;
                        frameDelay = 5;
                        intentions = Intentions.none;
                        break;
                    // The enemy wave and the ground smash both begin with the same leap sound and
                    // the leap sub-state. The smash also resets its hover timer.
                    case Intentions.spawnEnemies:
                        PlaySound("tk_leap");
                        movementState = Movestate.attacking;
                        attackState = AttackState.spawnEnemies;
                        spawnEnemyState = SpawnEnemyState.leap;
                        attackFrame = 0;
                        frameDelay = 5;
                        intentions = Intentions.none;
                        break;
                    case Intentions.groundSmash:
                        PlaySound("tk_leap");
                        movementState = Movestate.attacking;
                        attackState = AttackState.groundSmash;
                        spawnEnemyState = SpawnEnemyState.leap;
                        groundSmashHoverTimer = 0;
                        attackFrame = 0;
                        frameDelay = 5;
                        intentions = Intentions.none;
                        break;
                    default:
                        break;
                }
            }
            else if (movementState == Movestate.attacking)
            {
                Attack();
            }
        }
        /// <summary>
        /// Advances the 18-frame walk cycle, from 0 to 17, and moves moveSpeed pixels per frame
        /// toward the player's hurtbox center, except on the planted-foot frames.
        /// </summary>
        public void MoveTowardPlayer(int mapWidth)
        {
            // Entering the walk from another state restarts the cycle at frame 0.
            if (currentlyInMoveState == false)
            {
                moveFrame = 0;
            }
            movementState = Movestate.moving;

            // Frames 0 to 3 and 9 to 12 last 8 ticks and the rest last 10, giving the stride its
            // uneven rhythm.
            frameDelay--;
            if (frameDelay <= 0)
            {
                moveFrame++;
                if (moveFrame == 0 || moveFrame == 1 || moveFrame == 2 || moveFrame == 3 || moveFrame == 9 || moveFrame == 10 || moveFrame == 11 || moveFrame == 12)
                {
                    frameDelay = 8;
                }
                else
                {
                    frameDelay = 10;
                }
            }
            if (moveFrame > 17)
            {
                moveFrame = 0;
            }

            currentlyInMoveState = true;

            // Frames 0, 1, 2, 9, 10 and 11 are planted-foot frames. The boss turns to face the
            // player but doesn't slide on them.
            if (moveFrame != 0 && moveFrame != 1 && moveFrame != 2 && moveFrame != 9 && moveFrame != 10 && moveFrame != 11)
            {
                if (player.VitalRec.Center.X < vitalRec.Center.X)
                {
                    facingRight = false;
                    // Leftward movement stops once the padded left edge would come within 6 pixels
                    // of zero. Rightward movement stops once position.X passes mapWidth - 6.
                    if ((position.X + rectanglePaddingLeftRight - (20)) < 6)
                    {

                    }
                    else
                        position.X -= moveSpeed;
                }
                else
                {
                    facingRight = true;
                    if (position.X > mapWidth - (6))
                    {

                    }
                    else
                        position.X += moveSpeed;
                }
            }

            // Shake falls off with distance: 3500 / 1000 gives 3.5, results under 1 become 0 so
            // distant steps don't shake at all, and near steps are capped at 4.
            stepShakeMag = (3500 / Vector2.Distance(new Vector2(rec.Center.X, rec.Center.Y), new Vector2(player.Rec.Center.X, player.Rec.Center.Y)));
            if (stepShakeMag < 1)
            {
                stepShakeMag = 0;
            }
            if (stepShakeMag > 4)
            {
                stepShakeMag = 4;
            }

            // Footfalls land on frames 0 and 9. The sound is tied to one frameDelay value so it
            // plays once per footfall rather than every tick.
            if (moveFrame == 0 || moveFrame == 9)
            {
                Game1.camera.ShakeCamera(3, stepShakeMag);
                if (frameDelay == 5)
                    Sound.PlaySoundEvent(soundObject, "tk_walk");
            }



            moveTimer--;
            currentlyInMoveState = true;
        }

        /// <summary>
        /// Returns to idle from any attack. Next(101) &lt;= idleChance passes with probability
        /// (idleChance + 1) / 101, so 50 gives about half. When it passes, the full idle time is
        /// refilled; otherwise idleTime is usually already zero and the next action is drawn at
        /// once.
        /// </summary>
        public void FinishAttack(int idleChance = 50)
        {
            moveFrame = 0;
            attackState = AttackState.none;
            intentions = Intentions.none;
            movementState = Movestate.idle;
            frameDelay = 5;
            attackFrame = 0;

            if (Game1.randomNumberGen.Next(101) <= idleChance)
            {
                intentions = Intentions.none;
                idleTime = maxIdleTime;
            }
        }

        /// <summary>
        /// Places every free ground spear across the map in one row. Spears that are still alive
        /// are skipped but keep their slot, which leaves gaps.
        /// </summary>
        public void SummonGroundSpears()
        {
            // The random spacing from 734 to 933 puts spear i at space * i. For example, 800 gives
            // X positions 0, 800, 1600 and so on up to 11200 for the fifteenth spear.
            int space = Game1.randomNumberGen.Next(734, 934);
            Sound.PlayGlobalSoundEvent("tk_ground_spear");
            for (int i = 0; i < groundSpearPool.Count; i++)
            {
                if (groundSpearPool[i].dead)
                {
                    groundSpearPool[i].SetSpear(space * i,
                        game.CurrentChapter.CurrentMap.mapRec.Y + 934,
                        180, Vector2.Zero, 0, groundSpearDamage, new Vector2(5, -5), 22, level);
                }
            }
        }

        /// <summary>
        /// Runs one frame of the current attack. Hits are only checked on specific animation
        /// frames, and each attack ends with FinishAttack and its own cooldown.
        /// </summary>
        public void Attack()
        {
            switch (attackState)
            {
                case AttackState.basic:
                    // Frame 5 is the forward sweep. Its 710 by 280 box is mirrored by facing, and
                    // its strong horizontal knockback throws the player away from the boss.
                    if (attackFrame == 5)
                    {
                        if (facingRight)
                        {
                            attackRec = new Rectangle(rec.X + 870, rec.Y + 858, 710, 280);
                            if (CheckHitPlayer(attackRec, basicAttackDamage, level, new Vector2(65, -7), 10, 10, 6))
                            {
                                Laugh(30);
                            }
                        }
                        else
                        {
                            attackRec = new Rectangle(rec.X + 140, rec.Y + 858, 710, 280);

                            if (CheckHitPlayer(attackRec, basicAttackDamage, level, new Vector2(-65, -7), 10, 10, 6))
                            {
                                Laugh(30);
                            }
                        }
                    }
                    else if (attackFrame == 6)
                    {
                        // Frame 6 is a short low box centered under the boss with weaker
                        // knockback.
                        attackRec = new Rectangle(rec.X + 566, rec.Y + 940, 586, 206);
                        if (CheckHitPlayer(attackRec, basicAttackDamage, level, new Vector2(facingRight ? 25 : -25, -7), 3, 3, 3))
                        {
                            Laugh(30);
                        }

                    }
                    else if (attackFrame == 10)
                    {
                        // Frame 10 is a tall box on the facing side that knocks the player
                        // straight up.
                        if (facingRight)
                            attackRec = new Rectangle(rec.X + 866, rec.Y + 378, 552, 784);
                        else
                            attackRec = new Rectangle(rec.X + 277, rec.Y + 378, 552, 784);
                        if (CheckHitPlayer(attackRec, basicAttackDamage, level, new Vector2(0, -30), 3, 3, 3))
                        {
                            Laugh(30);
                        }
                    }
                    // Tying the shake to one frameDelay value makes it fire once per hit frame
                    // rather than every tick: a light shake on the sweep and a heavy one on frame
                    // 10.
                    if (frameDelay == 4)
                    {
                        if (attackFrame == 5)
                            game.Camera.ShakeCamera(3, 10);
                        else if (attackFrame == 10)
                            game.Camera.ShakeCamera(15, 25);
                    }
                    // Frames before 5 last 8 ticks, giving the wind-up, and later frames last 6.
                    if (HelperMethods.UpdateAnimation(ref frameDelay, attackFrame < 5 ? 8 : 6, ref attackFrame, 17))
                    {
                        FinishAttack();
                        attackCooldown = maxAttackCooldown;
                        //fist stuff
                        if (facingRight)
                        {
                            // The fist starts at the hand's position in the final frame, so the
                            // raised fist appears to fly off upward.
                            fist.SetFist(new Vector2(rec.X + 883, rec.Y + 395), true);
                        }
                        else
                        {
                            fist.SetFist(new Vector2(rec.X + 354, rec.Y + 395), false);
                        }
                    }
                    break;
                case AttackState.summonSpears:
                    // The volley only starts when the animation ends. FinishAttack gets an 85
                    // percent idle chance, so the boss usually stands still while the spears fly.
                    if (HelperMethods.UpdateAnimation(ref frameDelay, attackFrame == 8 ? 15 : 5, ref attackFrame, 8))
                    {
                        StartSummonSpears();
                        FinishAttack(85);
                    }
                    break;
                case AttackState.groundSpears:
                    // The ground spears erupt when the 8-frame cast finishes, and their cooldown
                    // only starts then.
                    if (HelperMethods.UpdateAnimation(ref frameDelay, attackFrame == 8 ? 15 : 5, ref attackFrame, 8))
                    {
                        SummonGroundSpears();
                        FinishAttack();
                        groundSpearsCooldown = maxgroundSpearsCooldown;
                    }
                    break;

                case AttackState.forcePush:
                    // The push box is rebuilt and checked every tick, while the animation advances
                    // separately.
                    UseKnockback();
                    if (HelperMethods.UpdateAnimation(ref frameDelay, attackFrame == 8 ? 15 : 5, ref attackFrame, 8))
                    {
                        forcePushCooldown = maxforcePushCooldown;
                        FinishAttack();
                    }
                    break;
                case AttackState.spawnEnemies:
                    switch (spawnEnemyState)
                    {
                        case SpawnEnemyState.leap:
                            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 11))
                            {
                                attackFrame = 0;
                                frameDelay = 5;
                                spawnEnemyState = SpawnEnemyState.hover;
                                // The wave is spawned by the current map, which must be
                                // EndlessDesertBeta in hard mode and BossDesert3 otherwise.
                                if (hardMode)
                                {
                                    (game.CurrentChapter.CurrentMap as EndlessDesertBeta).SpawnEnemyWave();
                                }
                                else
                                {
                                    (game.CurrentChapter.CurrentMap as BossDesert3).SpawnEnemyWave();
                                }
                            }
                            if (attackFrame > 4)
                            {
                                canBeHurt = false;
                            }
                            break;
                        case SpawnEnemyState.hover:
                            // The boss stays in the air until every enemy on the map is gone, then
                            // comes back down at X 1500.
                            if (game.CurrentChapter.CurrentMap.EnemiesInMap.Count == 0)
                            {
                                attackFrame = 0;
                                frameDelay = 5;
                                spawnEnemyState = SpawnEnemyState.returnToFight;

                                PositionX = 1500;
                                UpdatePosition();
                            }
                            break;
                        case SpawnEnemyState.returnToFight:
                            // Same descent as the retreat return: hoverPosY sinks 25 pixels per
                            // frame, then the warning plays and the landing begins.
                            if (hoverPosY <= 0)
                            {
                                if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 5))
                                {
                                    attackFrame = 0;
                                    frameDelay = 5;
                                    spawnEnemyState = SpawnEnemyState.land;
                                    PlaySound("tk_land");
                                    taunttimer = 120;

                                    hoverPosY = 0;
                                }
                            }
                            else
                            {
                                hoverPosY -= 25;
                            }
                            break;
                        case SpawnEnemyState.land:
                            // Uses the same landing boxes and timing as the retreat landing. The
                            // wave cooldown is restarted when it ends.
                            Rectangle landRecLeft = new Rectangle(rec.X + 672, rec.Y, 420, 860);
                            attackRec = new Rectangle(rec.X + 490, rec.Y + 860, 800, 320);
                            if (frameDelay == 1 && attackFrame == 1)
                            {
                                game.Camera.ShakeCamera(30, 20);
                                game.Camera.ZoomCameraDuringHits(25);
                            }
                            if (HelperMethods.UpdateAnimation(ref frameDelay, attackFrame == 10 ? 15 : 6, ref attackFrame, 10))
                            {
                                FinishAttack();
                                summonEnemiesCooldown = maxsummonEnemiesCooldown;
                            }

                            if (attackFrame > 3)
                            {
                                canBeHurt = true;
                            }
                            if (attackFrame < 4 && attackFrame > 0)
                            {
                                if (CheckHitPlayer(attackRec, groundImpactDamage, level, new Vector2(attackRec.Center.X < player.VitalRec.Center.X ? 10 : -10, -35), 3, 3, 3) || CheckHitPlayer(landRecLeft, groundImpactDamage, level, new Vector2(attackRec.Center.X < player.VitalRec.Center.X ? 10 : -10, 25), 3, 3, 3))
                                {
                                    Laugh();
                                }
                            }
                            break;
                    }
                    break;
                case AttackState.groundSmash:
                    switch (spawnEnemyState)
                    {
                        case SpawnEnemyState.leap:
                            // After the leap animation ends, the boss stays hidden for a 60-frame
                            // countdown; Draw skips its sprite meanwhile.
                            if (groundSmashHoverTimer <= 0)
                            {
                                if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 11))
                                {
                                    attackFrame = 0;
                                    frameDelay = 5;
                                    groundSmashHoverTimer = 60;
                                }
                            }
                            else
                            {
                                groundSmashHoverTimer--;
                                if (groundSmashHoverTimer <= 1)
                                {
                                    spawnEnemyState = SpawnEnemyState.returnToFight;
                                    groundSmashAttackWarningLoop = 0;
                                    // Centers the boss on the player's current X, so the smash
                                    // lands where the player stood when the hover ended.
                                    PositionX = player.VitalRec.Center.X - rec.Width / 2;

                                    UpdatePosition();
                                }
                            }
                            if (attackFrame > 4)
                            {
                                canBeHurt = false;
                            }
                            break;
                        case SpawnEnemyState.returnToFight:
                            // The warning animation loops three times before the landing, giving
                            // the player time to move out from under the boss.
                            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 5))
                            {
                                groundSmashAttackWarningLoop++;
                                attackFrame = 0;
                                frameDelay = 5;

                                if (groundSmashAttackWarningLoop == 3)
                                {
                                    spawnEnemyState = SpawnEnemyState.land;
                                    PlaySound("tk_land");
                                    taunttimer = 120;
                                }
                            }
                            break;
                        case SpawnEnemyState.land:
                            // Same two impact boxes as the other landings, live on frames 1 to 3.
                            // The wave cooldown is restarted when the smash ends.
                            Rectangle landRecLeft = new Rectangle(rec.X + 672, rec.Y, 420, 860);
                            attackRec = new Rectangle(rec.X + 490, rec.Y + 860, 800, 320);
                            if (frameDelay == 1 && attackFrame == 1)
                            {
                                game.Camera.ShakeCamera(30, 20);
                                game.Camera.ZoomCameraDuringHits(25);
                            }
                            if (HelperMethods.UpdateAnimation(ref frameDelay, attackFrame == 10 ? 15 : 6, ref attackFrame, 10))
                            {
                                FinishAttack();
                                summonEnemiesCooldown = maxsummonEnemiesCooldown;
                            }

                            if (attackFrame > 3)
                            {
                                canBeHurt = true;
                            }
                            if (attackFrame < 4 && attackFrame > 0)
                            {
                                if (CheckHitPlayer(attackRec, groundImpactDamage, level, new Vector2(attackRec.Center.X < player.VitalRec.Center.X ? 10 : -10, -35), 3, 3, 3) ||
                                    CheckHitPlayer(landRecLeft, groundImpactDamage, level, new Vector2(attackRec.Center.X < player.VitalRec.Center.X ? 10 : -10, 25), 3, 3, 3))
                                {
                                    Laugh();
                                }
                            }
                            break;

                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The push deals 1 damage at level 1 and exists for its large horizontal knockback of 95
        /// away from the boss. The box covers the facing side and is live on frames 4 to 9.
        /// </summary>
        public void UseKnockback()
        {
            if (facingRight)
            {
                attackRec = new Rectangle(rec.X + 854, rec.Y + 475, 685, 830);
            }
            else
            {
                attackRec = new Rectangle(rec.X + 26, rec.Y + 475, 685, 830);
            }
            // The shake is called on every tick of frame 4, not only the first.
            if (attackFrame == 4)
                game.Camera.ShakeCamera(5, 8);
            if (attackFrame > 3 && attackFrame < 10)
            {
                CheckHitPlayer(attackRec, 1, 1, new Vector2(facingRight ? 95 : -95, -8));
            }
        }

        /// <summary>
        /// Called every frame from Update. While a volley is active, each multiple of 60 on the
        /// timer launches the first free spear. StartSummonSpears sets 400, so spears fire at 360,
        /// 300, 240, 180, 120, 60 and 0, which makes seven.
        /// </summary>
        public void SummonSpears()
        {
            if (summoningSpears)
            {
                spearSummonTimer--;
                // In phase three the flag is set again every frame, so the timer keeps counting
                // below zero. The C# remainder of -60, -120 and so on is still 0, so a spear keeps
                // firing every 60 frames.
                if (spearSummonTimer % 60 == 0)
                {
                    foreach (var spear in spearPool)
                    {
                        Vector2 spawnPoint;
                        Vector2 direction;
                        float angle;

                        if (spear.dead)
                        {
                            spawnPoint = ChooseSpearSpawnPoint();

                            // Aims at the player's hurtbox center with up to 50 pixels of random
                            // error on each axis. The normalized vector sets the flight path, and
                            // the Atan2 angle in radians rotates the sprite.
                            direction = new Vector2(player.VitalRec.Center.X + Game1.randomNumberGen.Next(-50, 50), player.VitalRec.Center.Y + Game1.randomNumberGen.Next(-50, 50)) - spawnPoint;
                            angle = (float)Math.Atan2(direction.Y, direction.X);

                            Vector2 directionToSend = new Vector2(direction.X, direction.Y);
                            directionToSend.Normalize();

                            spear.SetSpear((int)spawnPoint.X, (int)spawnPoint.Y, 180, directionToSend, angle, spearDamage, new Vector2(5, -5), 22, level);

                            // Only one spear is launched per 60-frame tick.
                            break;
                        }
                    }
                }

                // The volley ends when the timer runs out, and the volley cooldown starts from
                // that moment.
                if (spearSummonTimer <= 0)
                {
                    summoningSpears = false;
                    spearsCooldown = maxSpearsCooldown;
                }
            }
        }

        /// <summary>
        /// Each call picks one of two zones with even odds. The first zone spans the player's
        /// rectangle horizontally with 100 pixels extra on each side, with Y up to 250 above the
        /// top of the boss hurtbox. The second lies 100 to 250 pixels right of the player, with Y
        /// from 50 above to 300 below the top of the boss hurtbox.
        /// </summary>
        public Vector2 ChooseSpearSpawnPoint()
        {
            if (Game1.randomNumberGen.Next(2) == 0)
            {
                return new Vector2(Game1.randomNumberGen.Next(player.RecX - 100, player.RecX + player.Rec.Width + 100), Game1.randomNumberGen.Next(vitalRec.Y - 250, vitalRec.Y));
            }
            else
            {
                return new Vector2(Game1.randomNumberGen.Next(player.RecX + player.Rec.Width + 100, player.RecX + player.Rec.Width + 250), Game1.randomNumberGen.Next(vitalRec.Y - 50, vitalRec.Y + 300));
            }
        }

        /// <summary>
        /// Starts a volley of seven spears. The cooldown is only applied when SummonSpears finishes
        /// the volley.
        /// </summary>
        public void StartSummonSpears()
        {
            spearSummonTimer = 400;
            summoningSpears = true;
        }
        /// <summary>
        /// chance is a percentage. Next(100) returns 0 to 99, so 100 always laughs and 30 laughs on
        /// 30 percent of calls.
        /// </summary>
        public void Laugh(int chance = 100)
        {
            if (Game1.randomNumberGen.Next(100) < chance)
            {
                taunttimer = -1;
                PlaySound("tk_laugh");
            }
        }
        /// <summary>
        /// Stops the current attack, any running volley and its sound, and rewinds the animation
        /// counters so the next state starts at frame 0. An attack cut off mid-swing gets its full
        /// cooldown, so it can't be reused at once.
        /// </summary>
        public void CancelAttackAndMovement()
        {
            if (movementState == Movestate.attacking)
            {
                switch (attackState)
                {
                    case AttackState.basic:
                        basicAttackState = 0;
                        attackCooldown = maxAttackCooldown;
                        break;
                    case AttackState.forcePush:
                        forcePushCooldown = maxforcePushCooldown;
                        break;
                    case AttackState.groundSpears:
                        groundSpearsCooldown = maxgroundSpearsCooldown;
                        break;
                    case AttackState.summonSpears:
                        spearsCooldown = maxSpearsCooldown;
                        break;
                    case AttackState.spawnEnemies:
                        spawnEnemyState = SpawnEnemyState.none;
                        summonEnemiesCooldown = maxsummonEnemiesCooldown;
                        break;
                }
            }
            InterruptSound();
            summoningSpears = false;
            attackFrame = 0;
            moveFrame = 0;
            frameDelay = 5;
            attackState = AttackState.none;
            intentions = Intentions.none;

        }

        /// <summary>
        /// Sends every live projectile in both pools back to the pool at once. Die uses this so no
        /// spears outlive the boss.
        /// </summary>
        public void ClearSpears()
        {
            for (int i = 0; i < spearPool.Count; i++)
            {
                if (!spearPool[i].dead)
                {
                    spearPool[i].ResetHard();
                }
                if (!groundSpearPool[i].dead)
                {
                    groundSpearPool[i].ResetHard();
                }
            }
        }

        /// <summary>
        /// Hits only count while canBeHurt is set. Damage is reduced by CalculateDamage but always
        /// at least 1, and a positive shield absorbs the whole hit, leaving health unchanged.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, bool crit = false)
        {
            if (canBeHurt)
            {
                ShakeHealthBar();
                damage = CalculateDamage(damage);
                if (damage <= 0)
                {
                    damage = 1;
                }
                if (shield <= 0)
                {
                    health -= damage;
                }
                else
                {
                    shield -= damage;
                }

                // Each threshold can only be crossed once and in order. Health is clamped to it,
                // so one huge hit can't skip a collapse: 60000 damage at full 175000 health leaves
                // 140000, not 115000, and sets state 1.
                if (health <= maxHealth * 0.8f && knockDownState == 0)
                {
                    health = (int)(maxHealth * 0.8f);
                    knockDownState = 1;
                    movementState = Movestate.knockedDown;
                    CancelAttackAndMovement();
                    PlaySound("tk_collapse");
                }
                else if (health <= maxHealth * 0.55f && knockDownState == 1)
                {
                    health = (int)(maxHealth * 0.55f);
                    knockDownState = 2;
                    movementState = Movestate.knockedDown;
                    CancelAttackAndMovement();
                    PlaySound("tk_collapse");
                }
                else if (health <= maxHealth * 0.3f && knockDownState == 2)
                {
                    health = (int)(maxHealth * 0.3f);
                    knockDownState = 3;
                    movementState = Movestate.knockedDown;
                    CancelAttackAndMovement();
                    PlaySound("tk_collapse");
                }
                else if (health <= maxHealth * 0.05f && knockDownState == 3)
                {
                    health = (int)(maxHealth * 0.05f);
                    knockDownState = 4;
                    movementState = Movestate.knockedDown;
                    CancelAttackAndMovement();
                    PlaySound("tk_collapse");
                }

                // Hits taken after the collapse animation reaches frame 6 play a short flinch,
                // which Move advances and Draw shows.
                if (movementState == Movestate.knockedDown && moveFrame == 6)
                {
                    flinching = true;
                    flinchDelay = 5;
                    flinchFrame = 0;
                }

                hasBeenHit = true;
                // An upward knockback stronger than -10 sets hangInAir, and while it is set each
                // hit restarts hangInAirTime from zero.
                if (kbvel.Y < -10)
                    hangInAir = true;
                if (hangInAir)
                    hangInAirTime = 0;

                AddDamageNum(damage, collision, crit);
            }
        }

        /// <summary>
        /// Scales the base reward by the player's experience modifier and adds the flat per-kill
        /// bonus. For example, 30000 with a modifier of 0.5 becomes 45000 before the bonus. The
        /// total is added to both skill and character experience and shown as a floating number.
        /// </summary>
        public void GrantExperience()
        {
            experienceGiven += (int)(experienceGiven * player.experienceModifier);
            experienceGiven += (int)player.extraExperiencePerKill;
            player.SkillExperience += experienceGiven;
            Chapter.effectsManager.AddExpNums(experienceGiven, rec, vitalRec.Y);
            Game1.g.Player.Experience += experienceGiven;
        }

        /// <summary>
        /// Must be called every frame until it returns true. The first call switches to dying,
        /// plays the explosion and clears all spears. The loop counter then replays frames 0 to 4
        /// three times before a final pass to frame 8, and true is returned when that pass ends.
        /// </summary>
        public bool Die()
        {
            if (movementState != Movestate.dying)
            {
                frameDelay = 5;
                moveFrame = 0;
                movementState = Movestate.dying;
                groundSmashAttackWarningLoop = 0;
                Sound.PlayGlobalSoundEvent("tk_explode");
                ClearSpears();
            }

            if (HelperMethods.UpdateAnimation(ref frameDelay, 6, ref moveFrame, groundSmashAttackWarningLoop >= 3 ? 8 : 4))
            {
                if (groundSmashAttackWarningLoop >= 3)
                {
                    return true;
                }
                else
                {
                    groundSmashAttackWarningLoop++;
                }
            }
            return false;


        }

        /// <summary>
        /// Draws the floating form during hover and the return descent, except during the ground
        /// smash. It also moves hoverPosY, so the hover motion depends on this being called every
        /// frame.
        /// </summary>
        public void DrawHover(SpriteBatch s)
        {
            if (attackState != AttackState.groundSmash)
            {
                if (retreatState == RetreatState.hover || spawnEnemyState == SpawnEnemyState.hover || retreatState == RetreatState.returnToFight || spawnEnemyState == SpawnEnemyState.returnToFight)
                {
                    s.Draw(game.EnemySpriteSheets["Time Knight_float"], new Vector2(900, currentMap.mapRec.Y + hoverPosY), Color.White);

                    if (retreatState == RetreatState.hover || spawnEnemyState == SpawnEnemyState.hover)
                    {
                        // The float first drops in at 15 pixels per frame until 300. After that it
                        // bobs at 0.3 pixels per frame between targets 20 pixels apart, each
                        // reversal setting the next target.
                        if (hoverPosY < 300)
                        {
                            hoverPosY += 15;
                            targetHoverPosY = 321;
                        }
                        else if (hoverPosY < targetHoverPosY)
                        {
                            hoverPosY += 0.3f;
                            if (hoverPosY >= targetHoverPosY)
                            {
                                targetHoverPosY = hoverPosY - 20;
                            }
                        }
                        else
                        {
                            hoverPosY -= 0.3f;
                            if (hoverPosY <= targetHoverPosY)
                            {
                                targetHoverPosY = hoverPosY + 20;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Number of recorded hard-mode defeats, clamped to 0 through 3 in the constructor and used
        /// to scale stats and timers.
        /// </summary>
        int defeats;

        Texture2D texToDraw;
        /// <summary>
        /// Vertical offset of the floating form below the map top, shared by DrawHover and the
        /// descent in Move.
        /// </summary>
        float hoverPosY;
        float targetHoverPosY;
        /// <summary>
        /// Picks one texture for the current state and frame by building the sprite sheet key from
        /// the frame number, then draws projectiles and effects on top. A missing key for some
        /// frame would fail the lookup, so frame ranges and sheet names must match.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            SpriteEffects effects = SpriteEffects.None;
            if (!facingRight)
            {
                effects = SpriteEffects.FlipHorizontally;
            }

            texToDraw = null;
            int yOffset = 0;
            int xOffset = 0;
            float scale = 1f;
            switch (movementState)
            {
                case Movestate.moving:
                    texToDraw = game.EnemySpriteSheets["Time Knight_walk" + moveFrame];
                    break;
                case Movestate.idle:
                    texToDraw = game.EnemySpriteSheets["Time Knight_idle" + moveFrame];
                    break;
                case Movestate.attacking:
                    switch (attackState)
                    {
                        case AttackState.basic:
                            // Melee sprites are numbered from 10, so attack frame 0 uses melee10.
                            texToDraw = game.EnemySpriteSheets["Time Knight_melee" + (attackFrame + 10)];
                            break;
                        case AttackState.forcePush:
                            texToDraw = game.EnemySpriteSheets["Time Knight_push" + attackFrame];
                            break;
                        case AttackState.summonSpears:
                            texToDraw = game.EnemySpriteSheets["Time Knight_push" + attackFrame];
                            break;
                        case AttackState.groundSpears:
                            texToDraw = game.EnemySpriteSheets["Time Knight_push" + attackFrame];
                            break;
                        case AttackState.spawnEnemies:
                            switch (spawnEnemyState)
                            {
                                case SpawnEnemyState.leap:
                                    // The leap uses retreat frames 0 to 5, then the
                                    // collapsed-retreat frames, and holds frame 10 past the end.
                                    if (attackFrame < 6)
                                    {
                                        texToDraw = game.EnemySpriteSheets["Time Knight_retreat" + (attackFrame)];
                                    }
                                    else
                                    {
                                        if (attackFrame > 10)
                                        {
                                            texToDraw = game.EnemySpriteSheets["Time Knight_collapsedRetreat10"];
                                            // scale multiplies the color rather than the size (the
                                            // draw scale stays 1), so this frame is drawn at half
                                            // color and alpha.
                                            scale = 0.5f;
                                        }
                                        else
                                        {
                                            texToDraw = game.EnemySpriteSheets["Time Knight_collapsedRetreat" + (attackFrame)];
                                        }
                                    }
                                    break;
                                case SpawnEnemyState.returnToFight:
                                    // The warning graphic is drawn instead of the boss during the
                                    // descent, raised 70 pixels.
                                    texToDraw = game.EnemySpriteSheets["Warning" + attackFrame];
                                    yOffset = -70;
                                    break;
                                case SpawnEnemyState.land:
                                    if (attackFrame > 9)
                                        texToDraw = game.EnemySpriteSheets["Time Knight_land9"];
                                    else
                                        texToDraw = game.EnemySpriteSheets["Time Knight_land" + attackFrame];
                                    break;
                            }
                            break;
                        case AttackState.groundSmash:
                            switch (spawnEnemyState)
                            {
                                case SpawnEnemyState.leap:
                                    if (attackFrame < 6)
                                    {
                                        texToDraw = game.EnemySpriteSheets["Time Knight_retreat" + (attackFrame)];
                                    }
                                    else
                                    {
                                        if (attackFrame > 10)
                                        {
                                            texToDraw = game.EnemySpriteSheets["Time Knight_collapsedRetreat10"];
                                            scale = 0.5f;
                                        }
                                        else
                                        {
                                            texToDraw = game.EnemySpriteSheets["Time Knight_collapsedRetreat" + (attackFrame)];
                                        }
                                    }
                                    break;
                                case SpawnEnemyState.returnToFight:
                                    texToDraw = game.EnemySpriteSheets["Warning" + attackFrame];
                                    yOffset = -70;
                                    break;
                                case SpawnEnemyState.land:
                                    if (attackFrame > 9)
                                        texToDraw = game.EnemySpriteSheets["Time Knight_land9"];
                                    else
                                        texToDraw = game.EnemySpriteSheets["Time Knight_land" + attackFrame];
                                    break;
                            }
                            break;
                    }
                    break;
                case Movestate.knockedDown:
                    if (moveFrame > 5)
                    {
                        texToDraw = game.EnemySpriteSheets["Time Knight_collapse5"];
                    }
                    else
                    {
                        texToDraw = game.EnemySpriteSheets["Time Knight_collapse" + moveFrame];
                    }
                    if (moveFrame >= 6 && flinching)
                    {
                        texToDraw = game.EnemySpriteSheets["Time Knight_flinch" + flinchFrame];
                    }
                    break;
                case Movestate.retreating:
                    switch (retreatState)
                    {
                        case RetreatState.leap:
                            if (moveFrame > 10)
                            {
                                texToDraw = game.EnemySpriteSheets["Time Knight_collapsedRetreat10"];
                                scale = 0.5f;
                            }
                            else
                            {
                                texToDraw = game.EnemySpriteSheets["Time Knight_collapsedRetreat" + moveFrame];
                            }
                            if (!facingRight)
                            {
                                xOffset = -38;
                            }
                            else
                            {
                                xOffset = 38;
                            }
                            break;
                        case RetreatState.returnToFight:
                            texToDraw = game.EnemySpriteSheets["Warning" + moveFrame];
                            yOffset = -70;
                            break;
                        case RetreatState.land:
                            if (moveFrame > 9)
                                texToDraw = game.EnemySpriteSheets["Time Knight_land9"];
                            else
                                texToDraw = game.EnemySpriteSheets["Time Knight_land" + moveFrame];
                            break;
                    }
                    break;
                case Movestate.dying:
                    texToDraw = game.EnemySpriteSheets["Time Knight_explode" + moveFrame];
                    break;
                case Movestate.spawning:
                    if (moveFrame > 9)
                        texToDraw = game.EnemySpriteSheets["Time Knight_land9"];
                    else
                        texToDraw = game.EnemySpriteSheets["Time Knight_land" + moveFrame];
                    break;
            }

            // A cutscene can force the final landing pose over whatever the state would draw.
            if (cutsceneJustLanded)
            {
                texToDraw = game.EnemySpriteSheets["Time Knight_land9"];
            }

            if (texToDraw != null)
            {
                // During the ground smash hover countdown the boss is hidden, leaving only the
                // warning that follows.
                if ((attackState != AttackState.groundSmash || spawnEnemyState != SpawnEnemyState.leap || groundSmashHoverTimer <= 0))
                {
                    // The sprite is centered on rec horizontally and aligned so its bottom meets
                    // rec's bottom, which lets frames of different heights share one anchor.
                    s.Draw(texToDraw, new Vector2(rec.Center.X + xOffset, rec.Bottom - texToDraw.Height + yOffset), null, Color.White * scale, 0, new Vector2(texToDraw.Width / 2, 0), 1, effects, 0);
                }
            }
            // The push wave overlay is drawn from a strip of 230 by 204 cells indexed by attack
            // frame, stretched over the same area as the push hitbox.
            if (movementState == Movestate.attacking && attackState == AttackState.forcePush && attackFrame > 3)

                s.Draw(game.EnemySpriteSheets["ForcePush"], new Rectangle(
                    (!facingRight) ? rec.X + 26 : rec.X + 854,
                    rec.Y + 475, 922, 817),
                        new Rectangle(230 * attackFrame, 0, 230, 204),
                        Color.White, 0, Vector2.Zero, effects, 0);

            if (fist.fistPos.Y > currentMap.mapRec.Y - 480)
                s.Draw(game.EnemySpriteSheets["fist"], fist.fistPos, null, Color.White, 0, Vector2.Zero, 1, fist.facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

            // Only live projectiles are drawn. Both pools are walked with the same index, as in
            // Update.
            for (int i = 0; i < spearPool.Count; ++i)
            {
                if (!spearPool[i].dead)
                    spearPool[i].Draw(s, game.EnemySpriteSheets["Spear"]);
                if (!groundSpearPool[i].dead)
                    groundSpearPool[i].Draw(s, game.EnemySpriteSheets["groundSpear"]);
            }
        }

        public override void DrawDualBossFace(SpriteBatch s)
        {
            base.DrawDualBossFace(s);
        }

        /// <summary>
        /// Health history for the force push trigger: index 0 is the current frame and index 299 is
        /// 299 frames ago.
        /// </summary>
        List<int> healthPerFrame;
    }
}
