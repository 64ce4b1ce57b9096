/*
 * Drives one flying enemy through an idle phase, a chase, a three-phase melee swing and periodic
 * bomb calls, all tuned per difficulty level in the constructor. Each frame Update runs the timers
 * and calls Move. Move picks between wandering, chasing, hovering and attacking, and writes the
 * steering velocity moveVelocity. ImplementGravity then adds moveVelocity to the knockback and
 * lunge velocity, and lands the body on platforms only while it is knocked back or stunned.
 * TakeHit ties damage to a cycle: a vulnerable window during which every hit knocks the enemy
 * back, followed by a flinch cooldown.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    /// <summary>
    /// The base constructor always gets EnemyLevel.ten, but the enemyLevel field is then set from
    /// the argument, and that field picks the stat block and the drop and bomb rules below.
    /// </summary>
    public class CorruptedHAMMELT : Enemy
    {
        /// <summary>
        /// Phases of one melee swing in order: windup, then attack (lunge with a live hitbox), then
        /// end. StopAttack and the end of the end phase both return the swing to windup or the
        /// standing state.
        /// </summary>
        public enum AttackState
        {
            windup,
            attack,
            end
        }

        /// <summary>
        /// stayOnPlat walks left and right at a fixed height. fly wanders toward random seek points
        /// inside flyRec.
        /// </summary>
        public enum RandomMoveType
        {
            stayOnPlat,
            fly
        }

        /// <summary>
        /// Set to 0–79 once per instance. It raises the vertical gap at which the chase starts
        /// flying toward the player, giving thresholds from 150 to 308 px, so a group of these
        /// enemies does not move in step.
        /// </summary>
        int randomPlayerYTargetOffset;

        /// <summary>
        /// Counts down only while vulnerableTime is zero. While it is above zero a hit cannot open
        /// a new vulnerable window.
        /// </summary>
        int flinchCooldown;
        /// <summary>
        /// While above zero, every hit knocks the enemy back. When it runs out, flinchCooldown is
        /// set to maxFlinchCooldown, so a cycle is 150 vulnerable frames followed by 180 frames
        /// without flinching.
        /// </summary>
        int vulnerableTime;
        /// <summary>
        /// Horizontal distance in px within which the chase stops closing in and the enemy may
        /// start a swing (see PosedToAttack).
        /// </summary>
        int meleeRange = 350;
        int punchDamage = 45;
        int bombDamage = 50;
        /// <summary>
        /// SummonExplosions sets this to 550 before every bomb, so the initial 100 never reaches a
        /// bomb.
        /// </summary>
        int bombSize = 100;
        int maxFlinchCooldown = 180;
        int maxVulnerableTime = 150;

        /// <summary>
        /// Current target of the fly wander, in world space. Vector2.Zero means no target, and
        /// RandomMove then picks a new one.
        /// </summary>
        Vector2 randomSeekPoint;
        /// <summary>
        /// Centre of vitalRec, cached by UpdateRectangles. RandomMove steers from it.
        /// </summary>
        Vector2 centerPos;
        /// <summary>
        /// Number of frames an acceleration or braking ramp takes. Velocity steps are a speed
        /// divided by this value.
        /// </summary>
        int accelerationTime = 15;
        /// <summary>
        /// Area that clamps fly-mode seek points. It keeps its default value when the constructor
        /// receives null.
        /// </summary>
        Rectangle flyRec;

        /// <summary>
        /// When set, an idle enemy turns hostile once the player is within 550 px overall and 300
        /// px vertically. When clear, only a hit makes it hostile.
        /// </summary>
        public bool patrolMode;

        /// <summary>
        /// Frames until the next bomb. Each new wait is drawn from minExplosionCooldown up to, but
        /// not including, maxExplosionCooldown.
        /// </summary>
        int explosionCooldown; int maxExplosionCooldown; int minExplosionCooldown;
        /// <summary>
        /// Self-propelled velocity, kept apart from velocity, which carries knockback and the
        /// lunge. Both are added to position in ImplementGravity. Knockback, stun and Attack all
        /// zero it so the enemy does not drift.
        /// </summary>
        Vector2 moveVelocity;
        /// <summary>
        /// Latched on in Move when the vertical gap to the player is too large. Cleared by
        /// MoveVerticallyToPlayer once the centres are within 100 px vertically. While set,
        /// PosedToAttack is false.
        /// </summary>
        bool flyToPlayer;
        public AttackState attackState;
        /// <summary>
        /// Frames spent in the attack phase. The lunge ends at 30.
        /// </summary>
        int attackMoveTimer;
        /// <summary>
        /// Frames left before Update clears knockedBack. TakeHit sets it to 30.
        /// </summary>
        int knockbackTimer;
        public RandomMoveType randomMoveType;

        /// <summary>
        /// Stats depend on the level. A level not listed in the switch keeps the field defaults
        /// (punch 45, bomb 50) and whatever health the base sets. The twenty tier sets no
        /// bombDamage, so its bombs deal 50.
        /// </summary>
        public CorruptedHAMMELT(Vector2 pos, string name, Game1 g, ref Player play, MapClass cur, int maxHeightDistance, EnemyLevel enemyLevel = EnemyLevel.basic, RandomMoveType randomMoveType = RandomMoveType.stayOnPlat, Rectangle? flyRec = null) : base(pos, name, g, ref play, cur, EnemyLevel.ten)
        {
            this.randomMoveType = randomMoveType; 
            this.enemyLevel = enemyLevel;
            // A null flyRec leaves the field at its default rectangle.
            if (flyRec != null)
                this.flyRec = flyRec.Value;
            switch (enemyLevel)
            {
                case EnemyLevel.basic:
                    health = 13500;
                    maxHealth = health;
                    level = 30;
                    experienceGiven = 1750;
                    tolerance = 350;
                    maxHealthDrop = 40;
                    moneyToDrop = 3.3f;
                    punchDamage = 875;
                    bombDamage = 750;
                    break;
                case EnemyLevel.twenty:
                    health = 3000;
                    maxHealth = 3000;
                    level = 20;
                    experienceGiven = 220;
                    tolerance = 130;
                    maxHealthDrop = 25;
                    moneyToDrop = .39f;
                    punchDamage = 125;
                    break;
                case EnemyLevel.ch4Tier1:
                    health = 14000;
                    maxHealth = health;
                    level = 32;
                    experienceGiven = 1875;
                    tolerance = 380;
                    maxHealthDrop = 50;
                    moneyToDrop = 3.9f;
                    punchDamage = 900;
                    bombDamage = 775;
                    break;
                case EnemyLevel.ch4Tier2:
                    health = 16500;
                    maxHealth = health;
                    level = 34;
                    experienceGiven = 2175;
                    tolerance = 420;
                    maxHealthDrop = 50;
                    moneyToDrop = 3.9f;
                    punchDamage = 1080;
                    bombDamage = 975;
                    break;
                case EnemyLevel.ch4Tier3:
                    health = 19500;
                    maxHealth = health;
                    level = 37;
                    experienceGiven = 3175;
                    tolerance = 490;
                    maxHealthDrop = 65;
                    moneyToDrop = 7.9f;
                    punchDamage = 1380;
                    bombDamage = 1275;
                    break;
                case EnemyLevel.high:
                    health = 25500;
                    maxHealth = health;
                    level = 42;
                    experienceGiven = 3175;
                    tolerance = 690;
                    maxHealthDrop = 0;
                    moneyToDrop = 0f;
                    punchDamage = 1680;
                    bombDamage = 1575;
                    break;
            }
            // The flying tag is added for every level.
            enemyTags.Add(EnemyTag.flying);
            maxExplosionCooldown = 80; minExplosionCooldown = 60;
            fullAttackCooldown = 200;
            // The body rectangle matches one 474x454 sprite frame. The explosion cooldowns and fullAttackCooldown
            // (200) are the same for all levels, and fullAttackCooldown is the cooldown restored after each
            // finished swing.
            rec = new Rectangle((int)position.X, (int)position.Y, 474, 454);
            currentlyInMoveState = false;
            vitalRec = new Rectangle(197, 84, 130, 112);
            // Random.Next excludes its upper bound, so speed is 6, 7 or 8.
            enemySpeed = Game1.randomNumberGen.Next(6, 9);
            randomPlayerYTargetOffset = Game1.randomNumberGen.Next(80);
            // This value raises the feet line used for platform landing by a random amount. A
            // negative maxHeightDistance would make Random.Next throw.
            distanceFromFeetToBottomOfRectangle = Game1.randomNumberGen.Next(maxHeightDistance);
            UpdateNameAndLevelString();
            rectanglePaddingLeftRight = 177;
        }

        /// <summary>
        /// The frame argument is ignored; the frame comes from moveFrame, attackFrame and the
        /// state. The sheet has 8 columns of 474x454 per row. Movement uses rows 0–2 and the swing
        /// uses rows 3–5, so moveFrame 13 gives row 1, column 5, at x 2370.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            // Knockback and stun show one fixed pose: column 4 of row 2, which is just past the
            // movement frames 16–19 in that row.
            if (knockedBack || isStunned)
                return new Rectangle(1896, 908, 474, 454);
            else
            {
                if (enemyState != EnemyState.attacking)
                {
                    // Movement frames run from 0 to 19 (MoveAnimation wraps after 19), so only the
                    // first four columns of the third row are used here.
                    if (moveFrame < 8)
                        return new Rectangle(474 * moveFrame, 0, 474, 454);
                    else if (moveFrame < 16)
                        return new Rectangle(474 * (moveFrame - 8), 454, 474, 454);
                    else
                        return new Rectangle(474 * (moveFrame - 16), 908, 474, 454);
                }
                else
                {
                    // Row offsets 1362, 1816 and 2270 are the three swing rows, at 3, 4 and 5
                    // times the 454 px frame height.
                    if (attackFrame < 8)
                        return new Rectangle(474 * attackFrame, 1362, 474, 454);
                    else if (attackFrame < 16)
                        return new Rectangle(474 * (attackFrame - 8), 1816, 474, 454);
                    else
                        return new Rectangle(474 * (attackFrame - 16), 2270, 474, 454);
                }
            }
        }

        /// <summary>
        /// base.Update runs first, then this enemy's timers, and Move runs last.
        /// </summary>
        public override void Update(int mapwidth)
        {
            
            base.Update(mapwidth);
            // Knockback ends after a fixed 30 frames even when the enemy is still airborne.
            // Zeroing velocity.Y stops the fall speed that ImplementGravity built up.
            if (knockbackTimer > 0)
            {
                knockbackTimer--;
                if (knockbackTimer <= 0)
                {
                    knockedBack = false;
                    velocity.Y = 0;
                }
            }

            // Vulnerable and flinch timers alternate. Worked example: a hit with both at 0 opens
            // 150 vulnerable frames. At expiry flinchCooldown becomes 180, and during those frames
            // ordinary hits do not knock back.
            if(vulnerableTime > 0)
            {
                vulnerableTime--;
                if(vulnerableTime <= 0)
                {
                    vulnerableTime = 0;
                    flinchCooldown = maxFlinchCooldown;
                }
            }
            else if(flinchCooldown > 0)
            {
                flinchCooldown--;
            }

            // When respawning or stunned no AI runs, and the steering velocity is zeroed in the
            // else branch, so only knockback velocity moves the body.
            if (!respawning && !isStunned)
            {
                // The swing cooldown only counts down while hostile. An idle enemy never uses up
                // its cooldown.
                if(hostile)
                    attackCooldown--;
                // During hit pause the AI freezes, but the timers above keep running.
                if (hitPauseTimer <= 0)
                {
                    Move(mapwidth);
                }
            }
            else
                moveVelocity = Vector2.Zero;
        }
        /// <summary>
        /// The vital box shifts depending on facing and on whether the swing is past windup,
        /// because the sprite's body moves within the frame. Its size stays at the 130x112 set in
        /// the constructor.
        /// </summary>
        public override void UpdateRectangles()
        {
            //rectangle padding is the distance from the left of the full rectangle to the left of the vital collision rectangle
            //that is 177 for most rectangles (it's not completely consistent though cause these guys dudes have fun)
            base.UpdateRectangles();
            if (enemyState == EnemyState.attacking && (attackState == AttackState.attack || attackState == AttackState.end))
            {
                if (facingRight)
                    vitalRec.X = rec.X + 177;
                else
                    vitalRec.X = rec.X + 170;
                vitalRec.Y = rec.Y + 210;
            }
            else
            {
                if (facingRight)
                    vitalRec.X = rec.X + 157;
                else
                    vitalRec.X = rec.X + 190;
                vitalRec.Y = rec.Y + 169;
            }
            // centerPos and deathRec follow the adjusted vitalRec, so they must be refreshed after
            // the offsets are applied.
            centerPos = vitalRec.Center.ToVector2();
            deathRec = vitalRec;
        }
        /// <summary>
        /// Moves through 20 movement frames, one every 5 calls, so a full loop takes 100 calls. It
        /// advances only when the countdown reaches exactly 0, then resets to 5.
        /// </summary>
        public void MoveAnimation()
        {
            frameDelay--;
            if (frameDelay == 0)
            {
                moveFrame++;
                frameDelay = 5;
            }
            if (moveFrame > 19)
                moveFrame = 0;
        }
        /// <summary>
        /// Every frame while hostile and not stunned, bombs are handled first, in any state,
        /// including mid-swing and during knockback.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // Vector from this enemy's vital centre to the player's. Only its length is used, for
            // the patrol aggro check.
            Vector2 pdist = new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y) - new Vector2(vitalRec.Center.X, vitalRec.Center.Y);
            if(hostile && !isStunned)
                SummonExplosions();
            // Idle branch: not hostile, not knocked back and not swinging.
            if (!hostile && !knockedBack && enemyState != EnemyState.attacking)
            {
                if (randomMoveType == RandomMoveType.stayOnPlat)
                {
                    // A new ground action is chosen only after the previous one's moveTimer runs
                    // out: 0 stands, 1 walks right and 2 walks left, for 10–199 frames.
                    if (!currentlyInMoveState)
                    {
                        moveState = Game1.randomNumberGen.Next(0, 3);
                        moveTimer = Game1.randomNumberGen.Next(10, 200);
                    }
                    switch (moveState)
                    {
                        case 0:
                            enemyState = EnemyState.standing;
                            MoveAnimation();
                            currentlyInMoveState = true;
                            moveTimer--;
                            break;
                        case 1:
                            facingRight = true;
                            enemyState = EnemyState.moving;
                            if (!currentlyInMoveState)
                                moveFrame = 0;
                            MoveAnimation();
                            currentlyInMoveState = true;
                            moveTimer--;
                            // Right edge guard: movement stops once position.X passes mapWidth -
                            // 6.
                            if (position.X <= mapWidth - 6)
                            {
                                position.X += enemySpeed;
                            }
                            break;
                        case 2:
                            facingRight = false;
                            enemyState = EnemyState.moving;
                            if (!currentlyInMoveState)
                                moveFrame = 0;
                            MoveAnimation();
                            currentlyInMoveState = true;
                            moveTimer--;
                            // Left edge guard. With the padding at 177, the body may move until
                            // position.X reaches -151, which lets the visible body reach near x 6.
                            if (position.X + rectanglePaddingLeftRight - 20 >= 6)
                            {
                                position.X -= enemySpeed;
                            }
                            break;
                    }
                    if (moveTimer <= 0)
                    {
                        currentlyInMoveState = false;
                    }
                }
                else
                {
                    RandomMove();
                }
                // Patrol aggro is checked after the idle move, so the enemy turns hostile in the
                // same frame it spots the player.
                if(patrolMode && pdist.Length() < 550 && verticalDistanceToTarget < 300)
                {
                    hostile = true;
                }
            }
            else if (!knockedBack && hostile)
            {
                // The flag is only set here, never cleared here. Once set, it stays on until
                // MoveVerticallyToPlayer brings the centres within 100 px vertically.
                if (verticalDistanceToTarget > 150 + randomPlayerYTargetOffset * 2)
                    flyToPlayer = true;
                // The branches are checked in order. Whenever the enemy is not posed and not
                // swinging, it chases, whatever the cooldown. When posed, it hovers while the
                // cooldown runs and starts a swing once the cooldown reaches 0.
                if (!PosedToAttack() && !knockedBack && enemyState != EnemyState.attacking && attackCooldown > 0)
                {
                    MoveTowardPlayer(mapWidth);
                }
                else if (attackCooldown > 0 && !knockedBack && enemyState != EnemyState.attacking)
                {
                    // Posed but still on cooldown: it hovers in place and brakes horizontally by
                    // speed/15 per frame, so from 8 px/frame it stops in 15 frames.
                    enemyState = EnemyState.standing;
                    MoveAnimation();
                    currentlyInMoveState = true;
                    moveTimer--;
                    if(moveVelocity.X > 0)
                    {
                        moveVelocity.X -= enemySpeed / 15.0f;
                        if(moveVelocity.X < 0)
                        {
                            moveVelocity.X = 0;
                        }
                    }
                    else if(moveVelocity.X < 0)
                    {
                        moveVelocity.X += enemySpeed / 15.0f;
                        if (moveVelocity.X > 0)
                        {
                            moveVelocity.X = 0;
                        }
                    }
                }
                else if (attackCooldown <= 0 && !knockedBack && PosedToAttack() && enemyState != EnemyState.attacking)
                {
                    // Facing is locked toward the player at windup. It does not change again until
                    // the swing ends, so a player who gets behind the enemy dodges the lunge.
                    if (player.VitalRec.Center.X < vitalRec.Center.X)
                    {
                        facingRight = false;
                    }
                    else
                    {
                        facingRight = true;
                    }
                    // frameDelay is reset to 5 so the windup's frame countdown starts fresh.
                    moveFrame = 0;
                    frameDelay = 5;
                    enemyState = EnemyState.attacking;
                    attackState = AttackState.windup;
                    PlaySound("bot_attack_windup");
                }
                else if (!PosedToAttack() && enemyState != EnemyState.attacking)
                {
                    MoveTowardPlayer(mapWidth);
                }
                else if (enemyState == EnemyState.attacking)
                {
                    // Knockback dealt to the player is 20 px forward in the facing direction and 5
                    // px upward.
                    Vector2 kbvel;
                    if (facingRight)
                    {
                        kbvel = new Vector2(20, -5);
                    }
                    else
                    {
                        kbvel = new Vector2(-20, -5);
                    }
                    Attack(punchDamage, kbvel);
                }
            }
            else
            {
                // A swing that is already running is carried on even when knocked back or no
                // longer hostile, so a started attack plays out unless StopAttack cuts it off.
                if (enemyState == EnemyState.attacking)
                {
                    Vector2 kbvel;
                    if (facingRight)
                    {
                        kbvel = new Vector2(20, -5);
                    }
                    else
                    {
                        kbvel = new Vector2(-20, -5);
                    }
                    Attack(punchDamage, kbvel);
                }
            }
        }
        /// <summary>
        /// Only adjusts moveVelocity.Y. While flyToPlayer is set it accelerates toward the player's
        /// height. Otherwise it brakes vertical drift to zero.
        /// </summary>
        public void MoveVerticallyToPlayer()
        {
            if (flyToPlayer)
            {
                // Acceleration is speed/30 per frame. Speed is capped only by checking before each
                // step, so it can exceed enemySpeed by less than one step.
                if (Math.Abs(rec.Center.Y - player.VitalRec.Center.Y) > 100)
                {
                    // Screen Y grows downward, so a larger centre Y means the enemy is below the
                    // player and must move up (negative).
                    if (rec.Center.Y > player.VitalRec.Center.Y)
                        if (moveVelocity.Y > -enemySpeed)
                            moveVelocity.Y += (-enemySpeed / 30.0f);
                        else { }
                    else if (moveVelocity.Y < enemySpeed)
                        moveVelocity.Y += enemySpeed / 30.0f;
                    else { }
                }
                else
                    flyToPlayer = false;
            }
            else
            {
                // Braking step is speed divided by a random 5–29 each frame. At speed 8, that
                // removes between 0.28 and 1.6 px/frame per frame, so the stop is uneven.
                if (moveVelocity.Y > 0)
                {
                    moveVelocity.Y -= ((float)enemySpeed / (float)Game1.randomNumberGen.Next(5, 30));
                    if (moveVelocity.Y < 0)
                        moveVelocity.Y = 0;
                }
                else if (moveVelocity.Y < 0)
                {
                    moveVelocity.Y += ((float)enemySpeed / (float)Game1.randomNumberGen.Next(5, 30));
                    if (moveVelocity.Y > 0)
                        moveVelocity.Y = 0;
                }
            }
        }
        /// <summary>
        /// Horizontal chase does not ramp up: outside melee range moveVelocity.X jumps straight to
        /// ±enemySpeed. Inside range it brakes by speed/15 per frame. Vertical motion is handed to
        /// MoveVerticallyToPlayer.
        /// </summary>
        public override void MoveTowardPlayer(int mapWidth)
        {
            MoveVerticallyToPlayer();
            // horizontalDistanceToTarget is compared with the same 350 px that PosedToAttack uses,
            // so braking begins exactly where a swing becomes possible.
            if (horizontalDistanceToTarget > meleeRange)
            {
                if (player.VitalRec.Center.X < vitalRec.Center.X)
                {
                    facingRight = false;
                    enemyState = EnemyState.moving;
                    //this is so the animation of the robot sort of pauses whenever he accerates in the other direction, it looks way better imo
                    if (!currentlyInMoveState)
                        moveFrame = 0;
                    currentlyInMoveState = true;
                    moveTimer--;
                    moveVelocity.X = -enemySpeed;
                }
                else
                {
                    facingRight = true;
                    enemyState = EnemyState.moving;
                    if (!currentlyInMoveState)
                        moveFrame = 0;
                    currentlyInMoveState = true;
                    moveTimer--;
                    moveVelocity.X = enemySpeed;
                }
            }
            else
            {
                if (moveVelocity.X > 0)
                {
                    moveVelocity.X -= enemySpeed / 15.0f;
                    if (moveVelocity.X < 0)
                        moveVelocity.X = 0;
                }
                else if (moveVelocity.X < 0)
                {
                    moveVelocity.X += enemySpeed / 15.0f;
                    if (moveVelocity.X > 0)
                        moveVelocity.X = 0;
                }
            }
            MoveAnimation();
        }
        /// <summary>
        /// Fly-mode wandering. A new decision is made when a standing pause ends, or while moving
        /// when there is no seek point or the vital centre is within 200 px of it. A standing enemy
        /// whose timer ran out always switches to moving.
        /// </summary>
        public void RandomMove()
        {
            MoveAnimation();
            if ((moveTimer <= 0 && enemyState == EnemyState.standing) || (enemyState == EnemyState.moving && (randomSeekPoint == Vector2.Zero || Vector2.Distance(vitalRec.Center.ToVector2(), randomSeekPoint) < 200)))
            {
                // One in four arrivals turns into a pause of 30–239 frames. Otherwise a new seek
                // point is picked right away.
                if (Game1.randomNumberGen.Next(4) == 0 && enemyState == EnemyState.moving)
                {
                    
                    moveTimer = Game1.randomNumberGen.Next(30, 240);
                    enemyState = EnemyState.standing;
                }
                else
                {
                    enemyState = EnemyState.moving;
                    //2 directiosn this person could go/
                    //far away in X direction
                    randomSeekPoint.X = Game1.randomNumberGen.Next(2) == 0 ? rec.X + rec.Width + Game1.randomNumberGen.Next(200, 400) : rec.X -
                        Game1.randomNumberGen.Next(200, 400);
                    //sameish in Y direction
                    randomSeekPoint.Y = vitalRec.Center.Y + Game1.randomNumberGen.Next(-200, 200);
                    //clamping randomSeekpoint to his flying rectangle
                    randomSeekPoint.X = HelperMethods.Clamp(randomSeekPoint.X, flyRec.X, flyRec.Right);
                    // Both axes are clamped into flyRec, so the X choice of 200–399 px past either
                    // edge of rec and the Y choice of ±200 px around the centre may be pulled back
                    // inside flyRec.
                    randomSeekPoint.Y = HelperMethods.Clamp(randomSeekPoint.Y, flyRec.Y, flyRec.Bottom);
                }
            }
            // A standing enemy counts down its pause and brakes on both axes. A moving one steers
            // toward the seek point.
            switch (enemyState)
            {
                case EnemyState.standing:
                    moveTimer--;
                    SlowDown();
                    break;
                case EnemyState.moving:
                    // Facing is updated only at low horizontal speed (under 1.5), so the sprite
                    // does not flip while still drifting the other way.
                    if (Math.Abs(moveVelocity.X) < 1.5f)
                    {
                        if (randomSeekPoint.X > vitalRec.Center.X)
                            facingRight = true;
                        else
                            facingRight = false;
                    }
                    Vector2 desiredVel = new Vector2();
                    desiredVel = randomSeekPoint - centerPos;
                    // In XNA and MonoGame, normalizing a zero vector gives NaN components, so it
                    // is skipped when the enemy is already on the point.
                    if (desiredVel != Vector2.Zero)
                        desiredVel.Normalize();
                    //random play says you're chilling, ion see you so ill chill around your general vertical area
                    float distToRSP = (centerPos - randomSeekPoint).Length();
                    // Arrival easing: within 100 px the target speed scales with distance. At
                    // speed 8 and 50 px away, desiredVel has length 4. At 100 px or more it stays
                    // at full speed.
                    float closeToRandomSeekPointSlowdownDistance = 100.0f;
                    desiredVel *= enemySpeed * (distToRSP < closeToRandomSeekPointSlowdownDistance ? distToRSP / closeToRandomSeekPointSlowdownDistance : 1.0f);
                    MoveTowardDesiredLocation(desiredVel);
                    break;
            }
        }
        /// <summary>
        /// Moves moveVelocity toward desiredVel on each axis by |desired component| /
        /// accelerationTime per frame, clamped so it never overshoots. With desired X 6 and
        /// accelerationTime 15, X rises by 0.4 per frame and reaches 6 from rest in 15 frames.
        /// </summary>
        public void MoveTowardDesiredLocation(Vector2 desiredVel, bool tryingToAttack = false)
        {
            
            //if not trying to attack or horizontalDistance is pretty far, move toward the attack position, otherwise kinda slow down
            if (!tryingToAttack || horizontalDistanceToTarget > meleeRange)
            {
                //make each accell last the same amount of time, regardless of speed
                if (moveVelocity.X < desiredVel.X)
                {
                    // The step size comes from the target, not from the gap, so every ramp started
                    // from zero lasts about 15 frames whatever the speed.
                    moveVelocity.X += Math.Abs(desiredVel.X / accelerationTime);
                    if (moveVelocity.X > desiredVel.X)
                        moveVelocity.X = desiredVel.X;
                }
                else if (moveVelocity.X > desiredVel.X)
                {
                    moveVelocity.X -= Math.Abs(desiredVel.X / accelerationTime);
                    if (moveVelocity.X < desiredVel.X)
                        moveVelocity.X = desiredVel.X;
                }
            }
            else
                SlowDown(true, false);
            //if we're not trying to attack or if the we're flying to the player vertically
            if (!tryingToAttack || flyToPlayer)
            {
                // The vertical axis follows the same rule. With tryingToAttack set, it eases only
                // while flyToPlayer is on and brakes otherwise.
                if (moveVelocity.Y < desiredVel.Y)
                {
                    moveVelocity.Y += Math.Abs(desiredVel.Y / accelerationTime);
                    if (moveVelocity.Y > desiredVel.Y)
                        moveVelocity.Y = desiredVel.Y;
                }
                else if (moveVelocity.Y > desiredVel.Y)
                {
                    moveVelocity.Y -= Math.Abs(desiredVel.Y / accelerationTime);
                    if (moveVelocity.Y < desiredVel.Y)
                        moveVelocity.Y = desiredVel.Y;
                }
            }
            else
                SlowDown(false);
        }
        /// <summary>
        /// Brakes the chosen axes toward zero by enemySpeed/accelerationTime per frame, clamped at
        /// zero. At speed 8 that is about 0.53 px/frame per frame, so a full stop from 8 takes 15
        /// frames.
        /// </summary>
        public void SlowDown(bool x = true, bool y = true)
        {
            if (x)
            {
                if (moveVelocity.X > 0)
                {
                    moveVelocity.X -= (float)enemySpeed / (float)accelerationTime;
                    if (moveVelocity.X < 0)
                        moveVelocity.X = 0;
                }
                else if (moveVelocity.X < 0)
                {
                    moveVelocity.X += (float)enemySpeed / (float)accelerationTime;
                    if (moveVelocity.X > 0)
                        moveVelocity.X = 0;
                }
            }
            if (y)
            {
                if (moveVelocity.Y > 0)
                {
                    moveVelocity.Y -= (float)enemySpeed / (float)accelerationTime;
                    if (moveVelocity.Y < 0)
                        moveVelocity.Y = 0;
                }
                else if (moveVelocity.Y < 0)
                {
                    moveVelocity.Y += (float)enemySpeed / (float)accelerationTime;
                    if (moveVelocity.Y > 0)
                        moveVelocity.Y = 0;
                }
            } 
        }
        /// <summary>
        /// A swing may start only when horizontally within melee range, not flying toward the
        /// player, and nearly still (both velocity components within ±3). The chase therefore has
        /// to brake before an attack begins.
        /// </summary>
        public bool PosedToAttack()
        {
            if (horizontalDistanceToTarget > meleeRange || flyToPlayer || Math.Abs(moveVelocity.X) > 3 || Math.Abs(moveVelocity.Y) > 3)
                return false;
            return true;
        }

        /// <summary>
        /// Called every frame while attacking. moveVelocity is cleared every frame, so during the
        /// lunge only velocity.X moves the body. All phases count frameDelay down by 5-frame steps.
        /// </summary>
        public override void Attack(int damage, Vector2 kb)
        {
            base.Attack(damage, kb);
            enemyState = EnemyState.attacking;
            moveVelocity = Vector2.Zero;
            switch (attackState)
            {
                // Windup advances attackFrame every 5 frames until it reaches 10. Both the end
                // phase and StopAttack leave attackFrame at 0, so the windup usually takes 50
                // frames.
                case AttackState.windup:
                    frameDelay--;
                    if (frameDelay == 0)
                    {
                        attackFrame++;
                        frameDelay = 5;
                        if (attackFrame == 10)
                        {
                            attackState = AttackState.attack;
                            attackMoveTimer = 0;
                            PlaySound("bot_attack_start");
                        }
                    }
                    break;
                // The lunge loops frames 12–19 and pushes the body 15 px per frame in the facing
                // direction. Over the 30-frame lunge that is about 450 px.
                case AttackState.attack:
                    frameDelay--;
                    if (frameDelay == 0)
                    {
                        attackFrame++;
                        frameDelay = 5;
                        if (attackFrame > 19)
                        {
                            attackFrame = 12;
                        }
                    }
                    if (facingRight)
                    {
                        velocity.X = 15;
                        // The hitbox is 80x215 and starts at the top of vitalRec. Facing right, it
                        // starts 100 px past the vital centre. Facing left, it spans from 180 to
                        // 100 px before the centre, which mirrors it.
                        attackRec = new Rectangle(vitalRec.Center.X + 100, vitalRec.Y, 80, 215);
                    }
                    else
                    {
                        velocity.X = -15;
                        attackRec = new Rectangle(vitalRec.Center.X - 180, vitalRec.Y, 80, 215);
                    }
                    attackMoveTimer++;
                    // Hits are checked every lunge frame with the same damage and knockback.
                    // Whether the player can be hit again on later frames is decided in
                    // CheckHitPlayer.
                    CheckHitPlayer(attackRec, damage, level, kb);
                    // On the BackwardsScience101 map, if the freedMeleeSpecialist flag is unset,
                    // the swing hitting meleeSpecialist's vital box sets the flag and calls
                    // Rescue(true). The flag check keeps this to one time.
                    if(currentMap is BackwardsScience101 && !game.ChapterFour.ChapterBooleans["freedMeleeSpecialist"] && attackRec.Intersects((currentMap as BackwardsScience101).meleeSpecialist.VitalRec))
                    {
                        game.ChapterFour.ChapterBooleans["freedMeleeSpecialist"] = true;
                        (currentMap as BackwardsScience101).meleeSpecialist.Rescue(true);
                    }
                    //30 seems right, allows it to consistently hit at least once and up to 3 times as soon as player is not fully facing towards bot
                    if (attackMoveTimer >= 30)
                    {
                        // The end phase starts at frame 11 and steps back every 5 frames to 8.
                        // That takes 15 frames, and then the enemy recovers.
                        attackFrame = 11;
                        attackState = AttackState.end;
                        velocity.X = 0;
                        PlaySound("bot_attack_end");
                    }
                    break;
                case AttackState.end:
                    frameDelay--;
                    if (frameDelay == 0)
                    {
                        attackFrame--;
                        frameDelay = 5;
                        // Recovery restores the full cooldown fullAttackCooldown, clears the hitbox and starts the
                        // idle loop on a random frame from 0 to 9.
                        if (attackFrame == 8)
                        {
                            attackFrame = 0;
                            attackCooldown = fullAttackCooldown;
                            enemyState = EnemyState.standing;
                            attackRec = new Rectangle(0, 0, 0, 0);
                            moveFrame = Game1.randomNumberGen.Next(10);
                        }
                    }
                    break;
            }
            // This flag is left set so that a following chase does not reset moveFrame to 0.
            currentlyInMoveState = true;
        }
        /// <summary>
        /// Called once per frame while hostile. When the countdown runs out it starts a new random
        /// wait and drops one bomb near the player.
        /// </summary>
        public void SummonExplosions()
        {
            explosionCooldown--;
            if (explosionCooldown <= 0)
            {
                explosionCooldown = Game1.randomNumberGen.Next(minExplosionCooldown, maxExplosionCooldown);
                // The high tier triples the wait, to 180–237 frames.
                if (enemyLevel == EnemyLevel.high)
                    explosionCooldown *= 3;
                //make the shot go further if player moving fast
                int mvtBuffer = 0;
                // A running player gets the target area moved 450 px ahead in the direction they
                // face.
                if (player.playerState == Player.PlayerState.running)
                {
                    if (player.FacingRight)
                    {
                        mvtBuffer = 450;
                    }
                    else
                        mvtBuffer = -450;
                }
                bombSize = 550;
                // X is drawn from 300 px around the player's centre, moved back by half of
                // bombSize (275) and by mvtBuffer. With a standing player centred at x 1000 that
                // is 575 up to, but not including, 875. Y uses the same ±150 window without
                // mvtBuffer.
                currentMap.Projectiles.Add(new ScienceGuardBomb(Game1.randomNumberGen.Next(player.VitalRec.Center.X - 150 - bombSize / 2 + mvtBuffer, player.VitalRec.Center.X + 150 - bombSize / 2 + mvtBuffer), Game1.randomNumberGen.Next(player.VitalRec.Center.Y - 150 - bombSize / 2, player.VitalRec.Center.Y + 150 - bombSize / 2),
                    bombDamage, bombSize, 150, level, ScienceGuardBomb.Type.bot));
            }
        }
        /// <summary>
        /// Hits are ignored while respawning. Damage, hostility, the vulnerable cycle and knockback
        /// are handled in that order.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            if (!respawning)
            {
                // A new hit on an enemy that is already knocked back and falling cancels its
                // downward speed, so repeated hits keep it in the air.
                if (knockedBack)
                {
                    if (VelocityY > 0)
                        velocity.Y = 0;
                }
                if (damage > 0)
                {
                    // The reduced damage is raised to at least 1, so every hit takes off some
                    // health.
                    damage = CalculateDamage(damage, skillType, meleeOrRanged, 250);
                    //cap his damage reduction, there's only so many oneshot kills you can stand before its like WHERE ARE MY QUAKE HEALTH PACKSsss
                    if (damage <= 0)
                        damage = 1;

                    health -= damage;
                    AddDamageNum(damage, collision, crit);
                }

                PlaySoundWhenHit();

                // The first hit makes the enemy hostile and starts a full cooldown, so the first
                // swing comes no sooner than 200 counted frames later.
                if (!hostile)
                {
                    attackCooldown = fullAttackCooldown;
                    hostile = true;
                }

                // A vulnerable window opens only when no window is running and the flinch cooldown
                // has run out.
                if (flinchCooldown <= 0 && vulnerableTime <= 0)
                {
                    vulnerableTime = maxVulnerableTime;
                }

                // The enemy is knocked back while vulnerable, or when the stored knockBackVec goes
                // past 18 horizontally or 15 vertically. This check uses knockBackVec as it was
                // before KnockBack(kbvel) runs.
                if(vulnerableTime > 0 || Math.Abs(knockBackVec.X) > 18 || Math.Abs(knockBackVec.Y) > 15)
                {
                    KnockBack(kbvel);
                    // After 30 frames Update clears knockedBack, even in mid-air.
                    knockbackTimer = 30;
                    // A strong upward knockback (below -10) sets the hang, which ImplementGravity
                    // holds for 10 frames at the top of the arc. The timer restarts on every such
                    // hit.
                    if (knockBackVec.Y < -10)
                        hangInAir = true;
                    if (hangInAir)
                        hangInAirTime = 0;
                    moveVelocity = Vector2.Zero;
                    if(enemyState == EnemyState.attacking)
                    {
                        // A swing is cut off only when the knockback is above 10 on either axis.
                        // Weaker knockback leaves the swing running.
                        if (Math.Abs(knockBackVec.X) > 10 || Math.Abs(knockBackVec.Y) > 10)
                            StopAttack();
                    }
                }
            }
        }
        /// <summary>
        /// Resets the swing so the next one starts again from windup. The cooldown it sets is 120,
        /// shorter than the 200 from a finished swing, and the sound in progress is stopped.
        /// </summary>
        public override void StopAttack()
        {
            base.StopAttack();
            InterruptSound();
            attackFrame = 0;
            attackCooldown = 120;
            enemyState = EnemyState.standing;
            attackState = AttackState.windup;
            currentlyInMoveState = false;
            attackRec = new Rectangle(0, 0, 0, 0);
        }
        /// <summary>
        /// Body and burn overlay are drawn with the same transform, then the burn effect, the
        /// health bar, stun and poison.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            //draw the attack sprite from side to side
            float rot = -30;
            // Facing right the tilt is +30 degrees, which is clockwise on screen because Y points
            // down. Facing left it is -30 degrees.
            if (!facingRight)
                rot = -rot;
            // On lunge frames past 10 the sprite is drawn at 248,272 inside rec and rotated about
            // that same point, so the pivot stays fixed while the body tilts.
            if (attackState == AttackState.attack && attackFrame > 10)
            {
                s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + 248, rec.Y + 272),
                    GetSourceRectangle(0), Color.White * alpha, -rot * (float)Math.PI / 180.0f, new Vector2(248, 272), 1, facingRight ?
                    SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
            else { 
                s.Draw(game.EnemySpriteSheets[name], rec,
                    GetSourceRectangle(0), Color.White * alpha, 0, Vector2.Zero, facingRight ?
                    SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
            // While a burn is active, the same frame is drawn again tinted with fireColor, scaled
            // by fireAlpha.
            if (!burnManager.finished)
            {
                if (attackState == AttackState.attack && attackFrame > 10)
                {
                    s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + 248, rec.Y + 272),
                    GetSourceRectangle(0), burnManager.fireColor * alpha * burnManager.fireAlpha, -rot * (float)Math.PI / 180.0f, new Vector2(248, 272), 1, facingRight ?
                    SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else
                {
                    s.Draw(game.EnemySpriteSheets[name], rec,
                    GetSourceRectangle(0), burnManager.fireColor * alpha * burnManager.fireAlpha, 0, Vector2.Zero, facingRight ?
                    SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                burnManager.Draw(s);
            }
            // The health bar is hidden in theater mode and while time is frozen on the map.
            if (!Game1.theaterMode && currentMap.timeFreeze <= 0) { DrawHealthBar(s); }
            DrawStun(s);
            DrawPoison(s);
        }
        /// <summary>
        /// Drawn only once damaged. It sits 70 px above the vital box and is centred on it, moved 5
        /// px toward the facing side.
        /// </summary>
        public override void DrawHealthBar(SpriteBatch s)
        {
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 70;
                healthBarRec.Y = vitalRec.Y - 68;
                if (facingRight)
                {
                    healthBoxRec.X = vitalRec.X + (int)vitalRec.Width / 2 -
                        healthBack.Width / 2 + 5;
                    healthBarRec.X = vitalRec.X + (int)vitalRec.Width / 2 - healthBack.Width / 2 + 5 + 2;
                }
                else
                {
                    healthBoxRec.X = vitalRec.X + (int)vitalRec.Width / 2 -
                        healthBack.Width / 2 - 5;
                    healthBarRec.X = vitalRec.X + (int)vitalRec.Width / 2 - healthBack.Width / 2 - 5 + 2;
                }
                s.Draw(healthBack, healthBoxRec, Color.White);
                // The colour goes from green through yellow to red. At 75% health red is 0.25 and
                // green is 1. At 25% red is 1 and green is 0.5.
                if (health > maxHealth / 2)
                {
                    greenColor = 1.0f;
                    redColor = 1.0f - (float)health / (float)maxHealth;
                }
                else
                {
                    redColor = 1.0f;
                    greenColor = (float)health / ((float)maxHealth / 2.0f);
                }
                // The fill is drawn twice, first in the health colour and then with a 40% gray on
                // top. The name and level text is centred 27 px above the box.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0,
                    (int)(healthBarRec.Width), healthBarRec.Height), new Color(redColor, greenColor, 0));
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * 0.4f);
                float width = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X +
                    healthBoxRec.Width / 2 - width / 2), healthBoxRec.Y - 25 - 2, Color.Black, Color.White, 1);
            }
        }
        /// <summary>
        /// The high tier adds nothing beyond the base drop. Other tiers may add one rare item, and
        /// may add parts.
        /// </summary>
        public override void DropItem()
        {
            base.DropItem();
            if (enemyLevel != EnemyLevel.high)
            {
                // When health is still above 0 the roll is fixed at 15, which skips the rare item
                // and always drops parts. After a kill it is 0–100.
                int num = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
                // A roll of 0–2 (3 in 101) drops one of four items, each equally likely. The roll
                // is then redrawn, so the parts chance below is independent of the rare drop.
                if (num < 3)
                {
                    int chance2 = Game1.randomNumberGen.Next(4);
                    if (chance2 == 0)
                        currentMap.Drops.Add(new EnemyDrop(new MadScientistHair(), new Rectangle(rec.Center.X,
                            rec.Center.Y, dropDiameter, dropDiameter)));
                    else if (chance2 == 1)
                        currentMap.Drops.Add(new EnemyDrop(new HalfMonsterTorso(), new Rectangle(rec.Center.X,
                            rec.Center.Y, dropDiameter, dropDiameter)));
                    else if (chance2 == 2)
                        currentMap.Drops.Add(new EnemyDrop(new GiantScienceGun(), new Rectangle(rec.Center.X,
                            rec.Center.Y, dropDiameter, dropDiameter)));
                    else
                        currentMap.Drops.Add(new EnemyDrop(new Powergurt(), new Rectangle(rec.Center.X,
                            rec.Center.Y, dropDiameter, dropDiameter)));
                    num = Game1.randomNumberGen.Next(0, 101);
                }
                if (num < 75)
                {
                    // The loop bound is drawn again on every pass, so the loop stops at the first
                    // pass where a new 1–3 draw is not above i. At least one part and at most
                    // three always drop, each one an even choice between the two part names.
                    for (int i = 0; i < Game1.randomNumberGen.Next(1, 4); i++)
                    {
                        if (Game1.randomNumberGen.Next(2) == 0)
                        {
                            currentMap.Drops.Add(new EnemyDrop("Ion Drive",
                            new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                        }
                        else{
                            currentMap.Drops.Add(new EnemyDrop("Power Core", new Rectangle(rec.Center.X,
                            rec.Center.Y, dropDiameter, dropDiameter)));
                        }
                    }
                }
            }
        }
        //overriding gravity because they have so many extra things to look for, such as their horizontal velocity pushing them off platforms etc.
        public override void ImplementGravity()
        {
            // Gravity applies only while knocked back, at 0.8 px/frame per frame. Otherwise the
            // enemy keeps its height. Near the top of a knockback arc (|vy| < 1) a pending hang
            // holds vy at 0 for 10 frames instead.
            if (VelocityY < 1 && VelocityY > -1 && hangInAir)
            {
                hangInAirTime++;
                VelocityY = 0;
                if (hangInAirTime == 10)
                {
                    hangInAirTime = 0;
                    hangInAir = false;
                }
            }
            //we want the hang in air to stop the effect of gravity (obviously), so this is put under the if 
            else if (knockedBack)
                velocity.Y += .8f;
            //assuming after this they are at a height y, velocity.X = v, which means that next frame they subtract that v
            position += (velocity + moveVelocity);
            // The feet strip is 20 px tall at the bottom of rec, raised by
            // distanceFromFeetToBottomOfRectangle plus its random offset, so different instances
            // rest at different heights above a platform.
            Rectangle feetCollisionRec = new Rectangle(vitalRec.X, (int)position.Y + rec.Height - 20 -
                 distanceFromFeetToBottomOfRectangle - distanceFromFeetToBottomOfRectangleRandomOffset, vitalRec.Width, 20);
            Rectangle feet2CollisionRec = new Rectangle(vitalRec.X, (int)position.Y + rec.Height - 20 -
                distanceFromFeetToBottomOfRectangle - distanceFromFeetToBottomOfRectangleRandomOffset, vitalRec.Width, 20);
            //check for ground/walls/untop of walls collision
            for (int i = 0; i < currentMap.Platforms.Count; i++)
            {
                Platform p = currentMap.Platforms[i];
                if (p.Exists)
                {
                    // Only the top 20 px of a platform counts. A platform moving up is extended
                    // upward by its speed, so it cannot pass through the feet in one frame.
                    Rectangle platRec = new Rectangle(p.Rec.X, p.Rec.Y - (p.Velocity.Y < 0 ? (int)Math.Abs(p.Velocity.Y) : 0), p.Rec.Width, 20 + (p.Velocity.Y < 0 ? (int)Math.Abs(p.Velocity.Y) : 0));
                    // The third test reaches down from the feet by velocity.Y, so a fall faster
                    // than 20 px per frame still finds the platform.
                    if (feetCollisionRec.Intersects(platRec) || feet2CollisionRec.Intersects(platRec) || new Rectangle(feetCollisionRec.X, feetCollisionRec.Y, feetCollisionRec.Width, (int)velocity.Y).Intersects(platRec))
                    {
                        // Landing happens only while falling and either knocked back or stunned. A
                        // flying enemy in normal control passes through platforms.
                        if (velocity.Y > 0)
                        {
                            if(knockedBack || isStunned)
                            {
                                LandOnPlatform();
                                if (mainPlat == null)
                                    mainPlat = p;
                                currentPlat = p;
                                // Snaps position so the raised feet line sits on the platform top,
                                // using the same offsets as the feet strip.
                                position.Y = currentMap.Platforms[i].Rec.Y - rec.Height + distanceFromFeetToBottomOfRectangle + distanceFromFeetToBottomOfRectangleRandomOffset;
                                velocity.Y = 0;
                                // A landing while knocked back ends the current idle action, so a
                                // new one is picked next frame.
                                if (knockedBack)
                                {
                                    moveTimer = 0;
                                    currentlyInMoveState = false;
                                }
                                // knockedBack clears on landing only when there is no horizontal
                                // velocity. Otherwise the 30-frame timer in Update clears it.
                                if (velocity.X == 0)
                                    knockedBack = false;
                            }
                        }
                    }
                }
            }
        }
    }
}
