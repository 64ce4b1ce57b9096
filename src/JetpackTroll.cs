/*
 * Drives a flying melee enemy that wanders inside a fixed area, turns hostile when the player is
 * close or hits it, then chases, swings, fires missiles and releases gas clouds. Update counts
 * down the cooldowns, spawns and advances the single gas cloud, and calls Move unless hit-paused.
 * Move picks wandering, chasing or stepping the current attack from enemyState and attackState.
 * Every steering path only changes moveVelocity, which ImplementGravity adds to position together
 * with the base knockback velocity. Draw builds the sprite key from the state and the current
 * frame counter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace CynoNix
{
    public class JetpackTroll : Enemy
    {
        /// <summary>
        /// Texture key rebuilt on every Draw; it must name an entry in EnemySpriteSheets.
        /// </summary>
        string drawTexture;
        /// <summary>
        /// Frame counters for the gas cloud; the countdown only runs while hostile and is redrawn
        /// between min and max when a cloud finishes.
        /// </summary>
        int fartCooldown, maxFartCooldown, minFartCooldown;
        /// <summary>
        /// Frame counters for the spit attack; Move starts a spit once this reaches zero and the
        /// player is within 600 horizontally.
        /// </summary>
        int vomitCooldown, maxVomitCooldown, minVomitCooldown;
        /// <summary>
        /// Bounds that wander seek points are clamped into; chasing the player is not limited by
        /// it.
        /// </summary>
        Rectangle flyRec;
        /// <summary>
        /// Steering velocity kept apart from the base velocity used for knockback and falling;
        /// ImplementGravity adds both to position each tick.
        /// </summary>
        Vector2 moveVelocity;
        /// <summary>
        /// Divisor for per-tick acceleration and braking; RandomMove sets it to 80 and nothing in
        /// this class sets it back to 60.
        /// </summary>
        int accelerationTime = 60;
        /// <summary>
        /// True while the swing area does not reach the player; it lets the chase steer vertically
        /// and stops PosedToAttack from returning true.
        /// </summary>
        bool flyToPlayer;
        /// <summary>
        /// Current wander target; Vector2.Zero makes RandomMove pick a new one.
        /// </summary>
        Vector2 randomSeekPoint;
        /// <summary>
        /// Only while this is true can proximity make the troll hostile; otherwise only TakeHit
        /// does.
        /// </summary>
        public bool onPatrol = true;
        /// <summary>
        /// At most one cloud exists at a time; null means none is active.
        /// </summary>
        AirFartCloud currentFart;
        /// <summary>
        /// Center of vitalRec, read in UpdateRectangles before vitalRec is moved, so it holds the
        /// previous tick's position.
        /// </summary>
        Vector2 centerPos;
        /// <summary>
        /// Horizontal distance inside which chasing stops steering on X and a melee swing may
        /// start.
        /// </summary>
        int meleeRange = 200;
        /// <summary>
        /// Defaults used only for enemy levels the constructor switch does not list.
        /// </summary>
        int meleeDamage = 45;
        int bombDamage = 50;
        /// <summary>
        /// Chooses which branch Attack runs and which sprite sequence Draw uses while attacking.
        /// </summary>
        public enum AttackState
        {
            none,
            melee,
            vomit,
        }
        public AttackState attackState;
        /// <summary>
        /// Sets tier stats first, then shared cooldown ranges, size and immunities; flyRec is
        /// stored for RandomMove.
        /// </summary>
        public JetpackTroll(Vector2 pos, string name, Game1 g, ref Player play, MapClass cur, Rectangle flyRec, EnemyLevel enemyLevel = EnemyLevel.basic) :
            base(pos, name, g, ref play, cur)
        {
            this.enemyLevel = enemyLevel;
            // basic and ch4Tier1 share the same stats.
            switch (enemyLevel)
            {
                case EnemyLevel.basic:
                case EnemyLevel.ch4Tier1:
                    health = 45500;
                    maxHealth = health;

                    level = 33;
                    experienceGiven = 4500;
                    tolerance = 400;

                    meleeDamage = 995;
                    bombDamage = 1050;
                    maxHealthDrop = 50;

                    moneyToDrop = 7.5f;
                    break;
                case EnemyLevel.ch4Tier2:
                    health = 67500;
                    maxHealth = health;

                    level = 35;
                    experienceGiven = 6500;
                    tolerance = 460;

                    meleeDamage = 1200;
                    bombDamage = 1280;
                    maxHealthDrop = 50;

                    moneyToDrop = 7.5f;
                    break;
                case EnemyLevel.ch4Tier3:
                    health = 75500;
                    maxHealth = health;

                    level = 38;
                    experienceGiven = 12500;
                    tolerance = 460;


                    meleeDamage = 1700;
                    bombDamage = 1750;
                    maxHealthDrop = 90;

                    moneyToDrop = 7.5f;
                    break;
            }
            // Cooldown ranges in ticks; Random.Next excludes the upper bound, so a fart cooldown
            // falls in 600 to 1799.
            maxFartCooldown = 1800;
            minFartCooldown = 600;
            // Reload value for attackCooldown after a swing, a stopped attack or the first hit
            // taken.
            fullAttackCooldown = 150;
            maxVomitCooldown = 1200;
            minVomitCooldown = 400;
            

            canBeKnockbacked = false;
            canBeStunned = false;
            
            // Full sprite size; the troll is drawn into this rectangle, while hits and centering
            // use the smaller vitalRec.
            rec = new Rectangle((int)position.X, (int)position.Y, 914, 573);

            currentlyInMoveState = false;

            // Only the 240 by 280 size lasts; UpdateRectangles overwrites X and Y every tick.
            vitalRec = new Rectangle(81, 64, 240, 280);

            enemySpeed = 4;

            immuneToFire = true;
            immuneToPoison = true;
            UpdateNameAndLevelString();

            rectanglePaddingLeftRight = 177;
            enemyTags.Add(EnemyTag.flying);
            this.flyRec = flyRec;
        }
        /// <summary>
        /// Frames are whole textures chosen by name in Draw, so no source rectangle is used.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);

            // Cooldowns and movement freeze while respawning or stunned.
            if (!respawning && !isStunned)
            {
                if (hostile == true)
                {
                    attackCooldown--;
                    vomitCooldown--;
                    fartCooldown--;
                    // The cooldown is reset when the cloud finishes, not here, so the wait counts
                    // from the end of the previous cloud.
                    if (fartCooldown <= 0 && currentFart == null)
                    {
                        Sound.PlaySoundEvent(soundObject, "troll_fart");
                        AirFartCloud cloud = new AirFartCloud(facingRight, rec, Game1.whiteFilter);
                        
                        currentFart = cloud;
                    }
                }
                // A positive hitPauseTimer freezes movement for that tick.
                if(hitPauseTimer <= 0)
                {
                    Move(mapwidth);
                }

            }
            // The cloud keeps updating even while stunned or respawning, so an active cloud always
            // runs to its end.
            if(currentFart != null)
            {
                currentFart.Update();
                if(currentFart.finished == true)
                {
                    currentFart = null;
                    fartCooldown = Game1.randomNumberGen.Next(minFartCooldown, maxFartCooldown);
                }
                else
                {
                    // The cloud tracks the troll only during its first four move frames of the
                    // start state and then stays where it was left.
                    if(currentFart.state == AirFartCloud.State.start && currentFart.moveframe <4)
                        currentFart.FollowTroll(rec, facingRight);
                }
            }
        }
        public override void UpdateRectangles()
        {
            base.UpdateRectangles();
            // Taken before the reposition below, so chase and wander targets aim from last tick's
            // body center.
            centerPos = vitalRec.Center.ToVector2();
            // The sprite is mirrored when facing left, so the body offset differs by direction
            // (351 versus 320).
            if (facingRight)
            {
                vitalRec.X = rec.X + 351;
                
            }
            else
            {
                vitalRec.X = rec.X + 320;
            }
            vitalRec.Y = rec.Y + 74;

            deathRec = vitalRec;

            // The 700-wide swing box starts at rec.X + 216 facing right and reaches 916, just past
            // the 914-wide sprite; facing left it spans rec.X to rec.X + 700.
            attackRec = new Rectangle(facingRight ? rec.X + 216 : rec.X, rec.Y + 113, 700, 290);
        }

        public void FloatAnimation()
        {
            // Cycles moveFrame, which Draw appends to the static sprite name for standing and
            // moving.
            HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 3);
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // Euclidean distance between the two body centers; it decides aggro together with the
            // vertical distance.
            Vector2 distanceToPlayerCenter = (player.VitalRec.Center.ToVector2()- this.vitalRec.Center.ToVector2());
            float distToPlayer = distanceToPlayerCenter.Length();
            if(hostile)
            {
                // Hostile speed; RandomMove lowers it to 5, so it is set again each tick while
                // hostile.
                enemySpeed = 6;
            }
            else if(onPatrol && distToPlayer < 600 && verticalDistanceToPlayer < 300)
            {
                // The first spit can come after as few as 60 ticks; later spits wait at least
                // minVomitCooldown.
                vomitCooldown = Game1.randomNumberGen.Next(60, maxVomitCooldown);
                fartCooldown = Game1.randomNumberGen.Next(minFartCooldown, maxFartCooldown);
                // Nothing in this class sets hostile back to false.
                hostile = true;
            }
            if(!hostile && enemyState != EnemyState.attacking)
            {
                RandomMove();
            }
            else if(hostile && enemyState != EnemyState.attacking)
            {
                // Targets 150 pixels above the top of the player's vital rectangle, the same point
                // MoveTowardPlayer steers to.
                verticalDistanceToTarget = (new Vector2(player.VitalRec.Center.X, player.CurrentVitalRec().Y - 150) - centerPos).Y;
                // Once player.CheckIfHit reports the swing box touching the player, vertical
                // steering stops and a swing becomes possible.
                if (!player.CheckIfHit(attackRec))
                {
                    flyToPlayer = true;
                }
                else
                {
                    flyToPlayer = false;
                }
                // A ready spit takes priority over melee whenever the player is within 600
                // horizontally.
                if (vomitCooldown <= 0 && horizontalDistanceToOtherPlayer < 600)
                {
                    FacePlayer();
                    moveFrame = 0;
                    frameDelay = 5;
                    enemyState = EnemyState.attacking;
                    attackState = AttackState.vomit;
                    PlaySound("patroll_spit");
                }
                else
                {
                    // Not in position: keep closing in. In position but on cooldown: hover,
                    // animate and brake on both axes.
                    if (!PosedToAttack())
                    {
                        MoveTowardPlayer(mapWidth);
                    }
                    else
                    {
                        if (attackCooldown > 0)
                        {
                            enemyState = EnemyState.standing;

                            FloatAnimation();

                            currentlyInMoveState = true;
                            moveTimer--;
                            SlowDown(true, true);
                        }
                        else if (attackCooldown <= 0 && PosedToAttack())
                        {
                            FacePlayer();
                            moveFrame = 0;
                            frameDelay = 5;
                            enemyState = EnemyState.attacking;
                            attackState = AttackState.melee;
                            PlaySound("patroll_melee");
                        }
                    }
                }
            }
            else if(enemyState == EnemyState.attacking)
            {
                // Knockback pushes 30 horizontally toward the facing side and 5 upward.
                Vector2 kbdir;
                if (facingRight)
                    kbdir = new Vector2(30, -5);
                else
                    kbdir = new Vector2(-30, -5);
                Attack(meleeDamage, kbdir);
            }

        }
        public override void MoveTowardPlayer(int mapWidth)
        {
            FloatAnimation();
            Vector2 desiredVelocity = new Vector2();
            // Hovers above the player: the target is 150 pixels above the top of the player's
            // vital rectangle.
            Vector2 playerCenter = new Vector2(player.VitalRec.Center.X, player.CurrentVitalRec().Y - 150);
            desiredVelocity = (playerCenter - centerPos) ;
            if (desiredVelocity != Vector2.Zero)
                desiredVelocity.Normalize();

            // Within 100 pixels speed scales down linearly; at 50 pixels with enemySpeed 6 the
            // desired speed is 6 × 0.5 = 3.
            float distToTarget = (centerPos - playerCenter).Length();
            float distToStop = 100;
            

            

            // Facing only flips once horizontal speed is under 1.5, so the troll does not turn
            // while still drifting fast.
            if (Math.Abs(moveVelocity.X) < 1.5f)
            {
                if (player.VitalRec.Center.X > rec.Center.X)
                {
                    facingRight = true;
                }
                else
                {
                    facingRight = false;
                }
            }
            desiredVelocity *= enemySpeed * (distToTarget<distToStop ? distToTarget/distToStop : 1);
            // tryingToAttack = true lets MoveTowardDesiredLocation hold position inside melee
            // range and stop vertical steering once in reach.
            MoveTowardDesiredLocation(desiredVelocity, true);
        }
        /// <summary>
        /// Each call moves the chosen axes toward zero by enemySpeed / accelerationTime and clamps
        /// at zero so they never overshoot; with speed 5 and 80 ticks that is 0.0625 per tick, so
        /// stopping from 5 takes 80 ticks.
        /// </summary>
        public void SlowDown(bool x = true, bool y = true)
        {
            if (x == true)
            {
                if (moveVelocity.X > 0f)
                {
                    moveVelocity.X -= (float)enemySpeed / (float)accelerationTime;
                    if (moveVelocity.X < 0f)
                    {
                        moveVelocity.X = 0f;
                    }
                }
                else if (moveVelocity.X < 0f)
                {
                    moveVelocity.X += (float)enemySpeed / (float)accelerationTime;
                    if (moveVelocity.X > 0f)
                    {
                        moveVelocity.X = 0f;
                    }
                }
            }
            if (y == true)
            {
                if (moveVelocity.Y > 0f)
                {
                    moveVelocity.Y -= (float)enemySpeed / (float)accelerationTime;
                    if (moveVelocity.Y < 0f)
                    {
                        moveVelocity.Y = 0f;
                    }
                }
                else if (moveVelocity.Y < 0f)
                {
                    moveVelocity.Y += (float)enemySpeed / (float)accelerationTime;
                    if (moveVelocity.Y > 0f)
                    {
                        moveVelocity.Y = 0f;
                    }
                }
            }
        }

        public void RandomMove()
        {
            FloatAnimation();
            // Read as (timer done and standing) or (moving and no target or within 200 of it); a
            // standing troll always picks a new target here.
            if (moveTimer <= 0 && enemyState == EnemyState.standing || enemyState == EnemyState.moving && (randomSeekPoint == Vector2.Zero || Vector2.Distance(vitalRec.Center.ToVector2(), randomSeekPoint) < 200))
            {
                //often stands still before moving
                if(Game1.randomNumberGen.Next(4) == 0 && enemyState == EnemyState.moving)
                {
                    // After one in four finished legs, pause for 30 to 239 ticks before the next
                    // target.
                    moveTimer = Game1.randomNumberGen.Next(30, 240);
                    enemyState = EnemyState.standing;
                }
                else
                {
                    enemyState = EnemyState.moving;
                    // Targets 200 to 399 pixels beyond the right edge of rec or left of rec.X,
                    // then clamps into flyRec; with rec.X 1000, width 914 and a roll of 300 on the
                    // right, X is 2214 unless flyRec.Right is smaller.
                    randomSeekPoint.X = Game1.randomNumberGen.Next(2) == 0 ? rec.X + rec.Width + Game1.randomNumberGen.Next(200,400) : rec.X - Game1.randomNumberGen.Next(200, 400);
                    randomSeekPoint.Y = vitalRec.Center.Y + Game1.randomNumberGen.Next(-200,200);
                    randomSeekPoint.X = HelperMethods.Clamp(randomSeekPoint.X, flyRec.X, flyRec.Right);
                    randomSeekPoint.Y = HelperMethods.Clamp(randomSeekPoint.Y, flyRec.Y, flyRec.Bottom);
                }
            }

            // Wander values overwrite the hostile speed and the acceleration used by every later
            // steering and braking call.
            enemySpeed = 5;
            accelerationTime = 80;
            switch (enemyState)
            {
                case (EnemyState.standing):
                    moveTimer--; 
                    SlowDown(true, true);
                    break;
                case (EnemyState.moving):
                    // Facing only changes at low horizontal speed, as in the chase.
                    if(Math.Abs(moveVelocity.X) < 1.5f)
                    {
                        if (randomSeekPoint.X > vitalRec.Center.X)
                        {
                            facingRight = true;
                        }
                        else
                        {
                            facingRight = false;
                        }
                    }

                    Vector2 desiredVelocity = new Vector2();
                    
                    
                    desiredVelocity = (randomSeekPoint - centerPos);
                    if(desiredVelocity != Vector2.Zero)
                        desiredVelocity.Normalize();

                    // Slowing uses distance from centerPos, while arrival above is checked against
                    // the current vitalRec center.
                    float distToTarget = (centerPos - randomSeekPoint).Length();
                    float distToStop = 100;

                    desiredVelocity *= enemySpeed * (distToTarget < distToStop ? distToTarget / distToStop : 1);
                    MoveTowardDesiredLocation(desiredVelocity);
                    break;
            }
        }
        /// <summary>
        /// Each axis moves toward desiredVel by the magnitude of that component divided by
        /// accelerationTime and clamps at the target; desired X of 6 with 80 ticks changes velocity
        /// by 0.075 per tick.
        /// </summary>
        public void MoveTowardDesiredLocation(Vector2 desiredVel,bool tryingToAttack = false)
        {
            // While attacking, X steering stops and brakes once the horizontal distance is within
            // meleeRange.
            if (!tryingToAttack || horizontalDistanceToTarget>meleeRange)
            {
                if (moveVelocity.X < desiredVel.X)
                {
                    moveVelocity.X += Math.Abs(desiredVel.X / accelerationTime);
                    if (moveVelocity.X > desiredVel.X)
                    {
                        moveVelocity.X = desiredVel.X;
                    }
                }
                else if (moveVelocity.X > desiredVel.X)
                {
                    moveVelocity.X -= Math.Abs(desiredVel.X / accelerationTime);
                    if (moveVelocity.X < desiredVel.X)
                    {
                        moveVelocity.X = desiredVel.X;
                    }
                }
            }
            else
            {
                SlowDown(true, false);
            }
            // While attacking, Y only steers when the swing box does not yet reach the player;
            // otherwise it brakes.
            if (!tryingToAttack || flyToPlayer)
            {
                if (moveVelocity.Y < desiredVel.Y)
                {
                    moveVelocity.Y += Math.Abs(desiredVel.Y / accelerationTime);
                    if (moveVelocity.Y > desiredVel.Y)
                    {
                        moveVelocity.Y = desiredVel.Y;
                    }
                }
                else if (moveVelocity.Y > desiredVel.Y)
                {
                    moveVelocity.Y -= Math.Abs(desiredVel.Y / accelerationTime);
                    if (moveVelocity.Y < desiredVel.Y)
                    {
                        moveVelocity.Y = desiredVel.Y;
                    }
                }
            }
            else
            {
                SlowDown(false, true);
            }
        }
        public bool PosedToAttack()
        {
           // Ready only when within melee range horizontally, already reaching the player, and
           // moving no faster than 4 on either axis.
           if(horizontalDistanceToTarget > meleeRange|| flyToPlayer || Math.Abs(moveVelocity.X) > 4 || Math.Abs(moveVelocity.Y) > 4)
           {
               return false;
           }
           return true;

        }

        public override void Attack(int damage, Vector2 kb)
        {
            // The base attack runs first; this switch then steps the chosen attack once per tick.
            base.Attack(damage, kb);
            switch (attackState)
            {
                case AttackState.melee:
                    // When the 18-frame swing finishes, all swing state resets and attackCooldown
                    // reloads from fullAttackCooldown.
                    if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 18))
                    {
                        frameDelay = 5; attackFrame = 0; attackCooldown = fullAttackCooldown;
                        enemyState = EnemyState.standing;
                        currentlyInMoveState = false;
                    }

                    // A one-off lunge of 2 toward the facing side on a single tick of frame 6.
                    if (attackFrame == 6 && frameDelay == 4)
                    {
                        if (facingRight)
                        {
                            moveVelocity.X += 2;
                        }
                        else
                        {
                            moveVelocity.X -= 2;
                        }
                    }
                    // From frame 11 on, both axes brake so the swing ends nearly still.
                    if (attackFrame > 10)
                    {
                        SlowDown(true, true);
                    }

                    // Frame 6 is the hit frame; the camera shakes on its first tick and the hit
                    // check runs on every tick of it.
                    if (attackFrame == 6)
                    {
                        if (frameDelay == 5)
                        {
                            game.Camera.ShakeCamera(4, 4);
                        }
                        CheckHitPlayer(attackRec, meleeDamage, level, kb, 6, 6,6);
                        
                    }

                    currentlyInMoveState = true;
                    break;
                case AttackState.vomit:
                    // Spit does its own frame stepping and ignores the damage and knockback passed
                    // in.
                    Spit();
                    break;
            }
        }
        /// <summary>
        /// Counts frameDelay down each call and advances attackFrame when it reaches zero; frames
        /// 2, 3 and 5 last 10 ticks and the rest 5, so frames 0 to 15 take 95 ticks. It relies on
        /// attackFrame being 0 at the start, which every attack exit and StopAttack leave it at.
        /// </summary>
        public void Spit()
        {
            // Checked before the decrement, so during the 10-tick frame 2 the value 4 appears once
            // and the sound plays once.
            if (attackFrame == 2 && frameDelay == 4)
            {
                Sound.PlaySoundEvent(soundObject, "patroll_summon");
            }
            frameDelay--;
            if (frameDelay == 0)
            {
                attackFrame++;
                if (attackFrame == 2 || attackFrame == 3)
                {
                    frameDelay = 10;
                }
                else if (attackFrame == 5)
                {
                    frameDelay = 10;
                }
                else
                {
                    frameDelay = 5;
                }
                // One missile on entering frame 5, from a muzzle offset and direction that are
                // mirrored by facing.
                if (attackFrame == 5)
                {
                    if (facingRight)
                    {
                        currentMap.Projectiles.Add(new TrollMissile(rec.X + 514, rec.Y + 139, 0, new Vector2(0.5f, 0.5f), bombDamage, Vector2.Zero, 27, level));
                    }
                    else
                    {
                        currentMap.Projectiles.Add(new TrollMissile(rec.X + 247, rec.Y + 139, 0, new Vector2(-0.5f, 0.5f), bombDamage, Vector2.Zero, 27, level));
                    }
                }
                // Recoil of 1 against the facing side when frames 5 and 6 start.
                if (attackFrame > 4 && attackFrame < 7)
                {
                    if (facingRight)
                    {
                        moveVelocity.X -= 1;
                    }
                    else
                    {
                        moveVelocity.X += 1;

                    }
                }
                // Braking here happens only on frame-change ticks, since this block runs only when
                // frameDelay hits zero.
                if (attackFrame >= 7)
                {
                    SlowDown(true, true);
                }
                // Unlike melee, the spit clears attackState and draws a new cooldown in 400 to
                // 1199.
                if (attackFrame == 16)
                {
                    FacePlayer();
                    frameDelay = 5;
                    attackFrame = 0;
                    attackState = AttackState.none;
                    enemyState = EnemyState.standing;
                    vomitCooldown = Game1.randomNumberGen.Next(minVomitCooldown, maxVomitCooldown);
                }
            }
        }

        /// <summary>
        /// Does not call the base version; all damage handling for this enemy is here.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            if (!respawning)
            {
                // Stops a downward knockback fall as soon as a hit lands.
                if (knockedBack && VelocityY > 0)
                {
                    velocity.Y = 0;
                }
                if (damage > 0)
                {
                    // A positive hit deals at least 1 after CalculateDamage, even if reductions
                    // bring it to zero or below.
                    damage = CalculateDamage(damage, skillType, meleeOrRanged, 250);
                    if (damage <= 0)
                    {
                        damage = 1;
                    }
                    health -= damage;

                    AddDamageNum(damage, collision, crit, DamageType.normal);

                    
                }
                // Zero or negative damage skips health and damage numbers but still plays the
                // sound and can provoke.
                PlaySoundWhenHit();
                // Being hit provokes even when onPatrol is false; attackCooldown is loaded so the
                // troll cannot swing at once.
                if (!hostile)
                {
                    attackCooldown = fullAttackCooldown;
                    fartCooldown = Game1.randomNumberGen.Next(minFartCooldown, maxFartCooldown);
                    vomitCooldown = Game1.randomNumberGen.Next(60, maxVomitCooldown);
                    hostile = true;
                }
            }
        }
        /// <summary>
        /// Returns to standing with zeroed frames and a full melee cooldown, so the next Move
        /// starts from a clean state.
        /// </summary>
        public override void StopAttack()
        {
            base.StopAttack();
            InterruptSound();
            attackFrame = 0;
            attackCooldown = fullAttackCooldown;
            enemyState = EnemyState.standing;
            currentlyInMoveState = false;
            frameDelay = 5;
        }
        public override void Draw(SpriteBatch s)
        {
            drawTexture = "Jetpack Troll_static0";
            // Every frame value reached must have a matching key, such as the swing0 to swing17 or
            // Spit0 to Spit15 textures.
            switch (enemyState)
            {
                case EnemyState.standing:
                case EnemyState.moving:
                    drawTexture = "Jetpack Troll_static" + moveFrame.ToString();
                    break;
                case EnemyState.attacking:
                    if (attackState == AttackState.melee)
                    {
                        drawTexture = "Jetpack Troll_swing" + attackFrame.ToString();
                    }
                    else if (attackState == AttackState.vomit)
                    {
                        drawTexture = "Jetpack Troll_Spit" + attackFrame.ToString();
                    }
                    break;
            }
            // The whole texture is stretched into rec and mirrored when facing left, matching the
            // offsets in UpdateRectangles.
            s.Draw(game.EnemySpriteSheets[drawTexture], rec,null, Color.White*alpha,0,Vector2.Zero,facingRight?SpriteEffects.None:SpriteEffects.FlipHorizontally,0);
            // Drawn after the troll, so the cloud appears over it.
            if(currentFart != null)
            {
                currentFart.Draw(s);
            }
            // The health bar is hidden in theater mode and while time is frozen.
            if (!Game1.theaterMode && currentMap.timeFreeze <= 0)
            {
                DrawHealthBar(s);
            }
        }
        public override void DrawForegroundEffect(SpriteBatch s)
        {
            base.DrawForegroundEffect(s);
            if(currentFart != null)
            {
                currentFart.DrawFore(s);
            }
        }
        public override void DrawHealthBar(SpriteBatch s)
        {
            // Only drawn once damaged.
            if (health < maxHealth)
            {
                //red bar of health
                healthBoxRec.Y = vitalRec.Y - 70;
                healthBarRec.Y = vitalRec.Y - 68;
                //box to prevent weird looking health bar

                if (facingRight)
                {
                    // The box shifts 5 pixels toward the facing side and the bar sits 2 pixels
                    // inside it.
                    healthBoxRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 + 5;

                    healthBarRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 + 5 + 2;

                }
                else
                {
                    healthBoxRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 - 5;
                    healthBarRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 - 5 + 2;
                }
                s.Draw(healthBack, healthBoxRec, Color.White);


                // Above half health green stays 1 and red rises; at 30000 of 45500, red is 1 −
                // 0.66 = 0.34. At or below half red is 1 and green falls, 0.5 at a quarter health.
                if (health > maxHealth / 2)
                {
                    greenColor = 1;
                    redColor = 1 - (float)health / (float)maxHealth;
                }
                else
                {
                    redColor = 1;
                    greenColor = (float)health / ((float)maxHealth / 2);

                }

                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0f));


                // A 40 percent gray overlay dims the colored bar.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * 0.4f);

                #region nameAndLevel
                float namesize = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;

                // The name is centered over the box, with X cut to a whole pixel.
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (float)(int)(healthBoxRec.X + healthBoxRec.Width / 2 - namesize / 2f),
                    healthBoxRec.Y - 25 - 2, Color.Black, Color.White);
                #endregion
            }

        }
        

        public override void DropItem()
        {
            base.DropItem();
            // Big shake on every drop, whether or not loot follows.
            game.Camera.ShakeCamera(10, 15f);
            // A troll still above zero health rolls a fixed 15, so it gets only materials; a dead
            // one rolls 0 to 100.
            int ran = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            // Rolls 0, 1 and 2 give one of four gear pieces, about a 3 in 101 chance, then the
            // material roll is redrawn.
            if (ran < 3)
            {
                int ichoose = Game1.randomNumberGen.Next(4);
                if (ichoose == 0)
                {
                    this.currentMap.Drops.Add(new EnemyDrop(new TimeKnightHelm(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (ichoose == 1)
                {
                    this.currentMap.Drops.Add(new EnemyDrop(new TimeKnightSpearWeapon(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));

                }
                else if (ichoose == 2)
                {
                    this.currentMap.Drops.Add(new EnemyDrop(new TimeKnightArmor(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));

                }
                else if(ichoose == 3)
                {
                    this.currentMap.Drops.Add(new EnemyDrop(new TimeKnightsHourglass(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }

                ran = Game1.randomNumberGen.Next(0, 101);
            }
            if (ran < 75)
            {
                // The bound is redrawn each pass: pass 0 always runs, pass 1 runs only on a 2, so
                // one or two materials drop, each split evenly between the two kinds.
                for (int i = 0; i < Game1.randomNumberGen.Next(1,3); i++)
                {
                    if (Game1.randomNumberGen.Next(2) == 0)
                    {
                        this.currentMap.Drops.Add(new EnemyDrop("Ass Feathers", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    }
                    else
                    {
                        this.currentMap.Drops.Add(new EnemyDrop("Jet Fuel", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    }

                   
                }
            }
        }

        public override void ImplementGravity()
        {
            // No steady gravity applies, so the troll hovers; the hangInAir hold keeps vertical
            // velocity at zero for 10 ticks.
            if (VelocityY < 1f && VelocityY > -1f && hangInAir == true)
            {
                hangInAirTime += 1;
                VelocityY = 0;
                if (hangInAirTime == 10)
                {
                    hangInAirTime = 0;
                    hangInAir = false;
                }
            }
            else if (knockedBack == true || isStunned == true)
            {
                velocity.Y += 0.8f;
            }

            // Both the knockback velocity and the steering velocity move the troll here.
            position += velocity + moveVelocity;
            Rectangle nextRecVertical = vitalRec;
            
            
            // A 20-pixel probe at the feet, placed from the new position; the second probe below
            // is swept downward by velocity.Y.
            nextRecVertical.Y = (int)position.Y + rec.Height - 20 - distanceFromFeetToBottomOfRectangle - distanceFromFeetToBottomOfRectangleRandomOffset;
            nextRecVertical.Height = 20;
            Rectangle feetRec = vitalRec;
            feetRec.X = vitalRec.X;
            feetRec.Y = (int)position.Y + rec.Height - 20 - distanceFromFeetToBottomOfRectangle - distanceFromFeetToBottomOfRectangleRandomOffset;
            feetRec.Height = 20;
            feetRec.Width = vitalRec.Width;
            //IMPLEMENT COLLISIONS AGAINST PLATFORMS---------------------------------------------------------------------------


            for (int i = 0; i < currentMap.Platforms.Count; i++)
            {
                Platform p = currentMap.Platforms[i];
                if (p.Exists == true)
                {
                    // The platform box is stretched upward by a rising platform's speed so a
                    // fast-rising platform is not missed.
                    Rectangle nextRecPlatForm = new Rectangle(p.Rec.X, p.Rec.Y - (p.Velocity.Y < 0 ? (int)Math.Abs(p.Velocity.Y) : 0), p.Rec.Width, 20 + (p.Velocity.Y < 0 ? (int)Math.Abs(p.Velocity.Y) : 0));//either high, inside, or low
                    // IF ENEMY COLLISION
                    if (feetRec.Intersects(nextRecPlatForm) ||
                            new Rectangle(nextRecVertical.X, nextRecVertical.Y, nextRecVertical.Width, (int)velocity.Y).Intersects(nextRecPlatForm))
                    {
                        // Landing only happens when falling while knocked back or stunned; a
                        // normally flying troll passes through platforms.
                        if (velocity.Y > 0) //going down
                        {
                            if (knockedBack == true || isStunned)
                            {
                                LandOnPlatform();
                                if (mainPlat == null)
                                {
                                    // mainPlat records only the first platform landed on;
                                    // currentPlat follows each landing.
                                    mainPlat = p;
                                }
                                currentPlat = p;
                                // Snaps the feet onto the platform top and stops the fall.
                                position.Y = currentMap.Platforms[i].Rec.Y - rec.Height + distanceFromFeetToBottomOfRectangle + distanceFromFeetToBottomOfRectangleRandomOffset;
                                velocity.Y = 0; 
                                if (knockedBack)
                                {
                                    moveTimer = 0;
                                    currentlyInMoveState = false;
                                }
                                // Knockback ends only once horizontal velocity is zero; otherwise
                                // it keeps sliding while grounded.
                                if (velocity.X == 0)//knocked back here, wait for him to land
                                {
                                    knockedBack = false;
                                }
                            }
                        }

                    }
                }
            }
        }
    }
}
