/*
 * Drives a large boss enemy that walks its sprite sheet through standing, walking, jump-kick and
 * low-kick frames and deals damage through per-frame hit boxes. Update runs every tick: it counts
 * down the cooldowns and calls Move, and Move picks between wandering, circling the player,
 * walking toward the player, waiting, and starting or continuing an attack through Attack. The two
 * attacks share the frame counters with the movement code and each has its own cooldown:
 * attackCooldown for the low kick and jumpKickCooldown for the jump kick. TakeHit makes the enemy
 * hostile, and IsDead only reports death when the boss stands in a set band of positions relative
 * to the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TrenchcoatLeader : Enemy
    {
        #region private variables
        /// <summary>
        /// Damage passed to Attack for both kicks; the basic level lowers it to 20.
        /// </summary>
        private int attackDamage = 30;
        private int flinchTimer;
        private int attackTimer;
        /// <summary>
        /// Counts down once per Update whatever the state, and is reset to maxJumpKickCooldown when
        /// a jump kick ends or is interrupted.
        /// </summary>
        private int jumpKickCooldown;
        private int maxLowKickCooldown = 150;
        private int maxJumpKickCooldown = 150;
        /// <summary>
        /// Move sets this to 200 on every call, so the value given in the constructor holds only
        /// until the first Move.
        /// </summary>
        private int distanceToStartAttack;
        private int jumpKickDamage;
        /// <summary>
        /// Set to 5 on each Move call while knocked back and lowered by one per Move, so it stays
        /// positive for a few ticks after a hit; IsDead requires it to be positive.
        /// </summary>
        private int justHitTimer;
        private AttackState attackState;
        #endregion

        #region public variable
        /// <summary>
        /// When true, GetSourceRectangle shows the relaxed pose before every other state, including
        /// attacks.
        /// </summary>
        public bool relaxedStanding = true;
        public enum AttackState
        {
            jumpKick,
            lowKick
        }
        #endregion

        public TrenchcoatLeader(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, EnemyLevel.ten)
        {
            // Stats are set only for the basic level, which is also the default argument; other
            // levels keep whatever the base constructor set.
            if (lv == EnemyLevel.basic)
            {
                health = 600;
                maxHealth = 600;
                level = 1;
                experienceGiven = 000;
                tolerance = 10;
                maxHealthDrop = 5;
                moneyToDrop = 0.84f;
                jumpKickDamage = 20;
                attackDamage = 20;
            }

            maxLowKickCooldown = 150;
            maxJumpKickCooldown = 160;
            distanceFromFeetToBottomOfRectangle = 54;
            // Each frame cell on the sprite sheet is 518 by 398 pixels, and the drawn rectangle
            // uses the same size.
            rec = new Rectangle((int)position.X, (int)position.Y, 518, 398);
            currentlyInMoveState = false;
            enemySpeed = 5;
            // The vulnerable box is 80 by 180 pixels, placed 215 px right of and 160 px below the
            // sprite's corner; Update moves it again each tick with the same offsets.
            vitalRec = new Rectangle(rec.X + 215, rec.Y + 160, 80, 180);
            distanceToStartAttack = 150;

            rectanglePaddingLeftRight = 180;
            movePauseTime = 12;
            UpdateNameAndLevelString();
            // Next(7) gives 0 to 6, so bosses that spawn together start their idle cycle on
            // different frames.
            moveFrame = Game1.randomNumberGen.Next(7);
            canBeHit = false;
            immuneToFire = true;
            immuneToPoison = true;
        }

        /// <summary>
        /// Picks the 518x398 cell from fields and not from the frame argument. Row 0 holds standing
        /// frames 0–7. Row 1 holds standing frame 8 in column 0, the hit pose in column 1 and the
        /// relaxed pose in column 2. Row 2 (y 796) holds walking, row 3 (y 1194) the low kick, and
        /// rows 4 and 5 (y 1592 and 1990) the eleven jump-kick frames. Jump-kick frame 9, for
        /// example, maps to column 2 of row 5.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            if (relaxedStanding)
            {
                return new Rectangle(2 * 518, 398, 518, 398);
            }
            else if (knockedBack || isStunned)
            {
                return new Rectangle(518, 398, 518, 398);
            }
            else
            {
                switch (enemyState)
                {
                    case EnemyState.standing:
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
                                return new Rectangle(518 * attackFrame, 1194, 518, 398);
                        }
                        break;

                }
            }
            // An empty rectangle is returned only if the attack state matches neither kick.
            return new Rectangle();
        }
        #region animationcontroller
        /// <summary>
        /// Plays only the idle cycle, nine frames at seven ticks each, with no AI or movement, so a
        /// cutscene can hold the boss in place.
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
            // The idle cycle runs from frame 0 to 8, and frame 8 comes from row 1 of the sheet.
            if (moveFrame > 8)
            {
                moveFrame = 0;
            }
        }
        #endregion
       
        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);
            jumpKickCooldown--;
           
            // The low-kick cooldown and movement are paused while respawning, stunned or in hit
            // pause, and the low-kick cooldown runs only while hostile.
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                if (hostile)
                {
                    attackCooldown--;
                }
                Move(mapwidth);

            }
            // The vulnerable box follows the sprite again after movement, using the same offsets
            // as the constructor.
            vitalRec.X = rec.X + 215;
            vitalRec.Y = rec.Y + 160;

            if (attackState == AttackState.jumpKick)
            {
                // During jump-kick frames 4 to 6 the body is drawn higher, so the vulnerable box
                // is raised 80 px to match; TakeHit uses the same frame range.
                if (attackFrame > 3 && attackFrame < 7)
                {
                    vitalRec.Y = rec.Y + 80;
                }
            }
            // Whatever region can be hit is also the region used for death.
            deathRec = vitalRec;
        }
        public override void PlaySoundWhenHit()
        {
        }
        #region movement

        /// <summary>
        /// Rolls a new action only when no action is running: 0 stands, 1 walks right, 2 walks
        /// left, for 10 to 199 ticks. A non-hostile boss is always set to stand, and because the
        /// roll is only cleared when hostile, it then keeps standing until it becomes hostile.
        /// </summary>
        public void MoveRandomly(int mapWidth)
        {
            if (!currentlyInMoveState)
            {
                moveState = Game1.randomNumberGen.Next(0, 3);
                moveTimer = Game1.randomNumberGen.Next(10, 200);
                if (!hostile)
                {
                    moveState = 0;
                }
            }
            switch (moveState)
            {
                case 0:
                    enemyState = EnemyState.standing;
                    // Idle cycle: the frame advances every 7 ticks and wraps after frame 8, giving
                    // nine frames.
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
                    break;
                case 1:
                    facingRight = true;
                    enemyState = EnemyState.moving;
                    if (currentlyInMoveState == false)
                    {
                        moveFrame = 0;
                    }

                    // Walk cycle: the frame advances every 5 ticks and wraps after frame 7, giving
                    // the eight cells of row 2.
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
                    // The map edge check is made before the step, so the boss can pass the limit
                    // by up to one step of enemySpeed.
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
                    if (position.X >= 6)
                    {
                        position.X -= enemySpeed;
                    }
                    break;

            }
            if (moveTimer <= 0 && hostile == true)
            {
                currentlyInMoveState = false;
            }
        }

        /// <summary>
        /// Chooses one behaviour per tick. The boss wanders when it is not hostile, farther than
        /// 2000 px from the player or above the player. When hostile and close, it circles while
        /// both attacks cool down, walks toward the player when out of range, or starts an attack.
        /// Once an attack has started, the last branch keeps calling Attack until the animation
        /// ends or a knockback ends it.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);

            // justHitTimer falls on every call and is refilled while knocked back, so a positive
            // value means a knockback in the last five Move calls.
            justHitTimer--;

            //Move speed
            enemySpeed = 6;

            distanceToStartAttack = 200;
            if (knockedBack)
            {
                justHitTimer = 5;
            }
            if (!isStunned)
            {
                // Distance is measured between the centers of the two vulnerable boxes and not
                // between sprite positions.
                float distance = Vector2.Distance(new Vector2(player.VitalRec.Center.X,
                    player.VitalRec.Center.Y),
                    new Vector2(vitalRec.Center.X, vitalRec.Center.Y));
                if (hostile == false || distance > 2000 || IsAbovePlayer(true))
                {
                    // An attack that has already started is never interrupted by wandering;
                    // Attack keeps running it until it ends.
                    if (enemyState != EnemyState.attacking)
                    {
                        MoveRandomly(mapWidth);
                        return;
                    }
                    else
                    {
                        Attack(attackDamage, new Vector2(), mapWidth);
                        return;
                    }

                }
                // In C# && binds tighter than ||, so the test below means out of range, or both
                // cooldowns still running.
                if (hostile == true && distance <= 2000)
                {
                    //If out of attack range, or both attacks are still cooling down
                    if ((distance > distanceToStartAttack || attackCooldown > 0 && jumpKickCooldown > 0) && !knockedBack && enemyState != EnemyState.attacking)
                    {
                        //If the cooldown for attacks and jumpkicks is more than 0
                        if (attackCooldown > 0 && jumpKickCooldown > 0)
                        {
                            //If the wait between moves is done
                            if (movePauseTimer <= 0)
                            {
                                // movePauseTimer counts the pause between moves; at zero the boss paces around
                                // the player until a cooldown ends.
                                RunAroundPlayer(mapWidth);
                            }
                            else
                            {
                                // While waiting, the boss idles and picks a random facing when the
                                // pause runs out, so the next circling run can go either way.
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
                                //Enemy changes direction
                                if (movePauseTimer <= 0)
                                {
                                    if (Game1.randomNumberGen.Next(2) == 0)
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
                        else if (distance > distanceToStartAttack && verticalDistanceToTarget < 200 && !knockedBack)
                        {
                            if (movePauseTimer <= 0)
                            {
                                //Move towards the player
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
                                        position.X -= enemySpeed;
                                }
                                //Move towards the player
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
                                        position.X += enemySpeed;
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
                            // In range with one attack ready, but blocked by knockback or an
                            // ongoing attack; the boss idles this tick.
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
                    else if (enemyState != EnemyState.attacking && !knockedBack)
                    {
                        // To get here the player is within 200 px and at least one attack is off
                        // cooldown, so one of the cases below always sets 0 or 1. Example: jump
                        // kick ready but low kick still at 40 gives 1, a jump kick; with both
                        // ready it is a coin flip.
                        int jumpKickOdds = -1;
                        if (jumpKickCooldown <= 0)
                        {
                            if (attackCooldown <= 0)
                            {
                                jumpKickOdds = Game1.randomNumberGen.Next(0, 2);
                            }
                            else
                            {
                                jumpKickOdds = 1;
                            }
                        }
                        else if (attackCooldown <= 0)
                        {
                            jumpKickOdds = 0;
                        }
                        if (jumpKickOdds == 1)
                        {
                            if (enemyState != EnemyState.attacking)
                            {
                                attackState = AttackState.jumpKick;
                            }
                            Sound.PlaySoundEvent(soundObject, "trenchcoat_leap_attack");
                            // The jump kick is also given attackDamage and not jumpKickDamage.
                            Attack(attackDamage, new Vector2(), mapWidth);
                        }
                        else if (jumpKickOdds == 0)
                        {
                            if (enemyState != EnemyState.attacking)
                            {
                                attackState = AttackState.lowKick;
                            }
                            Sound.PlaySoundEvent(soundObject, "trenchcoat_kick");
                            Attack(attackDamage, new Vector2(), mapWidth);
                        }
                        // movePauseTime is 12 in the constructor, so after starting an attack the boss pauses
                        // 12 ticks between later moves.
                        movePauseTimer = movePauseTime;
                    }
                    else
                    {
                        // Either an attack is already running or the boss is knocked back; Attack
                        // advances the animation or, when knocked back, ends it and starts its
                        // cooldown.
                        Attack(attackDamage, new Vector2(), mapWidth);
                    }
                }
                 
            }
        }
        /// <summary>
        /// Walks one step per call for cutscenes, with no map-edge checks, using the same
        /// eight-frame walk cycle as normal movement.
        /// </summary>
        public void CutsceneRun(bool left)
        {
            if (!left)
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
                position.X += enemySpeed;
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
                position.X -= enemySpeed;
            }
        }
        /// <summary>
        /// Paces back and forth across the player: it keeps walking while its center is within 380
        /// px past the player's center and the map edge allows it, then turns. Example: with the
        /// player centered at 1000, a boss walking right turns once its center reaches 1380.
        /// </summary>
        public void RunAroundPlayer(int mapWidth)
        {
            if (facingRight)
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
                // The right edge margin is 380 px here instead of 6, so circling stops well before
                // the boundary.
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
                if (position.X >= 6 && vitalRec.Center.X > player.VitalRec.Center.X - 380)
                {
                    position.X -= enemySpeed;
                }
                else
                {
                    facingRight = true;
                }
            }
        }
        #endregion
        #region attacks
        /// <summary>
        /// Called every tick for the whole attack. The first call turns to face the player and
        /// resets the frame; later calls move the hit box, check for a hit only on the active
        /// frames, and advance one frame every 5 ticks. When the last frame passes, the attack
        /// ends, the cooldown for that kick is set and the hit box is cleared.
        /// </summary>
        public void Attack(int damage, Vector2 kb, int mapWidth)
        {
            base.Attack(damage, kb);
            // Facing is locked at the start, so a player who dodges behind the boss during the
            // kick is not followed.
            if (enemyState != EnemyState.attacking)
            {
                var playerRec = player.VitalRec;
                if (playerRec.Center.X < vitalRec.Center.X)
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
                case AttackState.jumpKick:
                    #region jumpKick
                    if (facingRight)
                    {
                        // 230x230 box from 35 px behind the sprite center to 195 px in front,
                        // mirrored when facing left; the knockback below is 10 px sideways and 4
                        // px up.
                        attackRec = new Rectangle(rec.Center.X - 35, rec.Center.Y - 100, 230, 230);
                    }
                    else
                    {
                        attackRec = new Rectangle(rec.Center.X - 195, rec.Center.Y - 100, 230, 230);
                    }
                    if (facingRight)
                    {
                        kb = new Vector2(10, -4);
                    }
                    else
                    {
                        kb = new Vector2(-10, -4);
                    }
                    // Damage can land only on frames 7 and 8, the landing part of the leap, at 5
                    // ticks each.
                    if (attackFrame > 6 && attackFrame < 9)
                    {
                        CheckHitPlayer(attackRec, damage, level, kb, 3, 2, 2);
                    }
                    frameDelay--;
                    if (frameDelay == 0)
                    {
                        attackFrame++;
                        frameDelay = 5;
                        // Frames run 0 to 10, so a full jump kick lasts 11 × 5 = 55 ticks before
                        // jumpKickCooldown is set to 160.
                        if (attackFrame > 10)
                        {
                            attackFrame = 0;
                            jumpKickCooldown = maxJumpKickCooldown;
                            enemyState = EnemyState.standing;
                            currentlyInMoveState = false;
                            attackRec = new Rectangle(0, 0, 0, 0);
                        }
                    }
                    #endregion

                    break;
                case AttackState.lowKick:
                    #region lowKick
                    if (facingRight)
                    {
                        // A flatter 230x130 box starting 30 px in front of center, mirrored for
                        // the left side, with a stronger sideways knockback of 12.
                        attackRec = new Rectangle(rec.Center.X + 30, rec.Center.Y - 10, 230, 130);
                    }
                    else
                    {
                        attackRec = new Rectangle(rec.Center.X - 260, rec.Center.Y - 10, 230, 130);
                    }
                    if (facingRight)
                    {
                        kb = new Vector2(12, -4);
                    }
                    else
                    {
                        kb = new Vector2(-12, -4);
                    }
                    // The low kick can hit only on frames 3 and 4.
                    if (attackFrame > 2 && attackFrame < 5)
                    {
                        CheckHitPlayer(attackRec, damage, level, kb, 3, 2, 2);
                    }
                    frameDelay--;
                    if (frameDelay == 0)
                    {
                        attackFrame++;
                        frameDelay = 5;
                        // Frames run 0 to 5, so a full low kick lasts 30 ticks before
                        // attackCooldown is set to maxLowKickCooldown.
                        if (attackFrame > 5)
                        {
                            attackFrame = 0;
                            attackCooldown = maxLowKickCooldown;
                            enemyState = EnemyState.standing;
                            currentlyInMoveState = false;
                            attackRec = new Rectangle(0, 0, 0, 0);
                        }
                    }
                    #endregion

                    break;
            }
            if (enemyState == EnemyState.attacking)
            {
                currentlyInMoveState = true;
            }
            // A knockback during any attack frame cancels the attack and still starts the cooldown
            // of that kick, so the boss can't attack again right away.
            if (knockedBack)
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
        /// Ends the current attack from outside and puts the kick that was in progress on its
        /// cooldown, clearing the hit box the same way Attack does.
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
        #endregion
        #region Drawing
        /// <summary>
        /// The sprite is drawn flipped horizontally when facing left, so one set of right-facing
        /// cells covers both directions.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            if (!respawning)
            {
                if (facingRight)
                    s.Draw(game.EnemySpriteSheets[name], rec, GetSourceRectangle(moveFrame), Color.White * alpha);
                if (!facingRight)
                    s.Draw(game.EnemySpriteSheets[name], rec, GetSourceRectangle(moveFrame), Color.White * alpha, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            }
            // Bar colour goes from green to red: above half health green is 1 and red rises, for
            // example 450/600 gives red 0.25; at or below half red is 1 and green falls, for
            // example 150/600 gives green 0.5.
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 50;
                healthBarRec.Y = vitalRec.Y - 48;
                if (health > maxHealth / 2)
                {
                    greenColor = 1;
                    redColor = 1 - (float)health / maxHealth;
                }
                else
                {
                    redColor = 1;
                    greenColor = health / (maxHealth / 2f);
                }
            }
            DrawStun(s);
            DrawPoison(s);
        }
        #endregion
        /// <summary>
        /// During jump-kick frames 4 to 6, while the vulnerable box is raised, the position is
        /// moved from VitalRecY before the base hit handling runs.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            if (attackState == AttackState.jumpKick)
            {
                if (attackFrame > 3 && attackFrame < 7)
                {
                    PositionY = VitalRecY - 160;
                    rec.Y = (int)PositionY;
                }
            }
            
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
            // The first hit on a passive boss makes it hostile and sets both cooldowns to 120
            // ticks, so it can't attack on the next tick.
            if (hostile == false)
            {
                attackCooldown = 120;
                jumpKickCooldown = 120;
                hostile = true;
            }
        }
        /// <summary>
        /// Death is reported only when health is gone and the boss is standing or walking, not
        /// knocked back or stunned, was knocked back within the last five Move calls, the player is
        /// past x 825, and the boss sits 50 to 300 px left or 200 to 600 px right of the player.
        /// Example: with the player at 1000, a boss at 800 qualifies but one at 1100 does not. In
        /// every other case this returns false even at zero health.
        /// </summary>
        public override bool IsDead()
        {
            if (health <= 0)
            {
                if ((enemyState == EnemyState.standing || enemyState == EnemyState.moving) && !knockedBack && !isStunned)
                {
                    if (((PositionX > player.PositionX - 300 && PositionX < player.PositionX - 50) ||
                        (PositionX > player.PositionX + 200 && PositionX < player.PositionX + 600))
                        && player.PositionX > 825
                        && justHitTimer > 0)
                    {
                        //Get the direction to face of the player
                        var playerRec = player.VitalRec;
                        if (playerRec.Center.X < vitalRec.Center.X)
                        {
                            facingRight = false;
                        }
                        else
                        {
                            facingRight = true;
                        }
                        // The boss ends facing the player in the standing state at the moment
                        // death is reported.
                        enemyState = EnemyState.standing;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
