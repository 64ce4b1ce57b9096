/*
 * A large melee enemy that wanders until it is provoked, then walks toward the player to swipe at
 * close range and fires a timed forward zap at middle range; a public flag can switch it to
 * fleeing instead. Update runs the base logic, advances any zap in progress and checks its hit
 * frames, hands control to RunAway or Move, and then re-anchors vitalRec to rec. Move chooses
 * between random wandering and a chase, and the chase calls MoveTowardPlayer or Attack. Attack is
 * called every frame until its animation ends or knockback cancels it. Shared counters such as
 * moveFrame, frameDelay, attackCooldown and zapCooldown carry state between these calls, and
 * GetSourceRectangle and Draw read them to pick sprite-sheet cells.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class NegaVirus : Enemy
    {
        /// <summary>
        /// Update sets this to 300 on every frame before a zap can finish, so a finished zap always
        /// waits 300 counted frames.
        /// </summary>
        private int maxZapCooldown = 600;
        /// <summary>
        /// Picks one of two idle animations: 0 uses the sheet rows at Y 0 and 204, 1 uses the rows
        /// at 408 and 612. It is rerolled each time a standing spell begins.
        /// </summary>
        private int standState = 0;
        /// <summary>
        /// Horizontal distance at which the chase stops walking and swipes. A fleeing virus also
        /// uses it to decide whether to check for being pinned at a map edge.
        /// </summary>
        private int attackRange = 250;
        /// <summary>
        /// Wider than attackRange, so between 251 and 300 pixels the virus can start a zap while
        /// still walking in.
        /// </summary>
        private int zapRange = 300;
        private int runAwayTimer = 0;

        public bool hitWallWhileFleeing;
        private int chanceToSteal = 45;
        public bool zapping;
        public bool runningAway;
        public bool runLeft;
        public bool runRight;
        /// <summary>
        /// Latched when a zap starts, so the player moving past the virus mid-zap does not turn it.
        /// </summary>
        public bool zapRight;

        int swipeDamage;
        int zapDamage;

        /// <summary>
        /// Counts down only on Move calls made while the player is within zapRange. A zap starts on
        /// the call after it reaches 0.
        /// </summary>
        int zapCooldown;
        /// <summary>
        /// Runs 0 to 11 and advances once every 5 updates, paced by zapDelay.
        /// </summary>
        int zapFrame;
        int zapDelay;

        /// <summary>
        /// Frames before RunAway checks again which side the player is on. It is set to 60 after a
        /// normal turn and 120 after bouncing off a map edge.
        /// </summary>
        public int runAwayChangeDirectionTimer;

        /// <summary>
        /// Hit box for the zap, rebuilt every update while zapping.
        /// </summary>
        Rectangle zapRec;
        /// <summary>
        /// Stats come from the enemyLevel argument: ch4Tier3 gets the stronger set, and every other
        /// value falls through to the first set.
        /// </summary>
        public NegaVirus(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel enemyLevel = EnemyLevel.basic) : base(pos, type, g, ref play, cur, EnemyLevel.ten)
        {
            this.enemyLevel = enemyLevel;
            switch (enemyLevel)
            {
                case EnemyLevel.basic:
                case EnemyLevel.twenty:
                case EnemyLevel.ch4Tier1:
                default:
                    health = 9900;
                    maxHealth = 9900;

                    level = 32;

                    experienceGiven = 1010;
                    maxHealthDrop = 33;

                    moneyToDrop = 3.01f;

                    tolerance = 376;
                    fullAttackCooldown = 200;

                    swipeDamage = 743;
                    zapDamage = 760;
                    break;

                case EnemyLevel.ch4Tier3:
                    health = 17900;
                    maxHealth = 17900;

                    level = 38;

                    experienceGiven = 3410;
                    maxHealthDrop = 70;

                    moneyToDrop = 7.01f;

                    tolerance = 576;
                    fullAttackCooldown = 200;

                    swipeDamage = 1490;
                    zapDamage = 1560;
                    break;

            }
            // 624 by 204 is the size of one sprite-sheet cell, so rec covers the whole drawn image
            // and not just the body.
            rec = new Rectangle((int)position.X, (int)position.Y, 624, 204);

            currentlyInMoveState = false;

            enemySpeed = 6;

            // 90 by 140 body box used for every player-distance and facing check. Update
            // repositions it inside rec each frame.
            vitalRec = new Rectangle(rec.X, rec.Y, 90, 140);

            UpdateNameAndLevelString();

            distanceFromFeetToBottomOfRectangle = 20;
            // Empty space on each side of the 624-wide cell. RunAway uses it to find where the
            // visible body meets the map edge.
            rectanglePaddingLeftRight = 200;
        }

        /// <summary>
        /// Points the flee direction away from the player's side and restarts the 60-frame timer,
        /// but only when the direction actually changes. If the virus already runs the right way,
        /// the timer stays at 0 and this check repeats every frame.
        /// </summary>
        public void RunInOtherDirection()
        {
            if (player.VitalRec.Center.X < vitalRec.Center.X)
            {
                if (!runRight)
                {
                    runLeft = false;
                    runRight = true;
                    runAwayChangeDirectionTimer = 60;
                }
            }
            else if (player.VitalRec.Center.X >= vitalRec.Center.X)
            {
                if (!runLeft)
                {
                    runAwayChangeDirectionTimer = 60;
                    runRight = false;
                    runLeft = true;
                }
            }
        }

        /// <summary>
        /// Called each frame while runningAway. It re-evaluates the direction when its timer runs
        /// out, walks that way on the 5-update walk cycle, and turns around when pinned at an edge
        /// with the player close.
        /// </summary>
        public void RunAway(int mapWidth)
        {
            if(runAwayChangeDirectionTimer <= 0)
            {
                RunInOtherDirection();
            }
            else
            {
                runAwayChangeDirectionTimer--;
            }

            if (runRight)
            {
                facingRight = true;
                enemyState = EnemyState.moving;
                if (!currentlyInMoveState)
                {
                    moveFrame = 0;
                }
                frameDelay--;
                if (frameDelay == 0)
                {
                    moveFrame++;
                    frameDelay = 5;
                    if (moveFrame > 4)
                    {
                        moveFrame = 0;
                    }
                }
                currentlyInMoveState = true;
                // Stops stepping right once position.X passes mapWidth - 6. The left guard below
                // allows position.X down to -244, since position.X + 250 must stay at or above 6.
                if (position.X <= mapWidth - 6)
                {
                    position.X += enemySpeed;
                }
            }
            else
            {
                facingRight = false;
                enemyState = EnemyState.moving;
                if (!currentlyInMoveState)
                {
                    moveFrame = 0;
                }
                frameDelay--;
                if (frameDelay == 0)
                {
                    moveFrame++;
                    frameDelay = 5;
                    if (moveFrame > 4)
                    {
                        moveFrame = 0;
                    }
                }
                currentlyInMoveState = true;
                if (position.X + 250 >= 6)
                {
                    position.X -= enemySpeed;
                }
            }

            // Pinned check, applied when the player is within attackRange. If the body's left edge
            // (position.X + 200) is at or past 0, or its right edge (position.X + 624 - 200) is at
            // or past mapWidth, the virus reverses and holds that direction for 120 frames. It
            // also sets zapCooldown to 1, so once Move runs again it zaps on its second in-range
            // call.
            if (horizontalDistanceToTarget < attackRange)
            {
                if (position.X + rectanglePaddingLeftRight <= 0)
                {
                    runRight = true;
                    runLeft = false;
                    runAwayChangeDirectionTimer = 120;
                    zapCooldown = 1;
                }
                if (position.X + rec.Width - rectanglePaddingLeftRight >= mapWidth)
                {
                    runRight = false;
                    runLeft = true;
                    runAwayChangeDirectionTimer = 120;
                    zapCooldown = 1;
                }
            }
        }
        /// <summary>
        /// Maps the current state and frame counters to a 624 by 204 cell. Twelve-frame animations
        /// are split over two rows of six; for example, moveFrame 8 while standing with standState
        /// 0 gives X 624 * 2 = 1248, Y 204.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            // Knockback and stun override every state with the single cell on the row at Y 1632.
            if (knockedBack || isStunned)
            {
                return new Rectangle(0, 1632, 624, 204);
            }
            switch (enemyState)
            {
                case EnemyState.standing:
                    if (standState == 0)
                    {
                        if (moveFrame < 6)
                        {
                            return new Rectangle(624 * moveFrame, 0, 624, 204);
                        }
                        else
                        {
                            return new Rectangle(624 * (moveFrame - 6), 204, 624, 204);
                        }
                    }
                    else
                    {
                        if (moveFrame < 6)
                        {
                            return new Rectangle(624 * moveFrame, 408, 624, 204);
                        }
                        else
                        {
                            return new Rectangle(624 * (moveFrame - 6), 612, 624, 204);
                        }
                    }
                // Walking uses moveFrame 0 to 4 on the row at Y 816.
                case EnemyState.moving:
                    return new Rectangle(624 * moveFrame, 816, 624, 204);
                // attackFrame runs 0 to 11: frames 0 to 5 sit on row 1224 and frames 6 to 11 on
                // row 1428.
                case EnemyState.attacking:
                    if (attackFrame < 6)
                    {
                        return new Rectangle(624 * attackFrame, 1224, 624, 204);
                    }
                    else
                    {
                        return new Rectangle(624 * (attackFrame - 6), 1428, 624, 204);
                    }
                default:
                    return new Rectangle();
            }
        }
        /// <summary>
        /// The zap advances before movement, so a zap started inside Move this frame first animates
        /// on the next update. vitalRec is re-anchored after movement.
        /// </summary>
        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);
            maxZapCooldown = 300;
            // A zap runs 11 steps of 5 updates each. When zapFrame passes 10 the zap ends and the
            // cooldown restarts at maxZapCooldown.
            if (zapping)
            {
                zapDelay--;
                if(zapDelay <= 0)
                {
                    zapFrame++;
                    zapDelay = 5;

                    if(zapFrame > 10)
                    {

                        zapping = false;
                        zapCooldown = maxZapCooldown;
                    }
                }

                if(zapRight)
                {
                    zapRec = new Rectangle(rec.X + 320, rec.Y + 64, 290, 120);
                }
                else
                {
                    // The left-facing box spans rec.X + 11 to rec.X + 301, roughly mirroring the
                    // right-facing one at rec.X + 320 to rec.X + 610.
                    zapRec = new Rectangle(rec.X - 39 + 50, rec.Y + 64, 290, 120);
                }

                // Damage is checked only during zap frames 6 and 7, about ten updates, and knocks
                // the player 10 sideways in the zap direction and 5 upward.
                if(zapFrame == 7 || zapFrame == 6)
                {
                    Vector2 kb;
                    if(zapRight)
                    {
                        kb = new Vector2(10, -5);
                    }
                    else
                    {
                        kb = new Vector2(-10, -5);
                    }
                    CheckHitPlayer(zapRec, zapDamage, level, kb);
                }
            }

            // A stunned or respawning virus neither moves nor counts down attackCooldown.
            if (!respawning && !isStunned)
            {
                // The swipe cooldown only drains once the virus is hostile.
                if (hostile)
                {
                    attackCooldown--;
                }
                // During a hit pause the virus holds still, but a zap in progress above keeps
                // running.
                if (hitPauseTimer <= 0)
                {
                    if (runningAway)
                    {
                        // Knockback suspends fleeing steps. In the non-fleeing case, Move's chase
                        // checks knockedBack itself.
                        if (!knockedBack)
                            RunAway(mapwidth);
                    }
                    else
                    {
                        Move(mapwidth);
                    }
                }
            }

            // vitalRec sits 280 pixels into rec when facing left and 250 when facing right, and 30
            // pixels down. deathRec copies it.
            if(!facingRight)
            {
                vitalRec.X = rec.X + 280;
            }
            else
            {
                vitalRec.X = rec.X + 250;
            }
            vitalRec.Y = rec.Y + 30;

            deathRec = vitalRec;
        }
        /// <summary>
        /// Handles non-fleeing behaviour: zap timing first, then either a random wander when the
        /// virus cannot or should not attack, or a chase that ends in a swipe.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // Straight-line distance between the two body centres. Only the 1700 limit uses it;
            // the horizontal and vertical checks use the base-class distances.
            float distance = Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y), new Vector2(vitalRec.Center.X, vitalRec.Center.Y));

            // Only a provoked virus zaps. The cooldown only drains while the player stays within
            // zapRange, so after a zap the player must spend 300 counted frames in range before
            // the next one.
            if(hostile && horizontalDistanceToTarget <= zapRange && !zapping)
            {
                if(zapCooldown > 0)
                {
                    zapCooldown--;
                }
                else
                {
                    zapping = true;
                    PlaySound("virus_zap");

                    // The direction is latched here, and Update and Draw use it for the rest of
                    // the zap.
                    if (player.VitalRec.Center.X < vitalRec.Center.X)
                    {
                        zapRight = false;
                    }
                    else
                    {
                        zapRight = true;
                    }
                    zapDelay = 5;
                    zapFrame = 0;
                }
            }

            if (runAwayTimer > 0)
            {
                runAwayTimer--;
            }

            // Any one of these makes the virus wander: not yet provoked, more than 1700 away, more
            // than 350 apart vertically, above the player, or still cooling down after a swipe.
            if (!hostile || distance > 1700 || verticalDistanceToTarget > 350 || IsAbovePlayer() || attackCooldown > 0)
            {
                // A new wander spell starts only after the previous one ends: moveState 0 stands,
                // 1 walks right and 2 walks left, each for 10 to 199 frames.
                if (!currentlyInMoveState)
                {
                    moveState = Game1.randomNumberGen.Next(0, 3);
                    moveTimer = Game1.randomNumberGen.Next(10, 200);
                    moveFrame = 0;
                    if (moveState == 0)
                    {
                        standState = Game1.randomNumberGen.Next(0, 2);
                    }
                }
                switch (moveState)
                {
                    // The idle cycle uses moveFrame 0 to 11, advancing every 5 updates.
                    case 0:
                        enemyState = EnemyState.standing;
                        frameDelay--;
                        if (frameDelay == 0)
                        {
                            moveFrame++;
                            frameDelay = 5;
                            if (moveFrame > 11)
                            {
                                moveFrame = 0;
                            }
                        }
                        currentlyInMoveState = true;
                        moveTimer--;
                        break;

                    // The wandering walk animates every 4 updates, faster than chasing or fleeing,
                    // which advance every 5.
                    case 1:
                        facingRight = true;
                        enemyState = EnemyState.moving;
                        if (!currentlyInMoveState)
                        {
                            moveFrame = 0;
                        }
                        frameDelay--;
                        if (frameDelay == 0)
                        {
                            moveFrame++;
                            frameDelay = 4;
                            if (moveFrame > 4)
                            {
                                moveFrame = 0;
                            }
                        }
                        currentlyInMoveState = true;
                        moveTimer--;
                        if (position.X <= mapWidth - 6)
                        {
                            position.X += enemySpeed;
                        }
                        break;
                    case 2:
                        facingRight = false;
                        enemyState = EnemyState.moving;
                        if (!currentlyInMoveState)
                        {
                            moveFrame = 0;
                        }
                        frameDelay--;
                        if (frameDelay == 0)
                        {
                            moveFrame++;
                            frameDelay = 4;
                            if (moveFrame > 4)
                            {
                                moveFrame = 0;
                            }
                        }
                        currentlyInMoveState = true;
                        moveTimer--;
                        if (position.X + 250 >= 6)
                        {
                            position.X -= enemySpeed;
                        }
                        break;
                }

                // Ending the spell lets the next call roll a new one.
                if (moveTimer <= 0)
                {
                    currentlyInMoveState = false;
                }
            }
            else
            {
                // Chase: walk in until within attackRange horizontally, then start a swipe.
                if (hostile && distance < 1700 && !knockedBack && enemyState != EnemyState.attacking && attackCooldown <= 0)
                {
                    if (horizontalDistanceToTarget > attackRange)
                    {
                        MoveTowardPlayer(mapWidth);
                    }
                    else if (horizontalDistanceToTarget <= attackRange && attackCooldown <= 0)
                    {
                        Attack(swipeDamage, Vector2.Zero);
                    }
                    else
                    {
                        MoveTowardPlayer(mapWidth);
                    }
                }
                else if (enemyState == EnemyState.attacking)
                {
                    Attack(swipeDamage, Vector2.Zero);
                }
            }
        }

        /// <summary>
        /// Called once per frame for the whole swipe. The first call, while the state is not yet
        /// attacking, sets facing, resets the frame count and builds the hit box; later calls only
        /// advance the animation. frameDelay is set to 5 and decremented in the same call, so frame
        /// 1 arrives on the 5th call and each later frame every 4 calls.
        /// </summary>
        public override void Attack(int damage, Vector2 kb)
        {
            base.Attack(damage, kb);

            // Holding moveFrame at 0 means the walk or idle cycle restarts from its first frame
            // after the swipe.
            moveFrame = 0;
            if (enemyState != EnemyState.attacking)
            {
                if (player.VitalRec.Center.X < vitalRec.Center.X)
                {
                    facingRight = false;
                }
                else
                {
                    facingRight = true;
                }

                attackFrame = 0;
                frameDelay = 5;

                // The 280 by 90 hit box reaches outward from the body edge, overlapping it by 25
                // pixels, and starts 30 pixels below the body's top.
                if (facingRight)
                {
                    attackRec = new Rectangle(vitalRec.X + vitalRec.Width - 25, vitalRec.Y + 30, 280, 90);
                }
                else
                {
                    attackRec = new Rectangle(vitalRec.X + 25 - 280, vitalRec.Y + 30, 280, 90);
                }
                PlaySound("virus_melee");
            }
            enemyState = EnemyState.attacking;
            frameDelay--;
            if (frameDelay == 0)
            {
                attackFrame++;
                frameDelay = 4;
            }

            // Only frames 7 and 8 can deal damage. Knockback of 10 sideways and 5 up toward the
            // facing side replaces the kb argument passed in.
            if (attackFrame == 7 || attackFrame == 8)
            {
                if (facingRight)
                {
                    kb = new Vector2(10, -5);
                }
                else
                {
                    kb = new Vector2(-10, -5);
                }
                CheckHitPlayer(attackRec, damage, level, kb);
            }
            // After frame 11 the swipe ends, attackCooldown is set to fullAttackCooldown (200 at both levels), and
            // the hit box is cleared.
            if (attackFrame > 11)
            {
                attackCooldown = fullAttackCooldown;
                attackFrame = 0;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle(0, 0, 0, 0);
            }

            currentlyInMoveState = true;

            // Knockback cancels a swipe at any point, with the same reset as a finished one.
            if(knockedBack)
            {
                attackFrame = 0;
                attackCooldown = fullAttackCooldown;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Drawn only once the virus has lost health. The colour fades from green through yellow to
        /// red. Above half health, green stays 1 and red rises; for example, 7425 of 9900 gives red
        /// 0.25. At or below half, red is 1 and green falls; for example, 2475 gives green 0.5.
        /// </summary>
        public override void DrawHealthBar(SpriteBatch s)
        {
            if (health < maxHealth)
            {
                // The bar boxes follow vitalRec vertically; their X and width come from base-class
                // state.
                healthBoxRec.Y = vitalRec.Y - 47;

                healthBarRec.Y = vitalRec.Y - 45;

                s.Draw(healthBack, healthBoxRec, Color.White);

                if (health > maxHealth / 2)
                {
                    greenColor = 1;
                    redColor = 1 - ((float)health / maxHealth);
                }
                else
                {
                    redColor = 1;
                    greenColor = health / (maxHealth / 2f);
                }

                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));



                // A translucent gray pass over the same area darkens the coloured bar.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * 0.4f);


                // The name and level text is centred on the bar box and drawn 27 pixels above it.
                float nameWidth = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + (healthBoxRec.Width / 2) - nameWidth / 2), healthBoxRec.Y - 25 - 2, Color.Black, Color.White, 1);
            }
        }
        /// <summary>
        /// Steps enemySpeed pixels toward the player's side on the 5-update walk cycle, using the
        /// same map-edge guards as wandering.
        /// </summary>
        public void MoveTowardPlayer(int mapWidth)
        {
            if (player.VitalRec.Center.X < vitalRec.Center.X)
            {
                facingRight = false;
                enemyState = EnemyState.moving;
                if (!currentlyInMoveState)
                {
                    moveFrame = 0;
                }
                frameDelay--;
                if (frameDelay == 0)
                {
                    moveFrame++;
                    frameDelay = 5;
                }
                if (moveFrame > 4)
                {
                    moveFrame = 0;
                }
                currentlyInMoveState = true;
                if (position.X + 250 >= 6)
                {
                    position.X -= enemySpeed;
                }
            }
            else
            {
                facingRight = true;
                enemyState = EnemyState.moving;
                if (!currentlyInMoveState)
                {
                    moveFrame = 0;
                }
                frameDelay--;
                if (frameDelay == 0)
                {
                    moveFrame++;
                    frameDelay = 5;
                }
                if (moveFrame > 4)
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
        /// <summary>
        /// Same reset as a finished swipe, including the cooldown, so an interrupted virus waits fullAttackCooldown
        /// frames before it can swipe again.
        /// </summary>
        public override void StopAttack()
        {
            base.StopAttack();
            attackFrame = 0;
            attackCooldown = fullAttackCooldown;
            enemyState = EnemyState.standing;
            currentlyInMoveState = false;
            attackRec = new Rectangle(0, 0, 0, 0);
        }
        /// <summary>
        /// The first hit turns the virus hostile but also fills attackCooldown. Because a positive
        /// cooldown sends Move into the wander branch, the virus keeps wandering for fullAttackCooldown frames
        /// before it starts to chase.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
            if (!hostile)
            {
                attackCooldown = fullAttackCooldown;
                hostile = true;
            }
        }

        /// <summary>
        /// The zap effect is drawn before base.Draw, beneath whatever that draws. Its 466 by 194
        /// cells use row 1836 for frames 0 to 7 and row 2030 for frames 8 and up, and the sprite is
        /// flipped when the zap faces left.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            if(zapping)
            {
                if(zapRight)
                {
                    if(zapFrame < 8)
                    {
                        // The right-facing effect is drawn at rec.X + 205 and the left-facing one
                        // at rec.X - 39, both 24 pixels down.
                        s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + 205, rec.Y + 24), new Rectangle(466 * zapFrame, 1836, 466, 194), Color.White);
                    }
                    else
                    {
                        s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + 205, rec.Y + 24), new Rectangle(466 * (zapFrame - 8), 2030, 466, 194), Color.White);
                    }
                }
                else
                {
                    if (zapFrame < 8)
                    {
                        s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X - 39, rec.Y + 24), new Rectangle(466 * zapFrame, 1836, 466, 194), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                    }
                    else
                    {
                        s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X - 39, rec.Y + 24), new Rectangle(466 * (zapFrame - 8), 2030, 466, 194), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                    }
                }
            }
            base.Draw(s);
        }

        /// <summary>
        /// While health is above 0, rng is fixed at 15, which skips the rare roll but still gives
        /// the common drop. When the virus is dead, a roll of 0 or 1 out of 0 to 100 (2 in 101)
        /// drops a hat or a grabber, and then rng is re-rolled. Any rng under 75 gives common
        /// drops.
        /// </summary>
        public override void DropItem()
        {
            base.DropItem();

            int rng = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (rng < 2)
            {
                if (Game1.randomNumberGen.Next(2) == 0)
                {
                    currentMap.Drops.Add(new EnemyDrop(new VirusHat(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else
                {
                    currentMap.Drops.Add(new EnemyDrop(new VirusGrabber(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                rng = Game1.randomNumberGen.Next(0, 101);
            }
            if (rng < 75)
            {
                // The loop bound is re-rolled on each pass: the first pass always runs and a
                // second runs with a 1 in 2 chance, giving one or two drops.
                for (int i = 0; i < Game1.randomNumberGen.Next(1, 3); i++)
                {
                    if (Game1.randomNumberGen.Next(2) == 0)
                    {
                        currentMap.Drops.Add(new EnemyDrop("Super Virus", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    }
                    else
                    {
                        currentMap.Drops.Add(new EnemyDrop("Super Flower", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    }
                }
            }
        }
    }
}
