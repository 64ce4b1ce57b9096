/*
 * Drives one melee enemy through a per-tick state machine. Update skips Move during stun, respawn
 * and hit pause, then places the body, sight and hit boxes relative to rec and counts down every
 * timer in UpdateCooldowns. Move chooses between wandering, circling, pausing, approaching and
 * starting an attack, and while an attack plays it hands control to Attack, which runs the
 * two-swing slash itself and passes the teleport smash to LightningSmashAttack. ImplementGravity
 * moves the body and ends jumps and smashes when the feet land on mainPlat, while TakeHit can
 * interrupt anything through CancelAttackAndMovement. movementState, attackState, intentions and
 * the shared moveFrame, attackFrame and frameDelay counters tie these steps together, and Draw
 * builds its sprite key from the same values.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
        /// <summary>
        /// Timers in this class count game ticks: each is set to a fixed or random value and
        /// decremented once per Update, mostly in UpdateCooldowns.
        /// </summary>
        public class CastleCreep : Enemy
        {
                /// <summary>
                /// Ticks of stun immunity. Update holds it at maxStunImmunity for as long as the
                /// creep is stunned, so the countdown only starts once the stun ends, and
                /// CheckCanBeStunned refuses new stuns until it reaches zero.
                /// </summary>
                private int stunImmunityCooldown;

                /// <summary>
                /// Ticks until the next jump is allowed. StartJump rolls it from minJumpCooldown up
                /// to but not including maxjumpCooldown, so 150 to 449.
                /// </summary>
                private int jumpCooldown;
                /// <summary>
                /// Ticks after a flinch window closes during which a hit cannot open a new window;
                /// it counts down only while vulnerableTime is zero.
                /// </summary>
                private int flinchCooldown;
                /// <summary>
                /// Ticks left in the current flinch window. While it is above zero, every hit
                /// knocks the creep back and flinches it.
                /// </summary>
                private int vulnerableTime;
                private int minAttackCooldown;
                private int maxSmashCooldown;
                private int minSmashCooldown;
                /// <summary>
                /// Ticks until the teleport smash may be chosen. Like attackCooldown, it is frozen
                /// while movementState is attacking.
                /// </summary>
                private int smashCooldown;
                /// <summary>
                /// Ticks left in a standing pause during a chase. While it is above zero, Move
                /// keeps the creep idle instead of letting it circle or choose an attack.
                /// </summary>
                private int idleTime;
                /// <summary>
                /// Ticks of circling left before the next pause is rolled; it is reset from
                /// minIdleCooldown to maxIdleCooldown each time a pause ends.
                /// </summary>
                private int idleCooldown;

                /// <summary>
                /// Where the smash reappears: set once at attackFrame 8, centred over the player
                /// and 650 pixels above mainPlat's top.
                /// </summary>
                private Rectangle teleportRec;
                /// <summary>
                /// Sight box that turns a calm creep hostile. It is 700 by 250 pixels, starts at
                /// the body's centre, reaches forward in the facing direction and is moved every
                /// Update.
                /// </summary>
                private Rectangle eyesight;

                /// <summary>
                /// True while chasing a hostile target. Update turns it into a speed of 8 instead
                /// of 4, and Draw and UpdateMovementAnimation use it to pick the run cycle over the
                /// walk cycle.
                /// </summary>
                private bool running;

                private float attackPositionY;

                /// <summary>
                /// Spin angle of the jump sprite in degrees. It is stepped by 22 per tick and kept
                /// between 0 and 360, and Draw converts it to radians.
                /// </summary>
                private float jumpRotation;

                /// <summary>
                /// Which swing of the slash combo is playing: 0 for the first, 1 for the second.
                /// Attack advances it and resets it to 0 after the second swing.
                /// </summary>
                int basicAttackState;

                /// <summary>
                /// Ticks of stun immunity granted after a stun ends.
                /// </summary>
                int maxStunImmunity = 300;

                int maxjumpCooldown = 450;

                int minJumpCooldown = 150;

                /// <summary>
                /// Ticks of flinch cooldown applied when a vulnerable window runs out.
                /// </summary>
                int maxFlinchCooldown = 300;
                /// <summary>
                /// Number of hits that flinched the creep during the current window; it is cleared
                /// when the window closes.
                /// </summary>
                public int currentFlinchHits;

                public int staticNum;
                /// <summary>
                /// Rolled as 0 or 1 on each flinch in TakeHit.
                /// </summary>
                public int flinchNum;
                public int lastStatic;

                /// <summary>
                /// Current body state. Move switches on it every tick and Draw maps it to a sprite
                /// name.
                /// </summary>
                public Movestate movementState;
                /// <summary>
                /// Which attack is playing while movementState is attacking. ImplementGravity reads
                /// it to skip gravity during the hover and to lift the fall-speed cap during the
                /// smash.
                /// </summary>
                public AttackState attackState;
                /// <summary>
                /// Attack chosen but not yet started. It persists across ticks while the creep
                /// closes in, and it is cleared when the attack starts or is cancelled.
                /// </summary>
                public Intentions intentions;

                /// <summary>
                /// Length in ticks of a flinch window opened by a hit.
                /// </summary>
                int maxVulnerableTime = 80;

                /// <summary>
                /// Ranges for the random pause length and for the gap between pauses. Random.Next
                /// excludes the upper value, so pauses last 30 to 119 ticks and gaps 150 to 349.
                /// </summary>
                int maxIdleTime = 120;
                int minIdleTime = 30;
                int maxIdleCooldown = 350;
                int minIdleCooldown = 150;

                /// <summary>
                /// Overwritten in the constructor for every listed enemy level.
                /// </summary>
                int smashDamage = 1;

                /// <summary>
                /// Overwritten in the constructor for every listed enemy level.
                /// </summary>
                int basicAttackDamage = 4;

                int jumpMoveSpeed = 15;

                /// <summary>
                /// Horizontal gap between body centres at which a slash starts. The smash starts
                /// from three times this, 1050 pixels.
                /// </summary>
                int meleeRange = 350;

                /// <summary>
                /// Largest vertical gap at which the creep still picks the slash, and beyond which
                /// it stops chasing unless a smash is available.
                /// </summary>
                int maxVerticalDistance = 250;

                /// <summary>
                /// Ticks the flinch pose is held after a hit. It is set to 40 on each flinch,
                /// twenty ticks longer than the knockback slide, so the creep stands flinching
                /// after sliding.
                /// </summary>
                int holdFlinchTimer;

                int timeAfterIntentionsPicked;
                int maxTimeAfterIntentionsPicked = 180;

                /// <summary>
                /// Ticks left in a knockback slide. A flinching hit sets it to 20; when it reaches
                /// zero while the creep stands on a platform, the slide ends and the creep returns
                /// to idle.
                /// </summary>
                int knockbackTime;

                public int hitsBeforeRetreat = 5;

                /// <summary>
                /// Sets stats and the ranges of the attack and smash cooldowns from the enemy
                /// level, then sizes the boxes and rolls the first pause and both cooldowns.
                /// </summary>
                public CastleCreep(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic) : base(pos, type, g, ref play, cur)
                {
                        enemyLevel = lv;
                        // Each level sets health and maxHealth together, so the health bar starts
                        // full. Cooldown ranges shorten at higher tiers; for example, the slash
                        // cooldown is 180 to 299 ticks at basic and 60 to 119 at tiers 2 and 3.
                        switch (this.enemyLevel)
                        {
                                case EnemyLevel.basic:
                                        health = 9000;
                                        maxHealth = health;

                                        level = 27;
                                        tolerance = 260;

                                        basicAttackDamage = 580;

                                        smashDamage = 630;

                                        experienceGiven = 1100;

                                        maxHealthDrop = 30;

                                        moneyToDrop = 1.25f;

                            minAttackCooldown = 180;

                        maxAttackCooldown = 300;

                            maxSmashCooldown = 500;
                            minSmashCooldown = 250;

                                        break;
                                case EnemyLevel.ch4Tier1:
                                        health = 11500;
                                        maxHealth = health;

                                        level = 32;
                                        tolerance = 355;

                                        basicAttackDamage = 710;

                                        smashDamage = 767;

                                        experienceGiven = 1850;

                                        maxHealthDrop = 50;

                                        moneyToDrop = 3.5f;

                                        minAttackCooldown = 130;

                                        maxAttackCooldown = 250;

                                        maxSmashCooldown = 450;
                                        minSmashCooldown = 200;

                                        break;
                                case EnemyLevel.ch4Tier2:
                                        health = 15500;
                                        maxHealth = health;

                                        level = 34;
                                        tolerance = 425;

                                        basicAttackDamage = 1029;

                                        smashDamage = 1090;

                                        experienceGiven = 2250;

                                        maxHealthDrop = 50;

                                        moneyToDrop = 3.5f;

                                        minAttackCooldown = 60;

                                        maxAttackCooldown = 120;

                                        maxSmashCooldown = 450;
                                        minSmashCooldown = 200;

                                        break;
                                case EnemyLevel.ch4Tier3:
                                        health = 19500;
                                        maxHealth = health;

                                        level = 37;
                                        tolerance = 515;

                                        basicAttackDamage = 1529;

                                        smashDamage = 1690;

                                        experienceGiven = 3050;

                                        maxHealthDrop = 65;

                                        moneyToDrop = 7.5f;

                                        minAttackCooldown = 60;

                                        maxAttackCooldown = 120;

                                        maxSmashCooldown = 450;
                                        minSmashCooldown = 200;

                                        break;
                        }

                        // Full sprite frame. The body, feet, sight and hit boxes are all placed as
                        // offsets into this 745 by 470 rectangle.
                        rec = new Rectangle((int)position.X, (int)position.Y, 745, 470);
                        currentlyInMoveState = false;

                        // Hurt box, also used as the feet width in ImplementGravity; Update moves
                        // it every tick.
                        vitalRec = new Rectangle((int)position.X, (int)position.Y, 145, 160);

                        enemySpeed = 8;

                        distanceFromFeetToBottomOfRectangle = 26;

                        // Used by the left map bound: leftward moves stop once position.X + 366 -
                        // 20 would fall below 6, so position.X stays at or above -340.
                        rectanglePaddingLeftRight = 366;


                        movementState = Movestate.idle;

                        // Seeds the first pause, so the creep stands briefly before it circles or
                        // attacks once it turns hostile.
                        idleTime = Game1.randomNumberGen.Next(minIdleTime, maxIdleTime);

                        UpdateNameAndLevelString();

                        currentlyInMoveState = false;

                        attackCooldown = Game1.randomNumberGen.Next(minAttackCooldown, maxAttackCooldown);


                        smashCooldown = Game1.randomNumberGen.Next(minSmashCooldown, maxSmashCooldown);
                        
                        // The initial sight box faces right; Update flips it when the creep faces
                        // left.
                        eyesight = new Rectangle(rec.Center.X, rec.Y + 204, 700, 250);
            }

                /// <summary>
                /// Runs once per tick in this order: base logic, speed choice, movement, box
                /// placement, then timers.
                /// </summary>
                public override void Update(int mapwidth)
                {
                        base.Update(mapwidth);

                        // Speed is chosen again on every tick, so the constructor's value only
                        // matters before the first Update.
                        if (running)
                        {
                                enemySpeed = 8;
                        }
                        else
                        {
                                enemySpeed = 4;
                        }

                        // Move is skipped during hit pause and respawn, which freezes the state
                        // machine; a stun also skips it.
                        if (!respawning && !isStunned && hitPauseTimer <= 0)
                        {
                                Move(currentMap.MapWidth);
                        }
                        else if (isStunned)
                        {
                                stunImmunityCooldown = maxStunImmunity;
                        }

                        UpdateRectangles();

                        // The body sits at different offsets inside the flipped sprite: 318 pixels
                        // from the left edge when facing right and 283 when facing left. The sight
                        // box starts at the body centre and extends 700 pixels ahead.
                        if (facingRight)
                        {
                                vitalRec.X = rec.X + 318;
                                eyesight.X = rec.Center.X;
                        }
                        else
                        {
                                vitalRec.X = rec.X + 283;
                                eyesight.X = rec.Center.X - 700;
                        }
                        eyesight.Y = rec.Y + 204;

                        vitalRec.Y = rec.Y + 266;

                        // The hurt box and the death box are kept identical.
                        deathRec = vitalRec;

                        // Timers tick after movement, so a cooldown set by Move or Attack this
                        // tick is first decremented in the same Update.
                        UpdateCooldowns();
            }

                /// <summary>
                /// Counts down the per-tick timers and makes the state changes that happen when
                /// some of them expire.
                /// </summary>
                public void UpdateCooldowns()
                {
                        // If the slide ends while airborne (currentPlat is null), this reset is
                        // skipped; knockedBack is then cleared on landing in ImplementGravity once
                        // horizontal speed is zero.
                        if (knockbackTime > 0)
                        {
                                knockbackTime--;
                                if (knockbackTime == 0 && currentPlat != null)
                                {
                                        knockedBack = false;
                                        this.velocity = new Vector2(0, 0);
                                        moveFrame = 0;
                                        this.frameDelay = 5;

                                        attackState = AttackState.none;
                                        movementState = Movestate.idle;
                                }
                        }

                        if (stunImmunityCooldown > 0)
                        {
                                stunImmunityCooldown--;
                        }

                        if (holdFlinchTimer > 0)
                        {
                                holdFlinchTimer--;
                        }
                        // Once the hold ends, the flinch pose is released. Move keeps re-entering
                        // flinching while the timer is positive and the slide is over.
                        if (holdFlinchTimer <= 0 && movementState == Movestate.flinching)
                        {
                                movementState = Movestate.idle;
                        }


                        // Attack cooldowns pause while an attack plays, so a cooldown rolled at
                        // the end of an attack counts from that moment.
                        if (movementState != Movestate.attacking)
                        {
                                if (attackCooldown > 0)
                                {
                                        attackCooldown--;
                                }

                                if (smashCooldown > 0)
                                {
                                        smashCooldown--;
                                }
                        }
                        if (jumpCooldown > 0)
                        {
                                jumpCooldown--;
                        }
                        
                        // Flinch cycle example: a hit at tick 0 with no cooldown opens an 80-tick
                        // window. At tick 80 the window closes, the hit count resets and a
                        // 300-tick cooldown starts, so the next window opens around tick 380 at
                        // the earliest. The cooldown only counts down in the else branch, never
                        // during a window.
                        if (vulnerableTime > 0)
                        {
                                vulnerableTime--;
                                if (vulnerableTime <= 0)
                        {
                            vulnerableTime = 0;
                            flinchCooldown = maxFlinchCooldown;
                            currentFlinchHits = 0;
                        }
                        }
                        else
                        {
                                if (flinchCooldown > 0)
                                {
                                        flinchCooldown--;
                                }
                        }

            }

                /// <summary>
                /// Runs both phases of the smash. In smashTeleport the creep hovers while its
                /// animation plays, relocates above the player at frame 8 and switches to smash at
                /// frame 15. In smash it falls, keeps animating and checks its body against the
                /// player every tick until ImplementGravity lands it and starts smashRecover.
                /// </summary>
                public void LightningSmashAttack()
                {
                        // From frame 4 on, through the teleport and the fall, the creep cannot be
                        // hit; the smashRecover branch of Move makes it hittable again after
                        // moveFrame 24.
                        if (this.attackFrame > 3)
                        {
                                canBeHit = false;
                        }
                        else
                        {
                                canBeHit = true;
                        }
                        if (this.attackState == AttackState.smashTeleport)
                        {
                                // Vertical speed is zeroed every tick, and ImplementGravity adds
                                // no gravity in this state, so the creep hovers in place.
                                velocity.Y = 0;

                                --this.frameDelay;

                                // Each frame lasts 5 ticks. Because Move starts the attack with
                                // frameDelay 5, frame 8 is reached after 40 ticks and frame 15
                                // after 75.
                                if (this.frameDelay <= 0)
                                {
                                        frameDelay = 5;

                                        ++this.attackFrame;

                                        if (attackFrame == 8)
                                        {
                                                // Random.Next(-41, 41) gives -41 to 40, so the
                                                // creep's centre lands within about 41 pixels of the
                                                // player's body centre; subtracting half the width
                                                // turns that centre into a left edge. Example: a
                                                // player centre of 2000 and a roll of 0 give X =
                                                // 2000 - 0 - 372 = 1628.
                                                teleportRec = new Rectangle(player.VitalRec.Center.X - Game1.randomNumberGen.Next(-41, 41) - (this.rec.Width/2),  this.mainPlat.RecY - 650, this.rec.Width, this.rec.Height);
                                                PlaySound("lit_smash_attack_exit");

                                                // Facing is set by comparing the old position with
                                                // the new one, so the creep faces the direction it
                                                // travelled.
                                                if (this.PositionX > teleportRec.X)
                                                {
                                                        this.facingRight = false;
                                                }
                                                else
                                                {
                                                        this.facingRight = true;
                                                }
                                                PlaySound("lit_smash_attack_enter");
                                                PositionX = teleportRec.X;
                                                PositionY = teleportRec.Y;
                                        }

                                        if (attackFrame == 15)
                                        {
                                                frameDelay = 5;

                                                attackState = AttackState.smash;

                                                // 35 is above the normal cap of 20, but
                                                // ImplementGravity lifts the cap during smash, so
                                                // the fall keeps gaining 0.8 per tick.
                                                velocity.Y = 35;
                                        }
                                }
                        }
                        else
                        {
                                // The fall animation advances up to frame 17 and then holds that
                                // frame until landing.
                                if (attackFrame < 17)
                                {
                                        --this.frameDelay;

                                        if (this.frameDelay <= 0)
                                        {
                                                ++this.attackFrame;
                                                frameDelay = 5;
                                        }
                                }
                                
                                // The whole body acts as the hit box while falling. Knockback is
                                // 20 horizontally, away from the creep's centre, and -8
                                // vertically.
                                CheckHitPlayer(this.VitalRec, smashDamage, level, new Vector2(player.VitalRec.Center.X < this.vitalRec.Center.X ? -20 : 20, -8), 2, 2, 2);
                        }

                }

                /// <summary>
                /// Dispatches on attackState; Move calls it every tick while the creep is
                /// attacking. The basic slash is a two-swing combo handled inline.
                /// </summary>
                public void Attack()
                {
                        switch (this.attackState)
                        {
                                case AttackState.smashTeleport:
                                case AttackState.smash:
                                        LightningSmashAttack();
                                        break;
                                case AttackState.basic:
                                        // Combo timing: the first swing holds frame 0 for a
                                        // 20-tick wind-up, frames 1 to 3 for 5 ticks each and
                                        // frame 4 for 8, 43 ticks in all. The second swing starts
                                        // at frame 0 with 5 ticks, holds frames 1 and 2 for 5 each
                                        // and frame 3 for 6, 21 ticks in all.
                                        Vector2 KB = new Vector2();

                                        // The hit box is placed only after the wind-up frame: 300
                                        // by 164 pixels reaching forward from the body centre,
                                        // with a knockback of 25 in the facing direction.
                                        if (attackFrame > 0)
                                        {
                                                if (facingRight)
                                                {
                                                        attackRec = new Rectangle(VitalRec.Center.X, rec.Y + 306, 300, 164);
                                                        KB = new Vector2(25, -3);
                                                }
                                                else
                                                {
                                                        attackRec = new Rectangle(VitalRec.Center.X - 300, rec.Y + 306, 300, 164);
                                                        KB = new Vector2(-25, -3);
                                                }
                                        }
                                        --this.frameDelay;

                                        // The creep lunges forward during frames 1 and 2 of each
                                        // swing and stands still on every other frame.
                                        if (attackFrame < 3 && attackFrame > 0)
                                        {
                                                int speed = 7;
                                                if (basicAttackState == 2)
                                                {
                                                        speed = 3;
                                                }
                                                if (facingRight)
                                                {
                                                        velocity.X = speed;
                                                }
                                                else
                                                {
                                                        velocity.X = -speed;
                                                }
                                        }
                                        else
                                        {
                                                velocity.X = 0;
                                        }

                                        // The first swing hits on frame 2 and the second on frame
                                        // 1. The check runs on every tick of that frame and is
                                        // gated by player.InvincibleTime.
                                        if ((attackFrame == 2 && basicAttackState == 0) || (attackFrame == 1 && basicAttackState == 1))
                                        {
                                                if (this.player.CheckIfHit(attackRec) && player.InvincibleTime <= 0)
                                                {
                                                        this.player.TakeDamage(basicAttackDamage, level);
                                                        
                                                        player.KnockPlayerBack(KB, 25);
                                                        // Pause and shake scale with basicAttackState. The
                                                        // first swing gives no hit pause; the second gives a
                                                        // 1-tick pause on both sides and passes 1 to
                                                        // ShakeCamera.
                                                        hitPauseTimer = basicAttackState;
                                                        player.HitPauseTimer = basicAttackState;
                                                        game.Camera.ShakeCamera(basicAttackState, basicAttackState);

                                                // The impact effect is drawn where the attack box
                                                // overlaps the player's body.
                                                Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, player.VitalRec), facingRight, Skill.SkillEffectType.Impact);
                                                }
                                        }
                                        if (this.frameDelay <= 0)
                                        {
                                                frameDelay = 5;

                                                ++this.attackFrame;

                                                // The last frame of each swing is held longer: 8
                                                // ticks on frame 4 of the first swing and 6 ticks on
                                                // frame 3 of the second.
                                                if (attackFrame == 4 && basicAttackState == 0)
                                                {
                                                        frameDelay = 8 - (basicAttackState * 2);
                                                }
                                                else if (attackFrame == 3 && basicAttackState == 1)
                                                {
                                                        frameDelay = 8 - (basicAttackState * 2);
                                                }
                                                // The first swing ends after frame 4 and the second
                                                // after frame 3. Ending the second swing rolls a
                                                // fresh slash cooldown and returns to idle, which
                                                // stops Move from calling Attack.
                                                if (attackFrame > 4 || (attackFrame > 3 && basicAttackState == 1))
                                                {
                                                        this.attackFrame = 0;
                                                        basicAttackState++;
                                                        if (basicAttackState > 1)
                                                        {
                                                                moveFrame = 0;
                                                                basicAttackState = 0;
                                                                attackCooldown = Game1.randomNumberGen.Next(minAttackCooldown, maxAttackCooldown);
                                                                movementState = Movestate.idle;
                                                        }
                                                }
                                        }
                                        break;
                        }
                }
        
                /// <summary>
                /// Applies damage, then decides between a hard hit, which flinches and knocks the
                /// creep back, and a soft hit, which only plays a sound and leaves the current
                /// action running.
                /// </summary>
                public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
                {
                        if (!respawning)
                        {
                                // Being hit cuts the startle pause short.
                                if (movementState == Movestate.startled)
                                {
                                        movementState = Movestate.idle;
                                }
                                // The first hit on a calm creep makes it hostile and rolls fresh
                                // attack and smash cooldowns.
                                if (!hostile)
                                {
                                        hostile = true;
                                        attackCooldown = Game1.randomNumberGen.Next(minAttackCooldown, maxAttackCooldown);

                                        smashCooldown = Game1.randomNumberGen.Next(minSmashCooldown, maxSmashCooldown);
                                }

                                // A hit during a knockback fall stops the descent, so repeated
                                // hits can keep the creep in the air.
                                if (knockedBack && this.VelocityY > 0)
                                {
                                        velocity.Y = 0;
                                }

                                // A hit with zero or negative damage deals no damage but can still
                                // flinch. A positive hit always removes at least 1 health after
                                // CalculateDamage.
                                if (damage > 0)
                                {
                                        damage = CalculateDamage(damage, skillType, meleeOrRanged, 250);
                                        if (damage <= 0)
                                        {
                                                damage = 1;
                                        }
                                        this.health -= damage;
                                        AddDamageNum(damage, collision, crit);
                                }

                                // A hit opens the flinch window only when both the window and its
                                // cooldown are clear. The window is then already open for the
                                // check below, so that same hit flinches.
                                if (this.flinchCooldown <= 0 && vulnerableTime <= 0)
                                {
                                        vulnerableTime = maxVulnerableTime;
                                }

                                // Example: during the cooldown, a knockback of (25, -5) still
                                // flinches because its X reaches 20, while (10, 0) only plays the
                                // soft sound. A retreating creep never flinches here.
                                if ((vulnerableTime > 0 || kbvel.X >= 20 || kbvel.X <= -20) && movementState != Movestate.retreating)
                                {
                                        PlaySound("creep_take_hit_effective");
                                        FacePlayer();
                                        CancelAttackAndMovement();
                                        InterruptSound();

                                        KnockBack(kbvel);
                                        // The creep slides for 20 ticks and holds the flinch pose
                                        // for 40 ticks in total.
                                        knockbackTime = 20;
                                        holdFlinchTimer = 40;
                                        currentFlinchHits++;

                                        flinchNum = Game1.randomNumberGen.Next(2);
                                }
                                else
                                {
                                        PlaySound("creep_take_hit_soft");
                                }
                                // A strong upward knockback starts a short hang. Resetting
                                // hangInAirTime on every hit restarts the 10-tick hang that
                                // ImplementGravity counts once vertical speed is near zero.
                                if (knockBackVec.Y < -10)
                                {
                                        hangInAir = true;
                                }
                                if (hangInAir)
                                {
                                        hangInAirTime = 0;
                                }
                        }
                }

                /// <summary>
                /// Aborts whatever the creep was doing so that a hit can take over. An interrupted
                /// attack gets a freshly rolled cooldown so it does not restart at once, and a
                /// slash also drops its combo back to the first swing and stops its lunge.
                /// </summary>
                public void CancelAttackAndMovement()
                {
                        if (movementState == Movestate.attacking)
                        {
                                switch (attackState)
                                {
                                        case AttackState.basic:
                                                basicAttackState = 0;
                                                attackCooldown = Game1.randomNumberGen.Next(minAttackCooldown, maxAttackCooldown);
                                                this.velocity.X = 0;
                                                break;
                                        case AttackState.smashTeleport:
                                        case AttackState.smash:
                                                smashCooldown = Game1.randomNumberGen.Next(minSmashCooldown, maxSmashCooldown);
                                                break;
                                }
                                InterruptSound();
                        }


                        // A knock-down fall keeps its state; every other state goes back to idle.
                        if (movementState != Movestate.flinchFalling)
                        {
                                movementState = Movestate.idle;
                        }
                        attackFrame = 0;
                        moveFrame = 0;
                        this.frameDelay = 5;
                        attackState = AttackState.none;
                        // Clearing intentions makes Move choose a new attack after the flinch.
                        intentions = Intentions.none;
                }

                /// <summary>
                /// Decides whether the teleport smash can reach the player. The creep must stand on
                /// a platform, the player must not be below that platform's top, the spot 650
                /// pixels above mainPlat must lie inside the map, and the vertical gap must be at
                /// most 600.
                /// </summary>
                public bool CanSmash()
                {
                        if (currentPlat == null || player.VitalRec.Y > currentPlat.RecY || mainPlat.RecY - 650 < currentMap.mapRec.Y || verticalDistanceToTarget > 600)
                        {
                                return false;
                        }

                        // A column 10 pixels wide through the player's centre, running from 650
                        // above mainPlat's top to 250 below it, must cross the creep's platform,
                        // so the player has to be over that platform. Example: mainPlat's top at
                        // 1000 gives a column from 350 to 1250.
                        Rectangle verticalRec = new Rectangle(player.VitalRec.Center.X - 5, mainPlat.RecY - 650, 10, 900);

                        if (verticalRec.Intersects(currentPlat.Rec))
                        {
                                return true;
                        }

                        return false;
                }

                /// <summary>
                /// Runs the per-tick behaviour in priority order: sighting, stun, jump, flinch,
                /// startle and recovery states, then either wandering or the chase logic. The chase
                /// logic circles, pauses, picks an intention, approaches and starts attacks; while
                /// attacking, Move only calls Attack.
                /// </summary>
                public override void Move(int mapWidth)
                {
                        // Both distances are measured between body centres.
                        // horizontalDistanceToPlayer ignores height, and the range checks use it.
                        float distanceToPlayer = Vector2.Distance(new Vector2(player.VitalRec.Center.X,  player.VitalRec.Center.Y), new Vector2( vitalRec.Center.X,  vitalRec.Center.Y));
                        
                        horizontalDistanceToPlayer = Math.Abs(Vector2.Distance(new Vector2(this.player.VitalRec.Center.X, 0), new Vector2(this.vitalRec.Center.X, 0)));
                        
                        if (!hostile)
                        {
                                // A calm creep turns hostile when the player's body enters its
                                // sight box, and it freezes in the startle pose for 22 ticks.
                                if (eyesight.Intersects(player.VitalRec))
                                {
                                        hostile = true;
                                        movementState = Movestate.startled;
                                        moveFrame = 0;
                                        frameDelay = 22;

                                        PlaySound("creep_startle");
                                }
                        }
                        if (isStunned)
                        {
                                velocity.X = 0;
                        }
                        else
                        {
                                // A jump shows moveFrame 0 for the frameDelay set by StartJump,
                                // then spins the sprite 22 degrees per tick in the facing
                                // direction while moving sideways at enemySpeed. The jump ends on
                                // landing in ImplementGravity or when a hit cancels it.
                                if (movementState == Movestate.jumping)
                                {
                                        if (moveFrame < 1)
                                        {
                                                frameDelay--;
                                                if (frameDelay <= 0)
                                                {
                                                        moveFrame = 1;
                                                }
                                        }
                                        else
                                        {
                                                if (facingRight)
                                                {
                                                        jumpRotation += 22;
                                                        if (jumpRotation >= 360)
                                                        {
                                                                jumpRotation = 0;
                                                        }
                                                }
                                                else
                                                {
                                                        jumpRotation -= 22;
                                                        if (jumpRotation <= 0)
                                                        {
                                                                jumpRotation = 360;
                                                        }
                                                }
                                        }
                                        // Map bounds: a leftward move stops once position.X would
                                        // drop below -340, and a rightward move once position.X
                                        // passes mapWidth - 6.
                                        if (!facingRight)
                                        {
                                                if ((((position.X + rectanglePaddingLeftRight) - 20) >= 6))
                                                {
                                                        position.X -= enemySpeed;
                                                }
                                        }
                                        else
                                        {
                                                if (position.X <= mapWidth - 6)
                                                {
                                                        position.X += enemySpeed;
                                                }
                                        }

                                }
                                else
                                {
                                        // A knock-down fall gets no control here.
                                        if (movementState == Movestate.flinchFalling)
                                        {

                                        }
                                        else if (!knockedBack && holdFlinchTimer > 0)
                                        {
                                                // After the slide ends, the flinch pose is kept
                                                // until holdFlinchTimer runs out.
                                                movementState = Movestate.flinching;
                                        }
                                        else
                                        {
                                                if (movementState == Movestate.startled)
                                                {
                                                        frameDelay--;

                                                        if (frameDelay <= 0)
                                                        {
                                                                movementState = Movestate.idle;
                                                                frameDelay = 5;
                                                                moveFrame = 0;
                                                        }
                                                }
                                                else if (movementState == Movestate.smashRecover)
                                                {
                                                        // Smash recovery plays from moveFrame 18, where
                                                        // ImplementGravity sets it on landing, to 32 at 5
                                                        // ticks per frame, about 75 ticks. The creep can be
                                                        // hit again from moveFrame 25.
                                                        if (moveFrame > 24)
                                                        {
                                                                canBeHit = true;
                                                        }
                                                        frameDelay--;

                                                        if (frameDelay <= 0)
                                                        {
                                                                frameDelay = 5;
                                                                moveFrame++;

                                                                if (moveFrame > 32)
                                                                {
                                                                        moveFrame = 0;
                                                                        movementState = Movestate.idle;
                                                                }
                                                        }
                                                }
                                                else
                                                {

                                                        // Chase logic only runs outside knockback and
                                                        // attacks.
                                                        if (!knockedBack && movementState != Movestate.attacking)
                                                        {
                                                                // The creep gives up the chase and wanders at
                                                                // walking speed when it is calm, more than 2000
                                                                // pixels away, too far above or below with no smash
                                                                // available, or when IsAbovePlayer(true) holds.
                                                                if (!hostile || distanceToPlayer > 2000 || ((verticalDistanceToTarget > maxVerticalDistance && (!CanSmash() || smashCooldown > 0)) || IsAbovePlayer(true)))
                                                                {
                                                                        running = false;
                                                                        MoveRandomly(mapWidth);
                                                                }
                                                                else
                                                                {
                                                                        // Switching from walking to running restarts the
                                                                        // animation.
                                                                        if (!running)
                                                                        {
                                                                                moveFrame = 0;
                                                                                frameDelay = 5;

                                                                                running = true;
                                                                        }
                                                                        // The creep circles when nothing is planned, no
                                                                        // pause is due and neither attack is ready. After an
                                                                        // attack, attackRecoveryTime first keeps it idle.
                                                                        // Then idleCooldown counts down while it circles,
                                                                        // and at zero a new pause of 30 to 119 ticks is
                                                                        // rolled, which the next branch plays out on the
                                                                        // following tick.
                                                                        if (intentions == Intentions.none && idleCooldown >= 0 && idleTime <= 0 && attackCooldown > 0 && (smashCooldown > 0 || !CanSmash()))
                                                                        {
                                                                                if (attackRecoveryTime <= 0)
                                                                                {
                                                                                        if (idleCooldown > 0)
                                                                                        {
                                                                                                idleCooldown--;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                                idleTime = Game1.randomNumberGen.Next(minIdleTime, maxIdleTime);
                                                                                        }
                                                                                        RunAroundPlayer(mapWidth);
                                                                                }
                                                                                else
                                                                                {
                                                                                        --attackRecoveryTime;
                                                                                        movementState = Movestate.idle;
                                                                                }
                                                                        }
                                                                        else if (idleTime > 0)
                                                                        {
                                                                                // Pause branch: the creep stands and animates, and
                                                                                // the end of the pause rolls the next gap of 150 to
                                                                                // 349 ticks of circling.
                                                                                movementState = Movestate.idle;
                                                                                idleTime--;

                                                                                HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 7);
                                                                                if (idleTime <= 0)
                                                                                {
                                                                                        idleCooldown = Game1.randomNumberGen.Next(minIdleCooldown, maxIdleCooldown);
                                                                                }

                                                                        }
                                                                        else
                                                                        {

                                                                                // Intention choice: the slash wins when its cooldown
                                                                                // is done and the vertical gap is at most 250;
                                                                                // otherwise a ready smash is chosen.
                                                                                if ((attackCooldown <= 0 || (smashCooldown <= 0 && CanSmash())) && intentions == Intentions.none)
                                                                                {
                                                                                        if (attackCooldown <= 0 && verticalDistanceToTarget <= maxVerticalDistance)
                                                                                        {
                                                                                                intentions = Intentions.basic;
                                                                                        }
                                                                                        else if (smashCooldown <= 0)
                                                                                        {
                                                                                                intentions = Intentions.smash;
                                                                                        }
                                                                                }
                                                                        }

                                                                        // An intention survives across ticks, so the creep
                                                                        // keeps walking or jumping toward the player until
                                                                        // it is in range.
                                                                        switch (intentions)
                                                                        {
                                                                                
                                                                                case Intentions.basic:
                                                                                        // Example: 500 pixels apart, the creep approaches;
                                                                                        // at 350 or less it turns, plays the swing sound and
                                                                                        // starts the 20-tick wind-up.
                                                                                        if (horizontalDistanceToPlayer > meleeRange)
                                                                                        {
                                                                                                MoveTowardPlayer(mapWidth);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                                FacePlayer();
                                                                                                PlaySound("creep_swing");

                                                                                                movementState = Movestate.attacking;
                                                                                                attackState = AttackState.basic;
                                                                                                attackFrame = 0;
                                                                                                frameDelay = 20;
                                                                                                intentions = Intentions.none;
                                                                                                // attackRecoveryTime takes maxAttackRecoveryTime and
                                                                                                // makes the creep stand idle after the attack before
                                                                                                // it circles again.
                                                                                                attackRecoveryTime = maxAttackRecoveryTime;
                                                                                        }
                                                                                        break;
                                                                                case Intentions.smash:
                                                                                        // The smash starts from up to 1050 pixels away,
                                                                                        // because the teleport closes the distance.
                                                                                        if (horizontalDistanceToPlayer > meleeRange * 3)
                                                                                        {
                                                                                                MoveTowardPlayer(mapWidth);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                                FacePlayer();
                                                                                                PlaySound("creep_teleport");

                                                                                                movementState = Movestate.attacking;
                                                                                                attackState = AttackState.smashTeleport;
                                                                                                attackFrame = 0;
                                                                                                frameDelay = 5;
                                                                                                intentions = Intentions.none;
                                                                                                attackRecoveryTime = maxAttackRecoveryTime;
                                                                                        }
                                                                                        break;
                                                                        }
                                                                }
                                                        }
                                                        else if (movementState == Movestate.attacking)
                                                        {
                                                                Attack();
                                                        }
                                                }
                                        }
                                }
                        }

                }

                /// <summary>
                /// Launches upward at a speed of 18 and rolls the next jump cooldown of 150 to 449
                /// ticks. With 0.8 gravity per tick, the rise lasts about 22 ticks and climbs
                /// roughly 190 pixels before the creep falls back to mainPlat.
                /// </summary>
                public void StartJump()
                {
                        movementState = Movestate.jumping;
                        velocity = new Vector2(0, -18);
                        jumpCooldown = Game1.randomNumberGen.Next(minJumpCooldown, maxjumpCooldown);
                        moveFrame = 0;
                        frameDelay = 5;
                        jumpRotation = 0;

                        PlaySound("creep_jump");
                }

                /// <summary>
                /// Wander pattern: whenever no move state is in progress, it rolls idle, walk right
                /// or walk left for 10 to 199 ticks and plays that out one tick per call.
                /// currentlyInMoveState and moveTimer are shared with the chase movement, which
                /// also sets and decrements them.
                /// </summary>
                public void MoveRandomly(int mapWidth)
                {
                        if (!currentlyInMoveState)
                        {
                                moveFrame = 0;
                                frameDelay = 5;
                                moveState = Game1.randomNumberGen.Next(0, 3);
                                moveTimer = Game1.randomNumberGen.Next(10, 200);
                        }

                        switch (moveState)
                        {
                                case 0:
                                        movementState = Movestate.idle;
                                        HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 7);
                                        currentlyInMoveState = true;
                                        --moveTimer;
                                        break;
                                case 1:
                                        facingRight = true;
                                        --moveTimer;
                                        UpdateMovementAnimation();

                                        if (position.X <= mapWidth - 6)
                                        {
                                                position.X += this.enemySpeed;
                                        }
                                        break;
                                case 2:
                                        facingRight = false;
                                        --moveTimer;
                                        UpdateMovementAnimation();

                                        if ((((position.X + rectanglePaddingLeftRight) - 20) >= 6))
                                        {
                                                position.X -= this.enemySpeed;
                                        }
                                        break;
                        }

                        // The next call rolls a new pattern.
                        if (moveTimer <= 0)
                        {
                                currentlyInMoveState = false;
                        }
                }
                /// <summary>
                /// Circles by pacing back and forth within 380 pixels on either side of the player,
                /// and jumps whenever the jump cooldown is done. Example: with the player's centre
                /// at 1000, the creep's body centre turns around at 1380 and at 620, and also near
                /// the map edges.
                /// </summary>
                public void RunAroundPlayer(int mapWidth)
                {
                        if (jumpCooldown <= 0)
                        {
                                StartJump();
                        }
                        else
                        {
                                if (facingRight)
                                {
                                        facingRight = true;
                                        UpdateMovementAnimation();

                                        if (position.X <= mapWidth - 380 && vitalRec.Center.X < player.VitalRec.Center.X + 380)
                                        {
                                                position.X += enemySpeed;
                                        }
                                        else
                                        {
                                                facingRight = false;
                                        }
                                }
                                else
                                {
                                        facingRight = false;
                                        UpdateMovementAnimation();

                                        if ((((position.X + rectanglePaddingLeftRight) - 20) >= 6) && vitalRec.Center.X > player.VitalRec.Center.X - 380)
                                        {
                                                position.X -= enemySpeed;
                                        }
                                        else
                                        {
                                                facingRight = true;
                                        }
                                }
                        }
                }
                /// <summary>
                /// Approaches the player. When the jump cooldown is done, it faces the player and
                /// jumps, and the jump carries it toward the player because jumping moves in the
                /// facing direction. Otherwise it steps one enemySpeed toward the player's body
                /// centre.
                /// </summary>
                public override void MoveTowardPlayer(int mapWidth)
                {
                        if (jumpCooldown <= 0)
                        {
                                FacePlayer();
                                StartJump();
                        }
                        else
                        {
                                UpdateMovementAnimation();
                                if (player.VitalRec.Center.X < vitalRec.Center.X)
                                {
                                        facingRight = false;
                                        if ((((position.X + rectanglePaddingLeftRight) - 20) >= 6))
                                        {
                                                position.X -= enemySpeed;
                                        }
                                }
                                else
                                {
                                        facingRight = true;
                                        if (position.X <= mapWidth - 6)
                                        {
                                                position.X += enemySpeed;
                                        }
                                }
                                --moveTimer;
                        }
                }

                /// <summary>
                /// Puts the creep into the moving pose and advances the walk or run cycle. A jump
                /// keeps its state, so its sprite is not replaced.
                /// </summary>
                public void UpdateMovementAnimation()
                {
                        if (movementState != Movestate.jumping)
                        {
                                movementState = Movestate.moving;
                        }
                        // A new move state starts its cycle from frame 0.
                        if (!currentlyInMoveState)
                        {
                                moveFrame = 0;
                        }
                        // The run cycle uses frames 0 to 4 and wraps any higher frame to 0; the
                        // walk passes 9 to UpdateAnimation.
                        if (running)
                        {
                                HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 4);
                                if (moveFrame > 4)
                                {
                                        moveFrame = 0;
                                }
                        }
                        else
                        {
                                HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 9);
                        }

                        currentlyInMoveState = true;
                }
                /// <summary>
                /// Applies vertical motion and resolves collisions with every existing platform:
                /// walls stop sideways motion, the feet land only on mainPlat, and the head bounces
                /// off solid undersides. Finally, the body is clamped within currentPlat's width.
                /// </summary>
                public override void ImplementGravity()
                {
                        // Once a knockback's rise has slowed to under 1 pixel per tick, the creep
                        // hangs in the air for 10 ticks.
                        if (VelocityY < 1 && VelocityY > -1 && hangInAir)
                        {
                                hangInAirTime++;
                                this.VelocityY = 0;
                                if (hangInAirTime >= 10)
                                {
                                        hangInAirTime = 0;
                                        hangInAir = false;
                                }
                        }
                        else
                        {
                                // No gravity during the teleport hover.
                                if (attackState != AttackState.smashTeleport)
                                {
                                velocity.Y += .8f;
                        }
                        }

                        // Fall speed is capped at 20, except during the smash fall.
                        if (velocity.Y > 20)
                        {
                                if (movementState != Movestate.attacking || attackState != AttackState.smash)
                                {
                                        velocity.Y = 20;
                                }
                        }
                        position += velocity;

                        // Feet band: the 20 pixels just above the feet line inside rec, as wide as
                        // the body box.
                        Rectangle feetRec = new Rectangle(vitalRec.X, (int)position.Y + rec.Height - 20 - distanceFromFeetToBottomOfRectangle - distanceFromFeetToBottomOfRectangleRandomOffset, vitalRec.Width, 20);

                        Rectangle nextFeetRec = new Rectangle(vitalRec.X, (int)position.Y + rec.Height - 20 - distanceFromFeetToBottomOfRectangle - distanceFromFeetToBottomOfRectangleRandomOffset, vitalRec.Width, 20);

                        // Head, right and left probes around the body box; the side probes are 25
                        // pixels wide.
                        Rectangle topRec = new Rectangle(vitalRec.X + 5, vitalRec.Y, vitalRec.Width - 5, 10);
                        Rectangle rightRec = new Rectangle((vitalRec.X + vitalRec.Width), vitalRec.Y + 5, 25, vitalRec.Height + 15);

                        Rectangle leftRec = new Rectangle(vitalRec.X - 25, vitalRec.Y + 5, 25, vitalRec.Height + 15);

                        foreach (Platform platform in currentMap.Platforms)
                        {
                                if (platform.Exists)
                                {
                                        // The landing box grows upward by a rising platform's
                                        // speed, so its top still meets the feet. The bottom box
                                        // grows downward by a descending platform's speed.
                                        Rectangle nextPlatformRec = new Rectangle(platform.Rec.X, platform.Rec.Y - (platform.Velocity.Y < 0 ? (int)Math.Abs(platform.Velocity.Y) : 0), platform.Rec.Width, 20 + (platform.Velocity.Y < 0 ? (int)Math.Abs(platform.Velocity.Y) : 0));

                                        Rectangle PlatformRecLeft = new Rectangle(platform.Rec.X, platform.Rec.Y + 5, 20, platform.Rec.Height - 3);
                                        Rectangle PlatformRecRight = new Rectangle((platform.Rec.X + platform.Rec.Width) - 20, platform.Rec.Y + 5, 20, platform.Rec.Height - 3);
                                        Rectangle PlatformRecBottom = new Rectangle(platform.Rec.X + 5, platform.Rec.Y + platform.Rec.Height - 10, platform.Rec.Width - 5, 10 + (platform.Velocity.Y > 0 ? (int)platform.Velocity.Y : 0));

                                        // During knockback, a probe as wide as this tick's
                                        // horizontal speed is swept ahead. Touching a platform's
                                        // side ends the knockback and pushes the creep back 2.25
                                        // times its speed, for example 67.5 pixels at a speed of
                                        // 30.
                                        if (knockedBack)
                                        {
                                                Rectangle nextCollisionRec;

                                                if (VelocityX >= 0)
                                                {
                                                        nextCollisionRec = new Rectangle(rightRec.X, rightRec.Y, (int)Math.Abs((int)velocity.X), rightRec.Height);

                                                        if (nextCollisionRec.Intersects(PlatformRecLeft))
                                                        {
                                                                PositionX -= VelocityX * 2.25f;
                                                                knockedBack = false;
                                                                this.VelocityX = 0;
                                                        }
                                                }
                                                else
                                                {
                                                        nextCollisionRec = new Rectangle((leftRec.X - (int)Math.Abs(VelocityX)), leftRec.Y, (int)Math.Abs((int)velocity.X), leftRec.Height);

                                                        if (nextCollisionRec.Intersects(PlatformRecRight))
                                                        {
                                                                PositionX += Math.Abs(VelocityX) * 2.25f;
                                                                knockedBack = false;
                                                                this.VelocityX = 0;
                                                        }
                                                }
                                        }

                                        // Against a solid wall, the creep is pushed out by one
                                        // step and its velocity toward the wall is removed;
                                        // passable platforms are ignored here.
                                        if (rightRec.Intersects(PlatformRecLeft) || leftRec.Intersects(PlatformRecRight))
                                        {
                                                if (!platform.Passable)
                                                {
                                                        if (rightRec.Intersects(PlatformRecLeft))
                                                        {
                                                                position.X -= this.enemySpeed;
                                                                if (VelocityX > 0)
                                                                {
                                                                        PositionX -= (int)VelocityX;
                                                                        velocity.X = 0;
                                                                }
                                                        }
                                                        if (leftRec.Intersects(PlatformRecRight))
                                                        {
                                                                position.X += this.enemySpeed;
                                                                if (VelocityX < 0)
                                                                {
                                                                        PositionX += (int)Math.Abs(VelocityX);
                                                                        velocity.X = 0;
                                                                }
                                                        }
                                                }
                                        }
                                        // The third test sweeps the feet band down by this tick's
                                        // fall speed, so a fast fall cannot pass through a
                                        // platform top.
                                        if ((feetRec.Intersects(nextPlatformRec) && !knockedBack) || (nextFeetRec.Intersects(nextPlatformRec) && knockedBack) || new Rectangle(feetRec.X, feetRec.Y, feetRec.Width, (int)velocity.Y).Intersects(nextPlatformRec))
                                        {

                                                // Landing needs downward motion. The first platform
                                                // landed on becomes mainPlat, and afterwards only
                                                // mainPlat is landed on, so the creep falls through
                                                // other platform tops.
                                                if (velocity.Y > 0)
                                                {
                                                        if (mainPlat == null)
                                                        {
                                                                mainPlat = platform;
                                                                
                                                        }
                                                        if (Equals(platform, this.mainPlat))
                                                        {
                                                                LandOnPlatform();
                                                                currentPlat = platform;
                                                                // Snaps the position so the feet line sits on the
                                                                // platform's top.
                                                                position.Y = currentMap.Platforms[currentMap.Platforms.IndexOf(platform)].Rec.Y - rec.Height + distanceFromFeetToBottomOfRectangle + distanceFromFeetToBottomOfRectangleRandomOffset;
                                                                velocity.Y = 0;

                                                                if (movementState == Movestate.jumping)
                                                                {
                                                                        PlayLandingSound();
                                                                        movementState = Movestate.idle;
                                                                }
                                                                else if (movementState == Movestate.attacking && attackState == AttackState.smash)
                                                                {
                                                                        // A smash ends on landing: the next smash cooldown
                                                                        // is rolled and recovery starts from moveFrame 18.
                                                                        attackState = AttackState.none;
                                                                        smashCooldown = Game1.randomNumberGen.Next(minSmashCooldown, maxSmashCooldown);
                                                                        movementState = Movestate.smashRecover;
                                                                        attackFrame = 0;
                                                                        moveFrame = 18;
                                                                        frameDelay = 5;

                                                                        PlaySound("creep_smash_land");
                                                                }
                                                                // Landing from a knockback ends the current wander
                                                                // pattern. The knockback itself clears only once
                                                                // horizontal speed is zero.
                                                                if (knockedBack)
                                                                {
                                                                        moveTimer = 0;
                                                                        currentlyInMoveState = false;
                                                                }
                                                                if (velocity.X == 0)
                                                                {
                                                                        knockedBack = false;

                                                                }
                                                        }
                                                }
                                        }
                                        // Rising into the underside of a solid platform, or about
                                        // to pass it this tick, turns the motion into a slow fall.
                                        if (topRec.Intersects(PlatformRecBottom) || (VelocityY < 0 && new Rectangle(topRec.X, topRec.Y - (int)Math.Abs(VelocityY), topRec.Width, (int)Math.Abs(VelocityY) + topRec.Height).Intersects(PlatformRecBottom)))
                                        {
                                                if (velocity.Y < 0)
                                                {
                                                        if (!platform.Passable)
                                                        {
                                                                velocity.Y = 0;
                                                                velocity.Y = 0.8f;
                                                        }
                                                }
                                        }
                                }

                        }

                        // Keeps the feet box within currentPlat. Example: for a platform from 500
                        // to 2500, with the feet 318 pixels into rec and 145 wide, position.X
                        // stays between 182 and 2037.
                        if (currentPlat != null)
                        {
                                if ((position.X + Math.Abs(rec.X - feetRec.X)) < this.currentPlat.Rec.X)
                                {
                                        velocity.X = 0;
                                        position.X = currentPlat.Rec.X - Math.Abs(rec.X - feetRec.X);
                                }

                                if ((position.X + Math.Abs(rec.X - feetRec.X)) + feetRec.Width > currentPlat.Rec.X + currentPlat.Rec.Width)
                                {
                                        velocity.X = 0;
                                        position.X = (currentPlat.Rec.X + currentPlat.Rec.Width) - feetRec.Width - Math.Abs(rec.X - feetRec.X);
                                }
                        }
                }

                /// <summary>
                /// Sets the Wwise Surface_Types switch to the platform's type before playing the
                /// landing sound, so the sound matches the surface. Nothing plays when the creep is
                /// not on a platform.
                /// </summary>
                public void PlayLandingSound()
                {
                        if (currentPlat != null)
                        {
                                Sound.WwiseSetSwitch(this.soundObject, "Surface_Types", currentPlat.type.ToString());
                                PlaySound("creep_land");
                        }
            }
                /// <summary>
                /// Stuns are refused during the smash fall and for 300 ticks after a stun ends.
                /// </summary>
                public override bool CheckCanBeStunned()
                {
                        if (attackState == AttackState.smash || stunImmunityCooldown > 0)
                        {
                                return false;
                        }
                        return true;
                }

                /// <summary>
                /// Builds a sprite-sheet key from state and frame and draws it flipped when facing
                /// left. It adds a burn tint pass, then the health bar and the stun and poison
                /// markers.
                /// </summary>
                public override void Draw(SpriteBatch s)
                {
                        SpriteEffects spriteEffect = SpriteEffects.None;

                        if (!facingRight)
                        {
                                spriteEffect = SpriteEffects.FlipHorizontally;
                        }

                        String spriteStr = "idle0";

                        if (movementState == Movestate.flinchFalling)
                        {
                                spriteStr = "knock down0";
                        }

                        // Flinch, stun and knockback share one sprite, which takes precedence over
                        // every state, including the knock-down frame chosen above.
                        if (movementState == Movestate.flinching || isStunned || knockedBack)
                        {
                                spriteStr = "flinch";
                        }
                        else
                        {
                                switch (this.movementState)
                                {
                                        case Movestate.smashRecover:
                                                spriteStr = "smashAttack" + moveFrame;
                                                break;
                                        case Movestate.startled:
                                                spriteStr = "slash0";
                                                break;
                                        case Movestate.idle:
                                                spriteStr = "idle" + moveFrame;
                                                break;
                                        case Movestate.jumping:
                                                spriteStr = "jump" + moveFrame;
                                                break;
                                        case Movestate.retreating:
                                                spriteStr = "backwards hop";
                                                break;
                                        case Movestate.moving:
                                                if (running)
                                                {
                                                        spriteStr = "run" + moveFrame;
                                                }
                                                else
                                                {
                                                        spriteStr = "walk" + moveFrame;
                                                }
                                                break;
                                        case Movestate.attacking:
                                                switch (attackState)
                                                {
                                                        case AttackState.basic:
                                                                // Keys join the swing name and the frame number, for
                                                                // example slash13 for frame 3 of the first swing.
                                                                if (basicAttackState == 0)
                                                                {
                                                                        spriteStr = "slash1" + attackFrame;
                                                                }
                                                                else
                                                                {
                                                                        spriteStr = "slash2" + attackFrame;
                                                                }
                                                                break;
                                                        case AttackState.smashTeleport:
                                                        case AttackState.smash:
                                                                spriteStr = "smashAttack" + attackFrame;
                                                                break;
                                                }
                                                break;
                                }
                        }
                        // A jump is drawn rotating around a pivot 376, 346 pixels into the sprite;
                        // adding the same offset to the destination keeps the unrotated sprite
                        // where rec is. degreeToRadian is pi/180, which converts degrees to radians.
                        if (movementState == Movestate.jumping)
                        {
                                s.Draw(game.EnemySpriteSheets[spriteStr], new Rectangle(rec.X + 376, rec.Y + 346, rec.Width, rec.Height), null, Color.White * alpha, this.jumpRotation * HelperMethods.degreeToRadian, new Vector2(376, 346), spriteEffect, 0);
                        }
                        else
                        {
                                s.Draw(game.EnemySpriteSheets[spriteStr], rec, null, Color.White * alpha, 0, Vector2.Zero, spriteEffect, 0);
                        }

                        // While the creep burns, the same sprite is drawn again in the fire
                        // colour, faded by burnManager.fireAlpha.
                        if (!burnManager.finished)
                        {
                                if (movementState == Movestate.jumping)
                                {
                                        s.Draw(game.EnemySpriteSheets[spriteStr], new Rectangle(rec.X + 376, rec.Y + 346, rec.Width, rec.Height), null, burnManager.fireColor * alpha * burnManager.fireAlpha, this.jumpRotation * HelperMethods.degreeToRadian, new Vector2(376, 346), spriteEffect, 0);
                                }
                                else
                                {
                                        s.Draw(game.EnemySpriteSheets[spriteStr], rec, null, burnManager.fireColor * alpha * burnManager.fireAlpha, 0, Vector2.Zero, spriteEffect, 0);
                                }
                                burnManager.Draw(s);
                        }
                        


                        // The health bar is hidden in theater mode and during a time freeze; the
                        // stun and poison markers are not.
                        if (!Game1.theaterMode && currentMap.timeFreeze <= 0)
                        {
                                DrawHealthBar(s);
                        }
                        DrawStun(s);

                        DrawPoison(s);
                }

                /// <summary>
                /// Shows the bar only after damage. The bar is centred over the body box and
                /// shifted 5 pixels toward the facing side, with the name and level centred above
                /// it.
                /// </summary>
                public override void DrawHealthBar(SpriteBatch s)
                {
                        if (health < maxHealth)
                        {
                                healthBoxRec.Y = vitalRec.Y - 45;
                                healthBarRec.Y = vitalRec.Y - 43;

                                if (this.facingRight)
                                {
                                        healthBoxRec.X = (vitalRec.X + vitalRec.Width / 2) - (healthBack.Width / 2) + 5;
                                        healthBarRec.X = (vitalRec.X + vitalRec.Width / 2) - (healthBack.Width / 2) + 5 + 2;
                                }
                                else
                                {
                                        healthBoxRec.X = (vitalRec.X + vitalRec.Width / 2) - (healthBack.Width / 2) - 5;
                                        healthBarRec.X = (vitalRec.X + vitalRec.Width / 2) - (healthBack.Width / 2) - 5 + 2;
                                }
                                s.Draw(healthBack, healthBoxRec, Color.White);

                                // The colour goes from green through yellow to red. Above half
                                // health, green stays at 1 and red rises; at half or below, red
                                // stays at 1 and green falls. Example: 75 percent gives red 0.25
                                // and green 1; 25 percent gives red 1 and green 0.5.
                                if (health > maxHealth / 2)
                                {
                                        greenColor = 1f;
                                        redColor = 1f - (((float)health / (float)maxHealth));
                                }
                                else
                                {
                                        redColor = 1f;
                                        greenColor = ((float)health / ((float)maxHealth / 2f));
                                }
                                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));
                                // A translucent gray pass darkens the coloured bar.
                                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * .4f);

                                float nameWidth = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;

                                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - nameWidth / 2), healthBoxRec.Y - 25 - 2, Color.Black, Color.White);
                        }
                }
                /// <summary>
                /// Adds this creep's loot after the base drop. A dead creep rolls 0 to 100. A creep
                /// still alive uses a fixed 15, which skips the rare roll and always yields
                /// leather.
                /// </summary>
                public override void DropItem()
                {
                        base.DropItem();

                        int itemDrop = 0;

                        if (health > 0)
                        {
                                itemDrop = 15;
                        }
                        else
                        {
                                itemDrop = Game1.randomNumberGen.Next(0, 101);
                        }

                        // For the enemy level whose integer value is 0, a roll under 3 (3 chances
                        // in 101) drops one of three bone items at random and then rolls again for
                        // the leather.
                        if ((int)this.enemyLevel == 0)
                        {
                                if (itemDrop < 3)
                                {
                                        int choice = Game1.randomNumberGen.Next(3);

                                        if (choice == 0)
                                        {
                                                currentMap.Drops.Add(new EnemyDrop(new MiscBone(), new Rectangle((int)this.rec.Center.X, (int)this.rec.Center.Y, this.dropDiameter, this.dropDiameter)));
                                        }
                                        else if (choice == 1)
                                        {
                                                currentMap.Drops.Add(new EnemyDrop(new Skeleton(), new Rectangle((int)this.rec.Center.X, (int)this.rec.Center.Y, this.dropDiameter, this.dropDiameter)));
                                        }
                                        else
                                        {
                                                currentMap.Drops.Add(new EnemyDrop(new Skull(), new Rectangle((int)this.rec.Center.X, (int)this.rec.Center.Y, this.dropDiameter, this.dropDiameter)));
                                        }

                                        itemDrop = Game1.randomNumberGen.Next(0, 101);
                                }
                        }
                        if (itemDrop < 50)
                        {
                                // The loop bound is rolled again on every pass. The first pass
                                // always runs, and the second runs only if its roll is 2, so one
                                // or two leathers drop with equal odds.
                                for (int i = 0; i < Game1.randomNumberGen.Next(1, 3); i++)
                                {
                                        currentMap.Drops.Add(new EnemyDrop("Weird Leather", new Rectangle((int)this.rec.Center.X, (int)this.rec.Center.Y, this.dropDiameter, this.dropDiameter)));
                                }
                        }
                }

                /// <summary>
                /// smashTeleport is the hovering phase that relocates the creep above the player;
                /// smash is the fall that hurts on contact.
                /// </summary>
                public enum AttackState
                {
                        none,
                        basic,
                        smashTeleport,
                        smash
                }

                /// <summary>
                /// Draw maps each value to a sprite name; ImplementGravity ends jumping on landing
                /// and starts smashRecover after a smash.
                /// </summary>
                public enum Movestate
                {
                        idle,
                        attacking,
                        moving,
                        jumping,
                        flinching,
                        retreating,
                        flinchFalling,
                        startled,
                        smashRecover,
                }

                /// <summary>
                /// An attack planned before the creep is in range; Move sets basic or smash and
                /// clears it when the attack starts.
                /// </summary>
                public enum Intentions
                {
                        none,
                        basic,
                        idle,
                        retreat,
                        smash
                }
        }
}
