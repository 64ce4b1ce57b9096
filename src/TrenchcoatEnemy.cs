/*
 * Runs one trenchcoat enemy each frame. It stands idle until a player enters its sight box or
 * hurts it. Then it chases, circles and alternates between a jump kick and a low kick, each with
 * its own cooldown. Update ticks the jump-kick cooldown, calls Move unless the enemy is stunned,
 * respawning or hit-paused, then re-anchors the hurtbox and scans for targets. Move chooses among
 * MoveRandomly, RunAroundPlayer, a standing pause, a straight approach and Attack; Attack advances
 * a kick every frame, and the kick's cooldown is charged when it ends, on StopAttack or on
 * knockback. GetSourceRectangle and Draw render the shared enemyState, attackState, moveFrame and
 * attackFrame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace CynoNix
{
    public class TrenchcoatEnemy : Enemy
    {
        /// <summary>
        /// Selects which sprite rows, hitbox, knockback and cooldown Attack uses. The value stays
        /// set after a kick ends, so later cleanup charges the cooldown of the last kick used.
        /// </summary>
        public enum AttackState { jumpKick, lowKick};

        private int flinchTimer;
        private int attackTimer;
        /// <summary>
        /// Counts down once per Update even while stunned or not hostile. A jump kick is allowed at
        /// zero or below, and the counter is reset to maxJumpKickCooldown when a jump kick ends or
        /// is interrupted.
        /// </summary>
        private int jumpKickCooldown;
        /// <summary>
        /// Move overwrites this with 200 on every call, so the constructor's 150 only lasts until
        /// the first Move.
        /// </summary>
        private int distanceToStartAttack;
        /// <summary>
        /// Damage for both kicks. The initializer value of 30 only remains when the constructor
        /// gets a level other than basic, five or fifteen.
        /// </summary>
        private int attackDamage = 30;
        private int maxLowKickCooldown = 150;
        /// <summary>
        /// The constructor raises this to 160, so a jump kick waits 10 frames longer than a low
        /// kick.
        /// </summary>
        private int maxJumpKickCooldown = 150;
        private int jumpKickDamage;
        private AttackState attackState;
        /// <summary>
        /// Read only in IsDead, which adds the Warehouse Key to player one's story items when this
        /// is true.
        /// </summary>
        public Boolean hasKey;
        /// <summary>
        /// Rebuilt every Update while the enemy is not hostile, as a 375 by 100 box reaching
        /// forward from the hurtbox edge on the facing side.
        /// </summary>
        private Rectangle lineOfSight;
        private int lineOfSightLength = 375;

        /// <summary>
        /// Only basic, five and fifteen set health, rewards and damage here; any other level leaves
        /// them as the base constructor set them.
        /// </summary>
        public TrenchcoatEnemy(Vector2 pos, String type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, EnemyLevel.ten )
        {
            if (lv == EnemyLevel.basic)
            {
                health = 105;
                maxHealth = 105;
                level = 1;
                experienceGiven = 0;
                tolerance = 5;
                maxHealthDrop = 5;
                moneyToDrop = 0.84f;
                jumpKickDamage = 12;
                attackDamage = 12;
            }
            else if (lv == EnemyLevel.five)
            {
                health = 205;
                maxHealth = 205;
                level = 4;
                experienceGiven = 0;
                tolerance = 5;
                maxHealthDrop = 5;
                moneyToDrop = 0.84f;
                jumpKickDamage = 8;
                attackDamage = 8;
            }

            else if (lv == EnemyLevel.fifteen)
            {
                health = 2900;
                maxHealth = 2900;
                level = 15;
                experienceGiven = 95;
                maxHealthDrop = 12;
                moneyToDrop = 0.15f;
                tolerance = 60;
                jumpKickDamage = 5;
                attackDamage = 5;

            }

            maxLowKickCooldown = 150;
            maxJumpKickCooldown = 160;

            distanceFromFeetToBottomOfRectangle = 54;
            // 518 by 398 matches one sprite-sheet cell, so the frame is drawn at its natural size.
            rec = new Rectangle((int)position.X, (int)position.Y, 518, 398);
            currentlyInMoveState = false;
            enemySpeed = 5;

            // The hurtbox sits 215 px in and 160 px down inside the 518 by 398 frame. Update and
            // CutsceneUpdate re-apply the same offsets after every move.
            vitalRec = new Rectangle(rec.X + 215, rec.Y + 160, 80, 180);
            distanceToStartAttack = 150;


            rectanglePaddingLeftRight = 180;

            // Move copies this into movePauseTimer each time it starts a kick; afterwards movePauseTimer is counted down
            // one per frame while the enemy stands.
            movePauseTime = 12;

            UpdateNameAndLevelString();

            // Gives each instance a random starting frame from 0 to 6.
            moveFrame = Game1.randomNumberGen.Next(0, 7);

            immuneToFire = true;
            immuneToPoison = true;
        }

        /// <summary>
        /// Sheet rows are 398 px apart. Row 0 holds idle frames 0-7, and row 1 holds idle frame 8
        /// at column 0 and the hit pose at column 1. Row 2 holds the walk, row 3 the low kick, and
        /// rows 4 and 5 the jump kick split at frame 7. The cell is chosen from the moveFrame and
        /// attackFrame fields. For example, jump-kick attackFrame 9 gives x = 518 * 2 = 1036 at y
        /// 1990.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            // Knockback or stun overrides every state with the fixed hit pose at row 1, column 1.
            if (knockedBack == true || isStunned == true)
            {
                return new Rectangle(518, 398, 518, 398);
            }



            switch (enemyState)
            {
                case EnemyState.standing:
                    // Idle runs frames 0 to 8, but row 0 has only 8 cells, so frame 8 wraps to the
                    // start of row 1.
                    if (moveFrame < 8)
                    {
                        return new Rectangle(518 * moveFrame, 0, 518, 398);
                    }
                    else
                    {
                        return new Rectangle(0, 398, 518, 398);
                    }
                case EnemyState.moving:
                    return new Rectangle(518 * moveFrame, 796, 518, 398);
                case EnemyState.attacking:
                    switch (attackState)
                    {
                        case AttackState.jumpKick:
                            if (attackFrame < 7)
                            {
                                return new Rectangle(518 * attackFrame, 1592, 518, 398);
                            }
                            else
                            {
                                return new Rectangle(518 * (attackFrame - 7), 1990, 518, 398);
                            }
                        case AttackState.lowKick:
                            // Frame 3 is cut from x 1560 with width 516, rather than 1554 and 518,
                            // so this one cell is shifted 6 px and trimmed 2 px.
                            if (attackFrame != 3)
                            {
                                return new Rectangle(518 * attackFrame, 1194, 518, 398);
                            }
                            else
                            {
                                return new Rectangle(520 * attackFrame, 1194, 516, 398);
                            }


                    }
                    break;
            }

            // Any state not handled above gets an empty source rectangle.
            return new Rectangle(); ;

        }


        /// <summary>
        /// Plays only the idle loop, frames 0 to 8 advancing every 7 ticks, and keeps the hurtbox
        /// attached. There is no AI, movement or sight check.
        /// </summary>
        public void CutsceneUpdate()
        {
            enemyState = EnemyState.standing;
            frameDelay--;
            if (frameDelay == 0)
            {
                moveFrame++;
                frameDelay = 7;

            }



            if (moveFrame > 8)
            {
                moveFrame = 0;
            }


            vitalRec.X = rec.X + 215;
            vitalRec.Y = rec.Y + 160;
        }


        public override void Update(int mapwidth)
        {
            // The base update runs first, so the movement and hurtbox placement below use its
            // results for this frame.
            base.Update(mapwidth);

            // This decrements before the guard below, so the jump-kick cooldown keeps running
            // through stuns and hit pauses.
            jumpKickCooldown--;




            if (respawning == false && isStunned == false && hitPauseTimer <= 0)
            {

                if (hostile == true)
                {
                    // attackCooldown only drains while the enemy is hostile and free to act,
                    // unlike jumpKickCooldown.
                    attackCooldown--;
                }
                
                Move(mapwidth);
            }

            // Re-anchored after Move, so hit tests this frame use the moved position.
            vitalRec.X = rec.X + 215;
            vitalRec.Y = rec.Y + 160;


            if (attackState == AttackState.jumpKick)
            {
                // During jump-kick frames 4 to 6 the hurtbox rises 80 px, from 160 to 80 below the
                // frame top. TakeHit relies on this offset.
                if (attackFrame > 3 && attackFrame < 7)
                {
                    vitalRec.Y = rec.Y + 80;
                }


            }

            // IsDead puffs smoke at this rectangle, so it must be copied after the hurtbox is
            // placed.
            deathRec = vitalRec;

            // Target scanning only happens until the enemy turns hostile. After that, only the
            // co-op switch below can change the target.
            if (hostile == false)
            {
                if (facingRight == true)
                {
                    lineOfSight = new Rectangle(VitalRecX + VitalRecWidth, VitalRecY, lineOfSightLength, 100);
                }
                else
                {
                    lineOfSight = new Rectangle(VitalRecX - lineOfSightLength, VitalRecY, lineOfSightLength, 100);
                }

                // A player also triggers hostility without being seen. It is enough for their
                // hurtbox X to be within 300 px and verticalDistanceToTarget to be under 50,
                // whichever way the enemy faces.
                if (player.VitalRec.Intersects(lineOfSight) || (Math.Abs(VitalRecX - player.VitalRecX) < 300 && verticalDistanceToTarget < 50f))
                {
                    hostile = true;
                }

                // Player two is tested after player one. If both qualify in the same frame, player
                // two becomes the target.
                if (game.coOpMode == true)
                {
                    if(game.Player2.VitalRec.Intersects(lineOfSight) || (Math.Abs(VitalRecX - game.Player2.VitalRecX) < 300 && verticalDistanceToTarget < 50f))
                    {
                        player = game.Player2;
                        hostile = true;
                    }
                }
                
            }
        }

        /// <summary>
        /// When no move is in progress, picks a move (0 stand, 1 walk right, 2 walk left) and a
        /// timer of 10 to 199 frames. A non-hostile enemy is forced to stand.
        /// </summary>
        public void MoveRandomly(int mapWidth)
        {
            if (currentlyInMoveState == false)
            {
                moveState = Game1.randomNumberGen.Next(0, 3) ;
                //move state is random 0-2
                moveTimer = Game1.randomNumberGen.Next(10, 200);
                if (hostile == false)
                {
                    //if he's not hostile he should jsut stand
                    moveState = 0;
                }
            }

            switch (moveState)
            {
                case 0:
                    enemyState = EnemyState.standing;
                    frameDelay--;
                    // The idle frame advances every 7 ticks through 0 to 8, the same loop as
                    // CutsceneUpdate.
                    if (frameDelay == 0)
                    {
                        moveFrame++;
                        frameDelay = 7;

                    }



                    if (moveFrame > 8)
                    {
                        moveFrame = 0;
                    }

                    currentlyInMoveState = true;

                    moveTimer--;
                    break;
                case 1:
                    facingRight = true;

                    enemyState = EnemyState.moving;
                    // The walk restarts at frame 0 only on the first frame of a new move. Frames
                    // then step every 5 ticks through 0 to 7.
                    if (currentlyInMoveState == false)
                    {
                        moveFrame = 0;
                    }
                    frameDelay--;
                    if (frameDelay == 0)
                    {
                        moveFrame++;
                        frameDelay = 5;

                    }



                    if (moveFrame > 7)
                    {
                        moveFrame = 0;
                    }

                    currentlyInMoveState = true;

                    moveTimer--;

                    // Steps right only while X is at most mapWidth - 6.
                    if (position.X <= mapWidth - 6)
                    {
                        position.X += enemySpeed;
                    }
                    break;
                case 2:
                    facingRight = false;

                    enemyState = EnemyState.moving;
                    if (currentlyInMoveState == false)
                    {
                        moveFrame = 0;
                    }
                    frameDelay--;
                    if (frameDelay == 0)
                    {
                        moveFrame++;
                        frameDelay = 5;

                    }



                    if (moveFrame > 7)
                    {
                        moveFrame = 0;
                    }

                    currentlyInMoveState = true;

                    moveTimer--;

                    // Steps left only while X is at least 6.
                    if (position.X >= 6)
                    {
                        position.X -= enemySpeed;
                    }
                    break;
            }



            // A new random move is only picked for a hostile enemy. A non-hostile one keeps
            // currentlyInMoveState true and stays standing.
            if (moveTimer <= 0 && hostile == true)
            {

                currentlyInMoveState = false;

            }






        }



        public override void Move(int mapWidth)
        {
            // Speed and attack range are reset to 6 and 200 on every call, overriding the
            // constructor's 5 and 150.
            base.Move(mapWidth);
            enemySpeed = 6;

            distanceToStartAttack = 200;

            

            if (isStunned == false)
            {
                // Distance is measured between hurtbox centres. Both chase and attack range depend
                // on it.
                float distanceToTarget = Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y),
                        new Vector2(vitalRec.Center.X, vitalRec.Center.Y));

                // The enemy wanders instead of fighting when it is not hostile, when the target is
                // over 2000 px away, or when IsAbovePlayer is true. A kick already in progress
                // still finishes through the attack code below.
                if (hostile == false || distanceToTarget > 2000 || IsAbovePlayer() == true)
                {
                    
                    if (enemyState != EnemyState.attacking)
                    {
                        MoveRandomly(mapWidth);
                        return;
                    }
                    else
                    {
                        Attack(attackDamage, new Vector2(0, 0), mapWidth);
                        return;
                    }
                }

                if(hostile == true && distanceToTarget <= 2000)
                {
                    // The enemy holds off when the target is out of the 200 px attack range or
                    // when both kicks are cooling down.
                    if (distanceToTarget > distanceToStartAttack || (attackCooldown > 0 && jumpKickCooldown > 0))
                    {
                        // When knocked back or mid-attack, this is skipped and control falls to
                        // the final else below. That branch calls Attack.
                        if (knockedBack == false && enemyState != EnemyState.attacking)
                        {
                            // With both kicks cooling down, the enemy circles the target via
                            // RunAroundPlayer once movePauseTimer reaches 0. Until then it stands and counts
                            // movePauseTimer down.
                            if (attackCooldown > 0 && jumpKickCooldown > 0)
                            {
                                if (movePauseTimer <= 0)
                                {
                                    RunAroundPlayer(mapWidth);
                                }
                                else
                                {
                                    movePauseTimer--;
                                    enemyState = EnemyState.standing;
                                    frameDelay--;
                                    if (frameDelay == 0)
                                    {
                                        moveFrame++;
                                        frameDelay = 7;

                                    }

                                    if (moveFrame > 8)
                                    {
                                        moveFrame = 0;
                                    }

                                    currentlyInMoveState = true;

                                    moveTimer--;

                                    // When the pause runs out, a coin flip sets the facing. That
                                    // facing decides which way RunAroundPlayer walks first.
                                    if (movePauseTimer <= 0)
                                    {
                                        if (Game1.randomNumberGen.Next(0, 2) == 0)
                                        {
                                            facingRight = true;
                                        }
                                        else
                                        {
                                            facingRight = false;
                                        }
                                    }
                                }
                            }
                            else if (distanceToTarget > distanceToStartAttack && verticalDistanceToTarget < 200f && knockedBack == false)
                            {
                                //if can't attack yet but is still a ways to target, should start running around
                                if (movePauseTimer <= 0)
                                {

                                    if (player.VitalRec.Center.X < vitalRec.Center.X)
                                    {
                                        facingRight = false;
                                        enemyState = EnemyState.moving;
                                        if (currentlyInMoveState == false)
                                        {
                                            moveFrame = 0;
                                        }
                                        frameDelay--;
                                        if (frameDelay == 0)
                                        {
                                            moveFrame++;
                                            frameDelay = 5;

                                        }



                                        if (moveFrame > 7)
                                        {
                                            moveFrame = 0;
                                        }

                                        currentlyInMoveState = true;


                                        if (position.X >= 6)
                                        {
                                            position.X -= enemySpeed;
                                        }
                                    }
                                    else
                                    {
                                        facingRight = true;
                                        enemyState = EnemyState.moving;
                                        if (currentlyInMoveState == false)
                                        {
                                            moveFrame = 0;
                                        }
                                        frameDelay--;
                                        if (frameDelay == 0)
                                        {
                                            moveFrame++;
                                            frameDelay = 5;

                                        }



                                        if (moveFrame > 7)
                                        {
                                            moveFrame = 0;
                                        }

                                        currentlyInMoveState = true;

                                        if (position.X <= mapWidth - 6)
                                        {
                                            position.X += enemySpeed;
                                        }
                                    }

                                }
                                else
                                {
                                    movePauseTimer--;
                                    enemyState = EnemyState.standing;
                                    frameDelay--;
                                    if (frameDelay == 0)
                                    {
                                        moveFrame++;
                                        frameDelay = 7;

                                    }

                                    if (moveFrame > 8)
                                    {
                                        moveFrame = 0;
                                    }

                                    currentlyInMoveState = true;

                                    moveTimer--;
                                }
                            }
                            else
                            {
                                enemyState = EnemyState.standing;
                                frameDelay--;
                                if (frameDelay == 0)
                                {
                                    moveFrame++;
                                    frameDelay = 7;

                                }



                                if (moveFrame > 8)
                                {
                                    moveFrame = 0;
                                }

                                currentlyInMoveState = true;

                                moveTimer--;
                            }

                            // This return keeps the attack choice below from running while the
                            // enemy is out of range or cooling down.
                            return;
                        }
                    }

                    if (enemyState != EnemyState.attacking && knockedBack == false)
                    {
                        // This point is reached only within 200 px with at least one kick ready.
                        // If both are ready, 0 (low kick) or 1 (jump kick) is picked at random;
                        // otherwise the ready one is used.
                        int whichAttack = -1;

                        if (jumpKickCooldown <= 0 && attackCooldown <= 0)
                        {
                            whichAttack = Game1.randomNumberGen.Next(0, 2);
                        }
                        else if(jumpKickCooldown <= 0 && attackCooldown > 0)
                        {
                            whichAttack = 1;
                        }
                        else if(jumpKickCooldown >0 && attackCooldown <= 0)
                        {
                            whichAttack = 0;
                        }
                        
                        if (whichAttack == 1)
                        {
                            if (enemyState != EnemyState.attacking)

                            {
                                attackState = AttackState.jumpKick;
                            }

                            Sound.PlaySoundEvent(soundObject, "trenchcoat_leap_attack");
                            Attack(attackDamage, new Vector2(0, 0), mapWidth);
                        }
                        else if(whichAttack == 0)
                        {
                            if (enemyState != EnemyState.attacking)
                            {
                                attackState = AttackState.lowKick;
                            }

                            Sound.PlaySoundEvent(soundObject, "trenchcoat_kick");
                            Attack(attackDamage, new Vector2(0, 0), mapWidth);
                        }
                        // Starts the post-attack pause. It is only set when a kick begins, because
                        // later frames of the kick take the else branch.
                        movePauseTimer = movePauseTime;

                    }
                    else
                    {
                        // This runs every frame of an ongoing kick to advance it. When knocked
                        // back, the same call ends the kick and charges its cooldown.
                        Attack(attackDamage, new Vector2(0, 0), mapWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Paces back and forth within 380 px of the target's centre. It turns at that limit, at
        /// the left map edge (X below 6) or at X beyond mapWidth - 380. For example, with the
        /// target centre at 1000 it walks right until its centre reaches 1380, then left until it
        /// reaches 620.
        /// </summary>
        public void RunAroundPlayer(int mapWidth)
        {
            if (facingRight == true)
            {
                facingRight = true;
                enemyState = EnemyState.moving;
                if (currentlyInMoveState == false)
                {
                    moveFrame = 0;
                }
                frameDelay--;
                if (frameDelay == 0)
                {
                    moveFrame++;
                    frameDelay = 5;

                }



                if (moveFrame > 7)
                {
                    moveFrame = 0;
                }

                currentlyInMoveState = true;



                if (position.X <= mapWidth - 380)
                {
                    if (vitalRec.Center.X < player.VitalRec.Center.X + 380)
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
                }
            }
            else
            {
                facingRight = false;
                enemyState = EnemyState.moving;
                if (currentlyInMoveState == false)
                {
                    moveFrame = 0;
                }
                frameDelay--;
                if (frameDelay == 0)
                {
                    moveFrame++;
                    frameDelay = 5;

                }



                if (moveFrame > 7)
                {
                    moveFrame = 0;
                }

                currentlyInMoveState = true;



                if (position.X >= 6)
                {
                    if (vitalRec.Center.X > player.VitalRec.Center.X - 380)
                    {
                        position.X -= enemySpeed;
                    }
                    else
                    {
                        facingRight = true;
                    }
                }
                else
                {
                    facingRight = true;
                }
            }

        }

        /// <summary>
        /// This is called every frame of a kick. The kb argument is always replaced below with a
        /// value fixed by the kick type and facing.
        /// </summary>
        public void Attack(int damage, Vector2 kb, int mapWidth)
        {
            base.Attack(damage, kb);

            
            

            // Only the first call of a kick turns toward the target and restarts the animation, so
            // the facing is locked for the rest of the kick.
            if (enemyState != EnemyState.attacking)
            {
                Rectangle target = player.VitalRec;
                if (target.Center.X < vitalRec.Center.X)
                {
                    facingRight = false;
                }
                else
                {
                    facingRight = true;
                }
                attackFrame = 0;
                frameDelay = 5;
            }



            enemyState = EnemyState.attacking;
            switch (attackState)
            {
                case (AttackState.jumpKick):
                    if (facingRight == true)
                    {
                        // The jump-kick box is 230 by 230 and starts 100 px above the frame
                        // centre. It is placed on the facing side.
                        attackRec = new Rectangle(rec.Center.X - 35, rec.Center.Y - 100, 230, 230);
                    }
                    else
                    {
                        attackRec = new Rectangle(rec.Center.X - 175, rec.Center.Y - 100, 230, 230);
                    }

                    if (facingRight == true)
                    {
                        kb = new Vector2(10f, -4f);
                    }
                    else
                    {
                        kb = new Vector2(-10f, -4f);
                    }

                    // Damage checks run only during frames 7 and 8, which is 10 ticks at 5 ticks
                    // per frame.
                    if (attackFrame > 6 && attackFrame < 9)
                    {

                        CheckHitPlayer(attackRec, damage, level, kb, knockback: 3, stunChance: 2, stunDuration: 2);
                    }

                    frameDelay--;
                    if (frameDelay == 0)
                    {
                        attackFrame++;
                        frameDelay = 5;
                        // The kick ends after frame 10, which is 11 frames or 55 ticks. The hitbox
                        // is cleared and the jump-kick cooldown is charged.
                        if (attackFrame > 10)
                        {
                            attackFrame = 0;
                            jumpKickCooldown = maxJumpKickCooldown;
                            enemyState = EnemyState.standing;
                            currentlyInMoveState = false;
                            attackRec = new Rectangle(0, 0, 0, 0);
                        }
                    }
                    break;

                case (AttackState.lowKick):
                    if (facingRight == true)
                    {

                        // The low-kick box is 230 by 130, starting 30 px in front of the centre
                        // and 10 px above it. It mirrors exactly when facing left.
                        attackRec = new Rectangle(rec.Center.X + 30, rec.Center.Y - 10, 230, 130);

                    }
                    else
                    {
                        attackRec = new Rectangle(rec.Center.X - 260, rec.Center.Y - 10, 230, 130);

                    }

                    if (facingRight == true)
                    {
                        kb = new Vector2(12f, -4f);
                    }
                    else
                    {
                        kb = new Vector2(-12f, -4f);
                    }

                    // The low kick can hit during frames 3 and 4.
                    if (attackFrame > 2 && attackFrame < 5)
                    {

                        CheckHitPlayer(attackRec, damage, level, kb, knockback: 3, stunChance: 2, stunDuration: 2);
                    }

                    frameDelay--;
                    if (frameDelay == 0)
                    {
                        attackFrame++;
                        frameDelay = 5;
                        // The low kick ends after frame 5, which is 6 frames or 30 ticks, and
                        // charges attackCooldown.
                        if (attackFrame > 5)
                        {
                            attackFrame = 0;
                            attackCooldown = maxLowKickCooldown;
                            enemyState = EnemyState.standing;
                            currentlyInMoveState = false;
                            attackRec = new Rectangle(0, 0, 0, 0);

                        }
                    }
                    break;
            }



            if (enemyState == EnemyState.attacking)
            {
                currentlyInMoveState = true;
            }

            // A knockback cancels whichever kick is selected and still charges that kick's full
            // cooldown.
            if (knockedBack == true)
            {
                attackFrame = 0;
                if (attackState == AttackState.lowKick)
                {
                    attackCooldown = maxLowKickCooldown;
                }
                else
                {
                    jumpKickCooldown = maxJumpKickCooldown;
                }
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle(0, 0, 0, 0);

            }
        }

        /// <summary>
        /// Does the same cleanup as an interrupted kick. It resets the frame, charges the current
        /// kick's cooldown and clears the hitbox.
        /// </summary>
        public override void StopAttack()
        {
            base.StopAttack();
            attackFrame = 0;
            if (attackState == AttackState.lowKick)
            {
                attackCooldown = maxLowKickCooldown;
            }
            else
            {
                jumpKickCooldown = maxJumpKickCooldown;
            }
            enemyState = EnemyState.standing;
            currentlyInMoveState = false;
            attackRec = new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch s)
        {
            if (respawning == false)
            {
                if (facingRight == true)
                {
                    // The sheet faces right, so a left-facing enemy is the same cell flipped
                    // horizontally.
                    s.Draw(game.EnemySpriteSheets[name], rec, GetSourceRectangle(moveFrame),
                    Color.White * alpha);

                }

                if (facingRight == false)
                {
                    s.Draw(game.EnemySpriteSheets[name], rec, GetSourceRectangle(moveFrame),
                    Color.White * alpha, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

                }

            }

            // Bar colours are only computed once the enemy has been hurt. Above half health, green
            // stays full while red rises, e.g. 75/105 gives red 0.29. At or below half, red stays
            // full while green falls, e.g. 30/105 gives green 30/52.5 = 0.57.
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 50;
                healthBarRec.Y = vitalRec.Y - 48;


                if (health > (maxHealth / 2))
                {
                    greenColor = 1f;
                    redColor = 1f - ((float)health / (float)maxHealth);
                }
                else
                {
                    redColor = 1f;
                    greenColor = ((float)health / ((float)maxHealth / 2f));
                }
            }

            DrawStun(s);
            DrawPoison(s);
        }


        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            // During the raised-hurtbox frames 4 to 6, the body is pulled up to the hurtbox before
            // the base hit logic runs. VitalRecY is rec.Y + 80 there, so PositionY becomes rec.Y -
            // 80, an 80 px lift.
            if (attackState == AttackState.jumpKick)
            {
                if (attackFrame > 3 && attackFrame < 7)
                {
                    PositionY = VitalRecY - 160;
                    rec.Y = (int)PositionY;
                }
            }



            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);

            // The first hit on an unaware enemy makes it hostile. It also sets both kick cooldowns
            // to 120, so the enemy cannot counter at once.
            if (hostile == false)
            {
                attackCooldown = 120;
                jumpKickCooldown = 120;
                hostile = true;
            }
        }

        public override Boolean IsDead()
        {
            if (health <= 0)
            {


                DropItem();
                DropMoney();
                DropHealth();

                if (hasKey == true)
                {
                    // The key goes to game.Player, not to the current target.
                    game.Player.AddStoryItem("Warehouse Key", "the Warehouse Key");
                }

                // The smoke uses deathRec, which Update last copied from the hurtbox.
                Chapter.effectsManager.AddSmokePoof(deathRec, 1);
                Sound.PlayRandomRegularPoof(soundObject);

                dead = true;

                return true;

            }
            return false;
        }
    }
}
