/*
 * Defines a melee enemy that is driven once per game tick. Update counts down the attack cooldown,
 * calls Move and then re-anchors the hit box to the sprite. Move either wanders randomly or chases
 * and starts a swing. While a swing is running it calls Attack every tick, which steps the attack
 * animation, applies the hit window and resets the shared state (attackFrame, attackCooldown,
 * enemyState, attackRec) when the swing ends. GetSourceRectangle maps that same state (enemyState,
 * moveFrame, attackFrame) to frames on a sheet of 467x203 cells. TakeHit makes the enemy hostile,
 * and DropItem rolls its loot on death.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace CynoNix
{
    /// <summary>
    /// Melee enemy whose stats come from its tier and whose behaviour is a per-tick state machine
    /// over enemyState, moveFrame and attackFrame.
    /// </summary>
    public class MaracasHermanos : Enemy
    {
        /// <summary>
        /// Damage passed to Attack on every swing; the twenty and fifteen tiers raise it in the
        /// constructor.
        /// </summary>
        int attackDamage = 47;
        /// <summary>
        /// Horizontal distance in pixels at or under which a hostile enemy stops walking and may
        /// start a swing.
        /// </summary>
        int attackRange = 200;
        /// <summary>
        /// Starts from the base Enemy setup and then overwrites health, level, rewards and
        /// tolerance by tier; a tier not matched below keeps the base values.
        /// </summary>
        public MaracasHermanos(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, EnemyLevel.ten)
        {
            if (lv == EnemyLevel.basic)
            {
                health = 275;
                maxHealth = 275;
                level = 7;
                experienceGiven = 21;
                tolerance = 20;
                maxHealthDrop = 5;
                moneyToDrop = .12f;
            }
            if (lv == EnemyLevel.five)
            {
                health = 150;
                maxHealth = 150;
                level = 6;
                experienceGiven = 15;
                tolerance = 10;
                maxHealthDrop = 5;
                moneyToDrop = .15f;
            }
            if (lv == EnemyLevel.twenty)
            {
                health = 2600;
                maxHealth = 2600;
                level = 20;
                experienceGiven = 200;
                tolerance = 120;
                maxHealthDrop = 28;
                moneyToDrop = .3f;
                attackDamage = 135;
            }
            if (lv == EnemyLevel.fifteen)
            {
                health = 2200;
                maxHealth = 2200;
                level = 15;
                experienceGiven = 105;
                maxHealthDrop = 12;
                moneyToDrop = .15f;
                tolerance = 140;
                fullAttackCooldown = 70;
                attackDamage = 165;
            }
            // The collision rectangle matches one sprite cell (467x203), while vitalRec is the
            // smaller body area inside it that Update re-anchors every tick.
            rec = new Rectangle((int)position.X, (int)position.Y, 467, 203);
            vitalRec = new Rectangle(rec.X, rec.Y, 125, 170);

            currentlyInMoveState = false;
            enemySpeed = 4;

            // attackCooldown is reset to fullAttackCooldown after every swing, knockback, StopAttack and first
            // provocation, and Update lowers it by one per tick.
            if (lv != EnemyLevel.fifteen)
            {
                fullAttackCooldown = 100;
            }
            UpdateNameAndLevelString();
            rectanglePaddingLeftRight = 170;//THIS IS IMPORTANT FOR ENEMY - PLAYER COLLISION
        }
        public override Rectangle GetSourceRectangle(int frame)//frame is not used
        {
            // Knockback and stun override every state and show the single cell at x 2335 in the
            // top row.
            if (knockedBack || isStunned)
            {
                return new Rectangle(2335, 0, 467, 203);
            }
            switch (enemyState)
            {
                case EnemyState.standing:
                    // Standing uses 12 frames split across two rows: frames 0-5 start at x 934 in
                    // row 406, and frames 6-11 start at x 0 in row 609. For example, frame 3 gives
                    // x 934+1401=2335, and frame 8 gives x 467*2=934.
                    if (moveFrame < 6)
                    {
                        return new Rectangle(934 + 467 * moveFrame, 406, 467, 203);
                    }
                    else
                    {
                        return new Rectangle(467 * (moveFrame - 6), 609, 467, 203);
                    }
                case EnemyState.moving:
                    return new Rectangle(467 * moveFrame, 0, 467, 203);
                case EnemyState.attacking:
                    // Attack frames 0-7 come from the row at y 203, and frames 8 and up restart at
                    // x 0 in the next strip.
                    if (attackFrame < 8)
                    {
                        return new Rectangle(467 * attackFrame, 203, 467, 203);
                    }
                    else
                    {
                        return new Rectangle(467 * (attackFrame - 8), 406, 467, 203);
                    }
            }
            // Any other state returns an empty rectangle.
            return new Rectangle();
        }
        /// <summary>
        /// Cooldown and movement stop while respawning or stunned, and movement also stops while
        /// hitPauseTimer is above zero. The vital box is still repositioned on every tick.
        /// </summary>
        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);
            if (!respawning && !isStunned)
            {
                attackCooldown--;
                if (hitPauseTimer <= 0)
                {
                    Move(mapwidth);
                }
            }
            // Shifts the body box inside the 467-wide cell depending on facing, so hits and the
            // health bar follow the drawn body rather than the whole frame. deathRec copies the
            // result.
            vitalRec.Y = rec.Y + 20;
            if (!facingRight)
            {
                vitalRec.X = rec.X + 190;
            }
            else
            {
                vitalRec.X = rec.X + 150;
            }
            deathRec = vitalRec;
        }
        /// <summary>
        /// Left empty, so this class plays no sound when it is hit.
        /// </summary>
        public override void PlaySoundWhenHit()
        {
        }
        
        /// <summary>
        /// Each tick either wanders or chases and attacks, then advances any running swing through
        /// Attack.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (!isStunned)
            {
                // Measures the distance between the centres of the player's and this enemy's vital
                // boxes.
                float playerDistance = Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y), new Vector2(vitalRec.Center.X, vitalRec.Center.Y));
                // Wanders when not provoked, or when the player is more than 1700 away, more than
                // 350 apart vertically, or placed above or below the enemy as the helper calls
                // report.
                if (!hostile || playerDistance > 1700 || verticalDistanceToTarget > 350 || IsAbovePlayer() || IsBelowPlayer(200))
                {
                    // A new random wander state is chosen only after the previous one expires.
                    // moveState is 0 (idle), 1 (walk right) or 2 (walk left), and it lasts 10-199
                    // ticks because Next excludes the upper bound.
                    if (!currentlyInMoveState)
                    {
                        moveState = Game1.randomNumberGen.Next(0, 3);
                        moveTimer = Game1.randomNumberGen.Next(10, 200);
                        moveFrame = 0;
                    }
                    switch (moveState)
                    {

                        case 0:
                            enemyState = EnemyState.standing;
                            // moveFrame advances once every 5 ticks of frameDelay and wraps after
                            // frame 11, matching the 12 standing cells.
                            frameDelay--;
                            if (frameDelay == 0)
                            {
                                moveFrame++;
                                frameDelay = 5;
                            }
                            if (moveFrame > 11)
                            {
                                moveFrame = 0;
                            }
                            currentlyInMoveState = true;
                            moveTimer--;
                            break;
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
                                frameDelay = 5;
                            }
                            // Walking cycles through frames 0-4 only.
                            if (moveFrame > 4)
                            {
                                moveFrame = 0;
                            }
                            currentlyInMoveState = true;
                            moveTimer--;
                            // Stops the enemy 6 pixels short of the map's right edge.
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
                                frameDelay = 5;
                            }
                            if (moveFrame > 4)
                            {
                                moveFrame = 0;
                            }
                            currentlyInMoveState = true;
                            moveTimer--;
                            // The 170 offset matches rectanglePaddingLeftRight, so the left-edge
                            // check uses the padded body rather than the sprite's left edge.
                            if (position.X + 170 >= 6)
                            {
                                position.X -= enemySpeed;
                            }
                            break;
                    }
                    // When the timer runs out, the next tick picks a fresh wander state.
                    if (moveTimer <= 0)
                    {
                        currentlyInMoveState = false;
                    }
                }
                else
                {
                    // Walks while out of range. In range but still cooling down, it plays the idle
                    // animation instead. Nothing moves while knocked back or mid-swing.
                    if (horizontalDistanceToTarget > attackRange || attackCooldown > 0)
                    {
                        if (!knockedBack && enemyState != EnemyState.attacking)
                        {
                            if (horizontalDistanceToTarget > attackRange)
                            {
                                // Walks toward the player's vital-box centre, using the same
                                // map-edge limits as wandering.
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
                                    if (position.X + 170 >= 6)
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
                            else
                            {
                                enemyState = EnemyState.standing;
                                frameDelay--;
                                if (frameDelay == 0)
                                {
                                    moveFrame++;
                                    frameDelay = 5;
                                }
                                if (moveFrame > 11)
                                {
                                    moveFrame = 0;
                                }
                                currentlyInMoveState = true;
                                moveTimer--;
                            }
                        }
                    }
                    else
                    {
                        // Starts a swing: faces the player, resets attackFrame, and sets
                        // frameDelay to 10 so the first frame is held twice as long as the later
                        // 5-tick frames.
                        if (enemyState != EnemyState.attacking && !knockedBack && attackCooldown <= 0)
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
                            frameDelay = 10;
                            enemyState = EnemyState.attacking;
                            if (facingRight)
                            {
                                // The hit box is 250x150 and starts 30 pixels below the top of the
                                // body. It extends from the body's centre toward the facing side,
                                // so facing left it spans from centre-250 to centre.
                                attackRec = new Rectangle(vitalRec.X + vitalRec.Width / 2, vitalRec.Y + 30, 250, 150);
                            }
                            else
                            {
                                attackRec = new Rectangle(vitalRec.X + vitalRec.Width / 2 - 250, vitalRec.Y + 30, 250, 150);
                            }
                        }
                    }
                }
                // Runs on every tick of a swing, including the tick it starts. The knockback
                // vector pushes the player 10 sideways in the facing direction and 5 upward.
                if (enemyState == EnemyState.attacking)
                {
                    Vector2 vec;
                    if (facingRight)
                    {
                        vec = new Vector2(10, -5);
                    }
                    else
                    {
                        vec = new Vector2(-10, -5);
                    }
                    Attack(attackDamage, vec);
                }
            }
        }

        /// <summary>
        /// Steps the swing one tick. attackFrame advances each time frameDelay reaches zero, and
        /// the sound plays when frame 1 is reached.
        /// </summary>
        public override void Attack(int damage, Vector2 kb)
        {
            base.Attack(damage, kb);
            enemyState = EnemyState.attacking;
            frameDelay--;
            if (frameDelay == 0)
            {
                attackFrame++;

                if (attackFrame == 1)
                {
                    Sound.PlaySoundEvent(soundObject, "maracas_attack");
                }
                frameDelay = 5;
                if (attackFrame == 10)
                {
                    frameDelay = 5;
                }
            }

            // The player can be damaged only during frames 6 and 7. At 5 ticks per frame, that is
            // about ten ticks after a start-up of roughly 35 ticks.
            if (attackFrame > 5 && attackFrame < 8)
            {
                CheckHitPlayer(attackRec, damage, level, kb, 3, 2, 2, 3, .4f);
            }
            // When attackFrame passes 9, the swing ends: the state returns to standing, the
            // cooldown reloads from fullAttackCooldown and the hit box is cleared so later checks hit nothing.
            if (attackFrame > 9)
            {
                attackFrame = 0;
                attackCooldown = fullAttackCooldown;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle(0, 0, 0, 0);
            }
            currentlyInMoveState = true;


            // Being knocked back cancels the swing at any frame, with the same reset as a finished
            // swing.
            if (knockedBack)
            {
                attackFrame = 0;
                attackCooldown = fullAttackCooldown;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Applies the same reset as a finished swing, so a swing stopped from outside also waits
        /// out the full cooldown.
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
        /// Draws only after the enemy has taken damage, placing the box 35 pixels above the body.
        /// </summary>
        public override void DrawHealthBar(SpriteBatch s)
        {
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 35;
                healthBarRec.Y = vitalRec.Y - 33;

                s.Draw(healthBack, healthBoxRec, Color.White);

                // The colour moves from green through yellow to red. For maxHealth 275 and health
                // 200, green is 1 and red is 1-200/275≈0.27. At health 100, red is 1 and green is
                // 100/137.5≈0.73.
                if (health > maxHealth / 2)
                {
                    greenColor = 1;
                    redColor = 1f - (float)health / maxHealth;
                }
                else
                {
                    redColor = 1;
                    greenColor = health / (maxHealth / 2f);
                }
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));
                // A 40% grey layer is drawn over the coloured bar to darken it.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * .4f);


                // Centres the outlined name-and-level text horizontally on the box, 27 pixels
                // above it.
                float stringSize = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1,
                    (int)(healthBoxRec.X + healthBoxRec.Width / 2 - stringSize / 2), healthBoxRec.Y - 25 - 2, Color.Black, Color.White, 1);
            }
        }
        /// <summary>
        /// The first hit of any kind makes the enemy hostile. It loads the full cooldown at the
        /// same time, so it chases before it can swing back.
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
        public override void CheckWalkCollisions(int damage, Vector2 knockback)
        {
            base.CheckWalkCollisions(damage, knockback);
        }
        public override void DropItem()
        {
            base.DropItem();

            // While health is above zero, rand is fixed at 15, so the equipment branch is skipped
            // and the consumable check passes. On death it rolls 0-100.
            int rand = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);

            // Values 0-2 (3 of 101) drop one of four equipment pieces with equal chance. The roll
            // is then redrawn so the consumable check below is independent of the equipment drop.
            if (rand < 3)
            {
                int rand2 = Game1.randomNumberGen.Next(4);
                if (rand2 == 0)
                {
                    currentMap.Drops.Add(new EnemyDrop(new TheaterMask(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (rand2 == 1)
                {
                    currentMap.Drops.Add(new EnemyDrop(new Nunchucks(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (rand2 == 2)
                {
                    currentMap.Drops.Add(new EnemyDrop(new Dumbell(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else
                {
                    currentMap.Drops.Add(new EnemyDrop(new TheaterMaskSuit(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                rand = Game1.randomNumberGen.Next(0, 101);
            }
            // Values 0-39 (40 of 101) add the consumable drop at the enemy's centre.
            if (rand < 40)
            {
                currentMap.Drops.Add(new EnemyDrop("Mexican Jumping Beans", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
        /// <summary>
        /// Plays the idle animation for one tick without moving or counting down moveTimer, so a
        /// cutscene can call it every frame to keep the enemy standing in place.
        /// </summary>
        public void CutsceneStand() 
        {
            enemyState = EnemyState.standing;
            frameDelay--;
            if (frameDelay == 0)
            {
                moveFrame++;
                frameDelay = 5;
            }
            if (moveFrame > 11)
            {
                moveFrame = 0;
            }
            currentlyInMoveState = true;
        }
    }
}
