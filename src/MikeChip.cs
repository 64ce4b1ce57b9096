/*
 * Runs one enemy type. The constructor picks its stats from a difficulty tier. Each Update call
 * runs the base update, counts down the charge cooldown while the enemy is hostile, and calls
 * Move. Move either wanders through MoveRandomly, walks toward the player, idles in range, or
 * advances the charge through Attack. Attack steps through three phases (wind-up, charge,
 * recovery), and GetSourceRectangle reads the same enemyState, attackState, moveFrame, attackFrame
 * and standState fields to pick sprite frames. TakeHit makes the enemy hostile, StopAttack and
 * knockback cancel a charge, and DropItem rolls for gear and parts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MikeChip : Enemy
    {

        /// <summary>
        /// Phases of one charge, visited in the order windUp, attack, respawn. Attack moves between
        /// them, and GetSourceRectangle uses the phase to choose the sprite row.
        /// </summary>
        public enum AttackState
        {
            windUp,
            attack,
            respawn
        }

        /// <summary>
        /// Idle pose variant: 0 selects the plain standing frames and 1 the glitching ones. It is
        /// rolled when standing begins and again after each two-frame idle loop.
        /// </summary>
        private int standState;
        /// <summary>
        /// Every case of the tier switch in the constructor overwrites this, so this initial value
        /// never reaches Attack.
        /// </summary>
        private int attackDamage = 30;
        /// <summary>
        /// Ticks that must pass after a charge ends before the next one. The constructor resets
        /// this to 180 for every tier.
        /// </summary>
        private int maxAttackCooldown = 150;
        /// <summary>
        /// Remaining calls during which the flinch sprite shows its alternate glitch frame. It is
        /// zeroed whenever the enemy is not flinching.
        /// </summary>
        private int flinchGlitchTimer;

        /// <summary>
        /// Counts ticks in the charge phase. The charge ends after 181 ticks, and every 40th tick
        /// may turn it toward the player.
        /// </summary>
        private int attackTimer;

        /// <summary>
        /// Distance between vital-rectangle centres at which the enemy stops walking in and may
        /// begin a charge. It is rolled once per enemy with Next(450, 700), so it is 450 to 699.
        /// </summary>
        int distanceToStartAttack;
        /// <summary>
        /// Passed to CheckHitPlayer on every hit check during the charge.
        /// </summary>
        int chanceToStun;
        AttackState attackState;

        /// <summary>
        /// The base constructor receives EnemyLevel.ten, and the requested tier is stored only
        /// afterwards, so the switch below sets every stat that varies by tier. basic, high and any
        /// tier without its own case share the default stats, for example 3500 health at level 22.
        /// </summary>
        public MikeChip(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Enemy.EnemyLevel lv = EnemyLevel.basic) : base(pos, type, g, ref play, cur, Enemy.EnemyLevel.ten)
        {
            enemyLevel = lv;
            switch (enemyLevel)
            {
                case EnemyLevel.medium:
                    health = 6000;
                    maxHealth = 6000;
                    level = 26;
                    experienceGiven = 1500;
                    tolerance = 200;
                    maxHealthDrop = 20;
                    moneyToDrop = 3.05f;
                    chanceToStun = 15;
                    attackDamage = 400;
                    break;
                case EnemyLevel.basic:
                case EnemyLevel.high:
                default:
                    health = 3500;
                    maxHealth = 3500;
                    level = 22;
                    experienceGiven = 800;
                    tolerance = 110;
                    maxHealthDrop = 15;
                    moneyToDrop = 1.05f;
                    chanceToStun = 15;
                    attackDamage = 250;
                    break;
                case EnemyLevel.ch4Tier1:
                    health = 9000;
                    maxHealth = 9000;
                    level = 31;
                    experienceGiven = 1500;
                    tolerance = 250;
                    maxHealthDrop = 30;
                    moneyToDrop = 3.05f;
                    chanceToStun = 15;
                    attackDamage = 530;
                    break;
                case EnemyLevel.ch4Tier2:
                    health = 11000;
                    maxHealth = health;
                    level = 33;
                    experienceGiven = 1700;
                    tolerance = 300;
                    maxHealthDrop = 30;
                    moneyToDrop = 3.05f;
                    chanceToStun = 15;
                    attackDamage = 780;
                    break;
                case EnemyLevel.ch4Tier3:
                    health = 14000;
                    maxHealth = health;
                    level = 37;
                    experienceGiven = 2700;
                    tolerance = 440;
                    maxHealthDrop = 55;
                    moneyToDrop = 5.95f;
                    chanceToStun = 15;
                    attackDamage = 1280;
                    break;
                case EnemyLevel.twentyFive:
                    health = 5500;
                    maxHealth = 5500;
                    level = 25;
                    experienceGiven = 1500;
                    tolerance = 200;
                    maxHealthDrop = 20;
                    moneyToDrop = 3.05f;
                    chanceToStun = 20;
                    attackDamage = 450;
                    break;
            }


            // Set after the switch, so every tier waits 180 ticks between charges.
            maxAttackCooldown = 180;
            this.distanceFromFeetToBottomOfRectangle = 10;

            // Called after level has been set, so the label reflects the chosen tier.
            UpdateNameAndLevelString();
            rec = new Rectangle((int)position.X, (int)position.Y, 234, 247);
            currentlyInMoveState = false;
            this.enemySpeed = 3;
            // This offset from rec only holds until the first Update, which re-anchors the vital
            // rectangle at a different offset every tick.
            vitalRec = new Rectangle(rec.X + 105, rec.Y + 124, 64, 134);
            distanceToStartAttack = Game1.randomNumberGen.Next(450, 700);
        }

        /// <summary>
        /// Maps the current state to a 293 by 309 cell on the sprite sheet. Row 0 holds idle and
        /// walk, row 309 the wind-up, and row 618 the charge and recovery.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            // While knocked back or stunned, each call has a one-in-ten chance to start a 10-call
            // glitch if none is running. During the glitch column 9 is shown; otherwise column 8
            // is shown.
            if(knockedBack || isStunned)
            {
                if(Game1.randomNumberGen.Next(0, 10) == 0)
                {
                    if(flinchGlitchTimer <= 0)
                    {
                        flinchGlitchTimer = 10;
                    }
                }
                if (flinchGlitchTimer <= 0)
                {
                    return new Rectangle(293 * 8, 0, 293, 309);
                }
                else
                {
                    flinchGlitchTimer--;
                    return new Rectangle(293 * 9, 0, 293, 309);
                }
            }
            else
            {
                // Clearing the timer here means every later flinch starts on the plain frame.
                flinchGlitchTimer = 0;
                if (enemyState == EnemyState.standing)
                {
                    // Idle loops over two cells: standState 0 uses columns 4 and 5, and standState
                    // 1 uses columns 6 and 7. For example, standState 1 with moveFrame 1 gives x =
                    // 293 * 7 = 2051.
                    if(standState == 0)
                    {
                        return new Rectangle(293 * 4 + 293 * moveFrame, 0, 293, 309);
                    }
                    else
                    {
                        return new Rectangle(293 * 6 + 293 * moveFrame, 0, 293, 309);
                    }
                }
                else if (enemyState == EnemyState.moving)
                {
                    // Walking uses columns 0 to 3, because every walk routine wraps moveFrame
                    // after 3.
                    return new Rectangle(293 * moveFrame, 0, 293, 309);
                }
                else if (enemyState == EnemyState.attacking)
                {
                    switch (attackState)
                    {
                        case AttackState.windUp:
                            // Wind-up shows attackFrame 0 to 12 across row 309. Frame 13, the last
                            // before the switch to the charge, uses the first cell of row 618.
                            if (attackFrame < 13)
                            {
                                return new Rectangle(293 * attackFrame, 309, 293, 309);
                            }
                            else
                            {
                                return new Rectangle(0, 618, 293, 309);
                            }
                        case AttackState.attack:
                            // The charge cycles columns 1 to 3 of row 618 because Attack wraps
                            // attackFrame after 2. Recovery uses columns 4 to 9 of the same row.
                            return new Rectangle(293 + 293 * attackFrame, 618, 293, 309);
                        case AttackState.respawn:
                            return new Rectangle(293 * 4 + 293 * attackFrame, 618, 293, 309);
                    }
                }

                // Reached for any state not handled above, and returns an empty source rectangle.
                return new Rectangle();
            }
        }

        /// <summary>
        /// Runs the base update first. It then skips all movement and the cooldown countdown while
        /// respawning, stunned or in hit pause, so those states also pause the delay before a
        /// charge.
        /// </summary>
        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);

            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                if (hostile)
                {
                    // The cooldown only counts down once the enemy is hostile. During a charge it
                    // keeps falling below zero, which makes Move call Attack every tick until
                    // recovery resets it.
                    attackCooldown -= 1;
                }
                Move(mapwidth);
            }
            // Re-anchors the vital rectangle to rec every tick and copies it into deathRec, so
            // both follow the moving body.
            vitalRec.X =(int)( rec.X + 84f);
            vitalRec.Y = (int)(rec.Y + 99.2f);

            deathRec = vitalRec;
        }

        /// <summary>
        /// Left empty, so hits play no sound from this class.
        /// </summary>
        public override void PlaySoundWhenHit()
        {
        }

        /// <summary>
        /// Idle wandering. When no move is in progress it rolls moveState 0 (stand), 1 (walk right)
        /// or 2 (walk left) and a duration of 10 to 199 ticks. It then performs that move one tick
        /// per call until moveTimer runs out and currentlyInMoveState is cleared.
        /// </summary>
        public void MoveRandomly(int mapWidth)
        {
            if (!currentlyInMoveState)
            {
                moveState = Game1.randomNumberGen.Next(0, 3);
                moveTimer = Game1.randomNumberGen.Next(10,200);
                if(moveState == 0)
                {
                    // The idle variant is only rolled for the standing move.
                    standState = Game1.randomNumberGen.Next(0, 2); 
                }
            }
            switch (moveState)
            {
                case 0:
                    enemyState = EnemyState.standing;
                    // The idle animation advances one frame every 12 ticks. After frame 1 it loops
                    // back to 0 and rerolls the variant, with a one-in-four chance of the glitch
                    // pose.
                    frameDelay -= 1;
                    if (frameDelay == 0)
                    {
                        moveFrame += 1;
                        frameDelay = 12;
                    }
                    if (moveFrame > 1)
                    {
                        standState = 0;
                        moveFrame = 0;
                        if(Game1.randomNumberGen.Next(0, 4) == 0)
                        {
                            standState = 1;
                            // The glitch sound is skipped when fewer than six ticks of standing
                            // remain.
                            if(moveTimer > 5)
                            {
                                PlaySound("mike_chip_stand_glitch");
                            }
                        }
                    } 
                    currentlyInMoveState = true;
                    moveTimer--;
                    break;
                case 1:
                    {
                        facingRight = true;
                        enemyState = EnemyState.moving;
                        // A fresh walk restarts the cycle at frame 0. Within a walk the frame
                        // advances every 5 ticks over frames 0 to 3.
                        if (!currentlyInMoveState)
                        {
                            moveFrame = 0;
                        }
                        frameDelay -= 1;
                        if (frameDelay == 0)
                        {
                            moveFrame += 1;
                            frameDelay = 5;
                        }
                        if (moveFrame > 3)
                        {
                            moveFrame = 0;
                        }
                        currentlyInMoveState = true;
                        moveTimer -= 1;
                        // The enemy only steps while X is at most mapWidth - 6, so X can pass that
                        // limit by one step of enemySpeed. The left walk checks X >= 6 the same
                        // way.
                        if (position.X <= mapWidth - 6)
                        {
                            position.X += enemySpeed;
                        }
                    }
                    break;
                case 2:
                    {
                        facingRight = false;
                        enemyState = EnemyState.moving;
                        if (!currentlyInMoveState)
                        {
                            moveFrame = 0;
                        }
                        frameDelay -= 1;
                        if (frameDelay == 0)
                        {
                            moveFrame += 1;
                            frameDelay = 5;
                        }
                        if (moveFrame > 3)
                        {
                            moveFrame = 0;
                        }
                        currentlyInMoveState = true;
                        moveTimer -= 1;
                        if (position.X >= 6)
                        {
                            position.X -= enemySpeed;
                        }
                    }
                    break;
            }
            if(moveTimer <= 0)
            {
                currentlyInMoveState = false;
            }
        }
        /// <summary>
        /// Chooses a behaviour from hostility and distance after the base move. The speed is set on
        /// every call before anything uses it: 13 during the charge phase and 3 for all other
        /// movement.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if(enemyState == EnemyState.attacking && attackState == AttackState.attack)
            {
                enemySpeed = 13;
            }
            else
            {
                enemySpeed = 3;
            }
            // A stunned or knocked-back enemy does nothing further here.
            if (!isStunned && !knockedBack)
            {
                // Distance is measured between the centres of the two vital rectangles, so the
                // body sizes do not affect range.
                float distToPlayer = Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y), new Vector2(this.vitalRec.Center.X, this.vitalRec.Center.Y));
                // The enemy wanders if it is not hostile, or if it is hostile but more than 1200
                // away. An ongoing charge is never interrupted by this branch.
                if ((!hostile || distToPlayer > 1200) && enemyState != EnemyState.attacking)
                {
                    MoveRandomly(mapWidth);
                }
                else if ((hostile && distToPlayer <= 1200) || enemyState == EnemyState.attacking)
                {
                    // Out of attack range, or in range while the cooldown still runs, the enemy
                    // walks in or idles. The return keeps it from reaching the attack code until
                    // both conditions clear. An ongoing charge skips this block.
                    if (distToPlayer > distanceToStartAttack || attackCooldown > 0)
                    {
                        if (!knockedBack && enemyState != EnemyState.attacking)
                        { 
                            //Move towards the player if not in attack range
                            if (distToPlayer > distanceToStartAttack)
                            {
                                // Walks toward the player's side at speed 3, with the same frame
                                // timing and edge limits as MoveRandomly.
                                if (player.VitalRec.Center.X < vitalRec.Center.X)
                                {
                                    facingRight = false;
                                    enemyState = EnemyState.moving;
                                    if (!currentlyInMoveState)
                                    {
                                        moveFrame = 0;
                                    }
                                    frameDelay -= 1;
                                    if (frameDelay == 0)
                                    {
                                        moveFrame += 1;
                                        frameDelay = 5;
                                    }
                                    if (moveFrame > 3)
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
                                    if (!currentlyInMoveState)
                                    {
                                        moveFrame = 0;
                                    }
                                    frameDelay -= 1;
                                    if (frameDelay == 0)
                                    {
                                        moveFrame += 1;
                                        frameDelay = 5;
                                    }
                                    if (moveFrame > 3)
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
                                // In range but cooling down, the enemy idles in place. For
                                // example, with distanceToStartAttack at 500 and the player 480
                                // away, it stands here until attackCooldown reaches 0.
                                enemyState = EnemyState.standing;
                                frameDelay -= 1;

                                if (frameDelay == 0)
                                {
                                    moveFrame += 1;
                                    frameDelay = 12;
                                }
                                if (moveFrame > 1)
                                {
                                    moveFrame = 0;
                                    standState = 0;
                                    if (Game1.randomNumberGen.Next(0, 4) == 0)
                                    {
                                        standState = 1;
                                        PlaySound("mike_chip_stand_glitch");
                                    }
                                }
                                currentlyInMoveState = true;
                                moveTimer--;
                            }
                            return;
                        }
                    }
                    // Reached on every tick of a charge, and once the cooldown has expired within
                    // range.
                    if (attackCooldown <= 0)
                    {
                        Vector2 kb;
                        if (facingRight)
                        {
                            // This knockback is passed to base.Attack. The charge phase builds its
                            // own larger knockback for its hit checks.
                            kb = new Vector2(20, -8);
                        }
                        else
                        {
                            kb = new Vector2(-20, -8);
                        }


                        // Only a new charge plays the start sound and resets the phase to windUp.
                        // Later ticks keep the current phase.
                        if(enemyState != EnemyState.attacking)
                        {
                            PlaySound("mike_chip_attack_start");
                            attackState = AttackState.windUp;
                        }
                        Attack(attackDamage, kb, mapWidth);
                    }
                }
            }
        }
        /// <summary>
        /// Advances the charge by one tick. The first call turns the enemy toward the player and
        /// restarts the animation. After that, attackFrame rises every 5 ticks and the phase switch
        /// below acts on it.
        /// </summary>
        public void Attack(int damage, Vector2 kb, int mapWidth)
        {
            base.Attack(damage, kb);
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
                // frameDelay is set to 5 and then decremented just below, so the first frame
                // change comes after five calls.
                frameDelay = 5;
            }

            enemyState = EnemyState.attacking;

            frameDelay -= 1;
            if (frameDelay == 0)
            {
                attackFrame += 1;
                frameDelay = 5;
            }

            switch (attackState)
            {
                case AttackState.windUp:
                    // From wind-up frame 8, 40 ticks in, the enemy cannot be hit, stunned or
                    // knocked back. After frame 13, at 70 ticks, the charge phase begins.
                    if (attackFrame > 7)
                    {
                        canBeHit = false;
                        canBeStunned = false;
                        canBeKnockbacked = false;
                    }
                    if (attackFrame > 13)
                    {
                        attackFrame = 0;
                        attackState = AttackState.attack;
                        attackTimer = 0;
                    }
                    break;
                case AttackState.attack:
                    // At ticks 40, 80, 120 and 160, a coin flip may turn the charge back toward
                    // the player.
                    attackTimer++;
                    if (attackTimer % 40 == 0)
                    {
                        if(Game1.randomNumberGen.Next(0, 2) == 1)
                        {
                            if (player.VitalRec.Center.X < vitalRec.Center.X)
                            {
                                facingRight = false;
                            }
                            else
                            {
                                facingRight = true;
                            }
                        }
                    }
                    if(facingRight)
                    {
                        // The hitbox is 192 by 120 and sits 120 pixels below the top of rec. When
                        // facing left it is shifted 16 pixels right.
                        attackRec = new Rectangle(rec.X, rec.Y + 120, 192, 120);
                    }
                    else
                    {
                        attackRec = new Rectangle(rec.X + 16, rec.Y + 120, 192, 120);
                    }

                    // At either map edge the charge reverses instead of stopping, so the enemy
                    // moves back and forth for the full length of the charge.
                    if (facingRight)
                    {
                        if(position.X <= mapWidth - 6)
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
                        if (position.X >= 6)
                        {
                            position.X -= enemySpeed;
                        }
                        else
                        {
                            facingRight = true;
                        }
                    }

                    if (facingRight)
                    {
                        kb = new Vector2(25, -7);
                    }
                    else
                    {
                        kb = new Vector2(-25, -7);
                    }
                    // Hit checks use a knockback of 25 horizontally and 7 upward, pointing the way
                    // the charge is moving.
                    CheckHitPlayer(attackRec, damage, level, kb, 1, 2, 2, 3, 3, chanceToStun, 120);

                    // Keeps the charge animation on frames 0 to 2.
                    if (attackFrame > 2)
                    {
                        attackFrame = 0;
                    }

                    // After 181 ticks the hitbox is cleared, so recovery cannot deal damage, and
                    // the phase moves to respawn.
                    if (attackTimer > 180)
                    {
                        attackFrame = 0;
                        attackRec = new Rectangle(0, 0, 0, 0);
                        attackState = AttackState.respawn;
                        PlaySound("mike_chip_attack_end");
                    }
                    break;
                case AttackState.respawn:
                    // The enemy becomes vulnerable again at recovery frame 4. The charge ends
                    // after frame 5 and restarts the full cooldown, so the next charge comes at
                    // least 180 unpaused ticks later.
                    if(attackFrame > 3 && !canBeHit)
                    {
                        canBeHit = true;
                        canBeStunned = true;
                        canBeKnockbacked = true;
                    }

                    if(attackFrame > 5)
                    {
                        attackFrame = 0;
                        attackCooldown = maxAttackCooldown;
                        enemyState = EnemyState.standing;
                        currentlyInMoveState = false;
                        standState = Game1.randomNumberGen.Next(0, 2);
                    }
                    break;
            }

            currentlyInMoveState = true;
            // A knockback cancels the charge on the spot: the hitbox is cleared, the cooldown
            // restarts and a new idle pose is rolled. The glitch sound plays when pose 1 is
            // chosen.
            if (knockedBack)
            {
                attackFrame = 0;
                attackCooldown = maxAttackCooldown;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle(0, 0, 0, 0);
                standState = Game1.randomNumberGen.Next(0, 2);
                if(standState == 1)
                {
                    PlaySound("mike_chip_stand_glitch");
                }
            }

        }
        /// <summary>
        /// After the base class's own stop, applies the same reset as a knockback inside Attack,
        /// but without the idle pose roll.
        /// </summary>
        public override void StopAttack()
        {
            base.StopAttack();
            attackFrame = 0;
            attackCooldown = maxAttackCooldown;
            enemyState = EnemyState.standing;
            currentlyInMoveState = false;
            attackRec = new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Drawn only once the enemy has taken damage. The bar and name sit above the vital
        /// rectangle.
        /// </summary>
        public override void DrawHealthBar(SpriteBatch s)
        {
            //Draw Health bar
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 50;
                healthBarRec.Y = vitalRec.Y - 50 + 2;

                s.Draw(healthBack, healthBoxRec, Color.White);

                // The colour fades from green to red: above half health green stays at 1 and red
                // rises, below half red stays at 1 and green falls. With 3500 max, 2625 health
                // gives red 0.25 and green 1, while 875 gives red 1 and green 0.5.
                if (health > maxHealth / 2)
                {
                    greenColor = 1;
                    redColor = 1 - (float)health / (float)maxHealth;
                }
                else
                {
                    redColor = 1;
                    greenColor = (float)health / ((float)maxHealth / 2.0f);
                }
                s.Draw(healthFore, healthBarRec,
                    new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height),
                    new Color(redColor, greenColor, 0));
                // A 40 percent gray layer is drawn over the coloured bar.
                s.Draw(healthFore, healthBarRec,
                    new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height),
                    Color.Gray * 0.4f);

                // Centres the name and level text horizontally on the box, 27 pixels above it.
                float stringWidth = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - stringWidth / 2.0f), healthBoxRec.Y - 27, Color.Black, Color.White);
            }
        }


        /// <summary>
        /// The first hit makes a passive enemy hostile and sets a 120-tick cooldown, so it
        /// approaches the player before its first charge. Later hits leave the cooldown alone.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
            if(!hostile)
            {
                attackCooldown = 120;
                hostile = true;
            }
        }
        public override void DropItem()
        {
            base.DropItem();

            // A living enemy gets a fixed 15, which skips the gear roll but passes the parts roll.
            // A dead enemy rolls 0 to 100.
            int percentChanceToDrop = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            // Rolls of 0 and 1, about 2 in 101, give one of four gear items with equal odds. The
            // value is then rerolled, so the parts roll is independent of the gear roll.
            if (percentChanceToDrop < 2)
            {
                int random = Game1.randomNumberGen.Next(0, 4);
                if (random == 0)
                {
                    currentMap.Drops.Add(new EnemyDrop(new BikersGloves(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (random == 1)
                {
                    currentMap.Drops.Add(new EnemyDrop(new BikersHelmet(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (random == 2)
                {
                    currentMap.Drops.Add(new EnemyDrop(new BikersVest(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else
                {
                    currentMap.Drops.Add(new EnemyDrop(new CrowBar(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                percentChanceToDrop = Game1.randomNumberGen.Next(0, 101);
            }
            if (percentChanceToDrop < 75)
            {
                // The loop bound is rerolled as 1 or 2 on each iteration. The loop therefore
                // always drops one Microchip, and drops a second only if the next roll is 2.
                for (int i = 0; i < Game1.randomNumberGen.Next(1, 3); i++)
                {
                    currentMap.Drops.Add(new EnemyDrop("Microchip", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
            }
        }
    }
}
