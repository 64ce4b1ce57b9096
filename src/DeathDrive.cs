/*
 * Drives a large robot enemy whose stats come from the tier passed to its constructor. Each frame,
 * Update counts down the two attack cooldowns and calls Move. Move chooses between wandering,
 * walking toward or waiting near the player, a charging melee attack and an orb shot, and hands
 * attacks to Attack. Attack advances a small state machine (windUp leads to attack; orb runs on
 * its own) through the shared enemyState, attackState, attackFrame and frameDelay fields, and
 * GetSourceRectangle turns those fields into sprite-sheet cells. On the killing hit, TakeHit
 * spawns chips. IsDead then grants rewards and calls DropItem.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class DeathDrive : Enemy
    {     
        int flinchTimer;

        /// <summary>
        /// Names the attack that is running while enemyState is attacking. Move sets it only when
        /// the enemy is not already attacking, so a running attack keeps its kind until Attack ends
        /// it.
        /// </summary>
        AttackState attackState;

        /// <summary>
        /// Counts Attack calls during the charge. The charge ends once the count passes 180, so it
        /// lasts 181 updates.
        /// </summary>
        int attackTimer;
        /// <summary>
        /// Goes down by one in every Update, even while the enemy is stunned or respawning. It
        /// starts at 0 and runs negative, so an orb is ready as soon as the enemy turns hostile.
        /// </summary>
        int orbCooldown;

        /// <summary>
        /// The distance between body centers at which the charge may begin. An orb may start at 1.5
        /// times this distance.
        /// </summary>
        int distanceToStartAttack;
        int orbDamage;
        /// <summary>
        /// Stays at 30 if the tier given to the constructor matches none of its branches.
        /// </summary>
        int attackDamage = 30;

        Textbook text;

        /// <summary>
        /// The constructor replaces both maximums with 180 and 300 for every tier.
        /// </summary>
        int maxAttackCooldown = 150;
        int maxOrbCooldown = 150;

        /// <summary>
        /// The exclusive upper bound passed to the random chip count in TakeHit. A value of 1 or
        /// less spawns no chips.
        /// </summary>
        int maxChipSpawn;

        /// <summary>
        /// The base constructor always receives EnemyLevel.ten, and the tier in lv is then
        /// assigned. Only basic, medium and the three ch4 tiers set stats here. Any other tier
        /// keeps the base values, with orbDamage at 0.
        /// </summary>
        public DeathDrive(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Enemy.EnemyLevel lv = EnemyLevel.basic, int maxChipSpawn = 3,Textbook text = null)
            : base(pos, type, g, ref play, cur, Enemy.EnemyLevel.ten)
        {
            enemyLevel = lv;
            if (enemyLevel == EnemyLevel.basic)
            {
                health = 7000;
                maxHealth = 7000;
                level = 24;
                experienceGiven = 1200;
                tolerance = 190;
                maxHealthDrop = 35;
                moneyToDrop = 2.05f;
                orbDamage = 300;
                attackDamage = 400;
            }
            else if (enemyLevel == EnemyLevel.medium)
            {
                // In AdvancedComputerScienceBeta the medium tier is weaker (11500 health, orb 375)
                // than elsewhere (14500 health, orb 450), yet it gives more experience: 2000
                // against 1600.
                if (cur is AdvancedComputerScienceBeta)
                {
                    health = 11500;
                    maxHealth = 11500;
                    level = 26;
                    experienceGiven = 2000;
                    tolerance = 250;
                    maxHealthDrop = 35;
                    moneyToDrop = 12.05f;
                    orbDamage = 375;
                    attackDamage = 550;
                }
                else
                {
                    health = 14500;
                    maxHealth = 14500;
                    level = 28;
                    experienceGiven = 1600;
                    tolerance = 300;
                    maxHealthDrop = 35;
                    moneyToDrop = 12.05f;
                    orbDamage = 450;
                    attackDamage = 700;
                }
            }
            else if (enemyLevel == EnemyLevel.ch4Tier1)
            {
             
                health = 15500;
                maxHealth = 15500;
                level = 32;
                experienceGiven = 2000;
                tolerance = 390;
                maxHealthDrop = 55;
                moneyToDrop = 12.05f;
                orbDamage = 600;
                attackDamage = 820;
              
            }
            else if (enemyLevel == EnemyLevel.ch4Tier2)
            {
                health = 20500;
                maxHealth = 20500;
                level = 34;
                experienceGiven = 2400;
                tolerance = 480;
                maxHealthDrop = 55;
                moneyToDrop = 12.05f;
                orbDamage = 900;
                attackDamage = 1220;
            }
            else if (enemyLevel == EnemyLevel.ch4Tier3)
            {
                health = 28500;
                maxHealth = 28500;
                level = 38;
                experienceGiven = 4400;
                tolerance = 590;
                maxHealthDrop = 75;
                moneyToDrop = 17.05f;
                orbDamage = 1458;
                attackDamage = 1626;
            }

            this.maxChipSpawn = maxChipSpawn;

            // These values apply to every tier. They replace the field initializers of 150.
            maxAttackCooldown = 180;
            maxOrbCooldown = 300;

            distanceFromFeetToBottomOfRectangle = 10;
            // The collision size equals one sprite cell, 497 by 381, so the same numbers appear in
            // GetSourceRectangle.
            rec = new Rectangle((int)position.X, (int)position.Y, 497, 381);
            currentlyInMoveState = false;
            // Move overwrites this every frame with 3, or 4 during a charge, so wandering also
            // runs at 3.
            enemySpeed = 2;

            // Update repositions this every frame with offsets 135 and 80, so these offsets only
            // last until the first Update.
            vitalRec = new Rectangle(rec.X + 105, rec.Y + 124, 220, 230);
            // Next excludes its upper bound, so each instance gets its own value from 350 to 699.
            distanceToStartAttack = Game1.randomNumberGen.Next(350, 700);
            UpdateNameAndLevelString();
            // Only stops knockback from hits. Attack and Move still react if knockedBack is set by
            // other code.
            canBeKnockbacked = false;

            this.text = text;
        }

        /// <summary>
        /// Maps state to a cell on a grid of 497 by 381 cells. Row 0 is walking and row 1 is
        /// standing. Rows 2 and 3 hold the wind-up and the charge. The orb uses row 4 and continues
        /// in row 5. A stunned or knocked-back enemy always shows column 5 of row 0, whatever its
        /// other state.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            if (knockedBack || isStunned)
            {
                return new Rectangle(497 * 5, 0, 497, 381);
            }

            if (enemyState == EnemyState.standing)
            {
                return new Rectangle(497 * moveFrame, 381, 497, 381);
            }

            else if (enemyState == EnemyState.moving)
            {
                return new Rectangle(497 * moveFrame, 0, 497, 381);
            }

            else if (enemyState == EnemyState.attacking)
            {
                if (attackState == AttackState.windUp)
                {
                    return new Rectangle(497 * attackFrame, 381 * 2, 497, 381);
                }

                if (attackState == AttackState.attack)
                {
                    return new Rectangle(497 * attackFrame, 381 * 3, 497, 381);
                }

                if (attackState == AttackState.orb)
                {
                    // Orb frames 0 to 6 come from row 4. Later frames wrap to row 5, so frame 9
                    // reads column 2 of row 5. Attack spawns the orb and resets the frame once it
                    // passes 12, so row 5 shows columns 0 to 5.
                    if (attackFrame < 7)
                    {
                        return new Rectangle(497 * attackFrame, 381 * 4, 497, 381);
                    }
                    else
                    {
                        return new Rectangle(497 * (attackFrame - 7), 381 * 5, 497, 381);
                    }
                }
            }

            // Reached only when no branch matches, for example an attacking state with no known
            // attackState. The empty rectangle draws nothing.
            return new Rectangle();
        }

        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);

            // This runs outside the stun and respawn check, so the orb becomes ready even while
            // the enemy cannot act.
            orbCooldown--;

            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                if (hostile)
                {
                    // The charge cooldown runs only once the enemy is hostile and able to act. The
                    // 120 set in TakeHit therefore delays the first charge by 120 active frames.
                    attackCooldown--;
                }
                Move(mapwidth);
            }


            // Keeps the hit area on the body as the enemy moves. deathRec copies it so that IsDead
            // places the smoke puff over the body.
            vitalRec.X = rec.X + 135;
            vitalRec.Y = rec.Y + 80;

            deathRec = vitalRec;

        }

        /// <summary>
        /// Left empty, so hits on this enemy play no sound from this override.
        /// </summary>
        public override void PlaySoundWhenHit() {}

        /// <summary>
        /// Wanders in timed stretches. When no stretch is running, it picks stand (0), walk right
        /// (1) or walk left (2), with a duration of 10 to 199 calls. It counts the duration down
        /// and clears currentlyInMoveState at zero, so the next call picks again.
        /// </summary>
        public void MoveRandomly(int mapWidth)
        {
            int choice;
            if (!currentlyInMoveState)
            {
                choice = Game1.randomNumberGen.Next(0, 3);
                moveState = choice;
                moveTimer = Game1.randomNumberGen.Next(10, 200);
            }

            switch (moveState)
            {

                case (0):

                    enemyState = EnemyState.standing;
                    // The frame advances when the delay reaches exactly zero: every 12 calls while
                    // standing and every 10 while walking. Frames wrap after 4, so each loop has
                    // five frames.
                    frameDelay--;
                    if (frameDelay == 0)
                    {
                            moveFrame++;
                            frameDelay = 12;
                    }
                        if (moveFrame > 4)
                        {
                            moveFrame = 0;
                        }

                        currentlyInMoveState = true;
                        moveTimer--;

                      break;

                case (1):

                    facingRight = true;
                    enemyState = EnemyState.moving;

                    // Walking restarts its animation at frame 0 only when a new stretch begins.
                    // Standing keeps whatever frame was showing.
                    if (!currentlyInMoveState)
                    {
                        moveFrame = 0;
                    }
                        frameDelay--;
                        if (frameDelay == 0)
                        {
                            moveFrame++;
                            frameDelay = 10;
                        }
                        if (moveFrame > 4)
                        {
                            moveFrame = 0;
                        }

                        currentlyInMoveState = true;
                        moveTimer--;

                        
                        // Stops 6 pixels short of the map edge but keeps walking in place until
                        // the timer runs out.
                        if (position.X <= mapWidth - 6)
                        {
                            position.X += enemySpeed;
                        }
   

                    break;

                case (2):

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
                            frameDelay = 10;
                        }
                        if (moveFrame > 4)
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

            if (moveTimer <= 0)
            {
                currentlyInMoveState = false;
            }
        }

        /// <summary>
        /// Runs after base.Move. It sets the speed, then chooses a behavior from the distance
        /// between the player's vitalRec center and this one. Beyond 2000 pixels, or before the
        /// first hit, the enemy wanders.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);

            if (enemyState == EnemyState.attacking && attackState == AttackState.attack)
            {
                enemySpeed = 4;
            }
            else
            {
                enemySpeed = 3;
            }

            if (!isStunned)
            {
                double distance = (Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y), new Vector2(vitalRec.Center.X, vitalRec.Center.Y)));
                if (!hostile || distance > 2000)
                {
                    MoveRandomly(mapWidth);
                }

                else if (hostile && distance <= 2000)
                {
                    // Worked with distanceToStartAttack at 400. At 500 with the orb ready, 500 is
                    // under 600 and the cooldown is 0, so both tests are skipped and an orb fires.
                    // At 700 it walks closer. At 300 with the orb cooling and the charge ready, it
                    // skips to the charge. At 300 with both cooling, it stands.
                    if (distance >= (distanceToStartAttack * 1.5f) || orbCooldown > 0)
                    {
                        // The && binds tighter than ||, so near the player the enemy only waits
                        // here when both cooldowns are still running.
                        if (distance > distanceToStartAttack || attackCooldown > 0 && orbCooldown > 0)
                        {
                            // While an attack is already running, these checks are skipped and
                            // control falls through to the attack calls below, which continue that
                            // attack.
                            if (!knockedBack && enemyState != EnemyState.attacking)
                            {
                                if (distance > distanceToStartAttack)
                                {
                                    

                                    // Faces and walks toward the player's horizontal side with the
                                    // same 10-call frame timing as wandering.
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
                                            frameDelay = 10;
                                        }
                                        if (moveFrame > 4)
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
                                        frameDelay--;
                                        if (frameDelay == 0)
                                        {
                                            moveFrame++;
                                            frameDelay = 10;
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
                                    // Waits in place with the 12-call standing animation until a
                                    // cooldown ends.
                                    enemyState = EnemyState.standing;
                                    frameDelay--;
                                    if (frameDelay == 0)
                                    {
                                        moveFrame++;
                                        frameDelay = 12;
                                    }
                                    if (moveFrame > 4)
                                    {
                                        moveFrame = 0;
                                    }

                                    currentlyInMoveState = true;
                                    moveTimer--;
                                }
                                return;
                            }
                        }
                    }

                    // The orb takes priority over the charge when both are ready. The attackState
                    // and start sound are set only on the first call of an attack. Later calls
                    // reach Attack with attackState unchanged.
                    if (orbCooldown <= 0)
                    {
                        if (enemyState != EnemyState.attacking)
                        {
                            attackState = AttackState.orb;
                            PlaySound("dd_orb_spawn");
                        }
                        // Passes attackDamage and a zero knockback to base.Attack. The orb itself
                        // is built with orbDamage.
                        Attack(attackDamage, new Vector2(), mapWidth);
                    }
                    else if (attackCooldown <= 0)
                    {
                        Vector2 kb;
                        if (facingRight)
                        {
                            // Reaches only base.Attack. The charge replaces kb with 25 and -7
                            // before it checks for a hit.
                            kb = new Vector2(20, -8);
                        }
                        else
                        {
                            kb = new Vector2(-20, -8);
                        }
                        if (enemyState != EnemyState.attacking)
                        {
                            attackState = AttackState.windUp;
                            PlaySound("dd_attack_start");
                        }
                        Attack(attackDamage, kb, mapWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Advances one frame of the current attack. The first call faces the player and sets frame
        /// 0 with a delay of 5. Each time the delay reaches zero, the frame advances and the delay
        /// resets: 5 for the charge, 6 for the orb, 7 for the wind-up, and 10 when the wind-up
        /// reaches frame 6.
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
                frameDelay = 5;
            }
            enemyState = EnemyState.attacking;
            frameDelay--;
            if (frameDelay == 0)
            {
                attackFrame++;
                frameDelay = 5;

                if (attackState == AttackState.orb)
                {
                    frameDelay = 6;
                }

                if (attackState == AttackState.windUp)
                {
                    frameDelay = 7;

                    if (attackFrame == 6)
                    {
                        frameDelay = 10;
                    }
                }            

            }

            switch (attackState)
            {
                case (AttackState.windUp):

                    // After frame 6 of the wind-up, the charge begins with its timer cleared.
                    if (attackFrame > 6)
                    {
                        attackFrame = 0;
                        attackState = AttackState.attack;
                        attackTimer = 0;
                        
                    }
                    break;

                case (AttackState.attack):

                    attackTimer++;

                    if (facingRight)
                    {
                        // Covers 377 by 301 pixels of the 497 by 381 body, shifted 84 pixels in
                        // when facing right and 36 when facing left.
                        attackRec = new Rectangle(rec.X + 84, rec.Y + 50, rec.Width - 120, rec.Height - 80);
                    }
                    else
                    {
                        attackRec = new Rectangle(rec.X + 36, rec.Y + 50, rec.Width - 120, rec.Height - 80);
                    }

                    // Within 6 pixels of either edge the charge turns around, so it bounces inside
                    // the map until its timer ends.
                    if (facingRight)
                    {
                        if (position.X <= mapWidth - 6)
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

                    // Called every charge frame, so the player can be hit more than once during
                    // one charge if CheckHitPlayer allows it.
                    CheckHitPlayer(attackRec, damage, level, kb);

                    // Loops the seven charge frames until the timer runs out.
                    if (attackFrame > 6)
                    {
                        attackFrame = 0;
                    }

                    // After 181 calls the charge ends. The 180-frame cooldown starts, and the hit
                    // area is cleared so that no hit can land after the attack.
                    if (attackTimer > 180)
                    {
                        PlaySound("dd_attack_end");
                        attackFrame = 0;
                        attackCooldown = maxAttackCooldown;
                        enemyState = EnemyState.standing;
                        currentlyInMoveState = false;
                        attackRec = new Rectangle();
                    }
                    break;

                case AttackState.orb:

                    // At 5 calls for the first frame and 6 for each later one, frame 13 arrives
                    // after about 77 calls. Then the orb spawns above the body, moving up and out
                    // toward the facing side, and the 300-frame orb cooldown starts.
                    if (attackFrame > 12)
                    {
                        DeathDriveOrb orb;
                        if (facingRight)
                        {
                            orb = new DeathDriveOrb(rec.X + 235, rec.Y - 69, 500, new Vector2(0.6f, -1), 0, orbDamage, new Vector2(5, -5), 1, 0, 10, Projectile.ProjType.goblinSpit, level, false, game.EnemySpriteSheets[name]);
                        }
                        else
                        {
                            orb = new DeathDriveOrb(rec.X - 154, rec.Y - 69, 500, new Vector2(-0.6f, -1), 0, orbDamage, new Vector2(5, -5), 1, 0, 10, Projectile.ProjType.goblinSpit, level, false, game.EnemySpriteSheets[name]);
                        }

                        currentMap.Projectiles.Add(orb);
                        attackFrame = 0;
                        orbCooldown = maxOrbCooldown;
                        enemyState = EnemyState.standing;
                        currentlyInMoveState = false;
                    }

                    break;
            }

            currentlyInMoveState = true;

            // A knockback during any attack abandons it and restarts the charge cooldown. The orb
            // cooldown is left alone, so an interrupted orb can start again right away.
            if (knockedBack)
            {
                attackFrame = 0;
                attackCooldown = maxAttackCooldown;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle();
            }
        }

        /// <summary>
        /// Runs the death effects once health is 0 or less. Experience, the item roll, money and
        /// the textbook are skipped only when the chapter is in the arena and the challenge manager
        /// is in training at the same time. Health drop, smoke, sound and the bio unlock happen
        /// either way.
        /// </summary>
        public override bool IsDead()
        {

            if (health <= 0)
            {
                if (game.CurrentChapter.state != Chapter.

                    GameState.arena || game.dwarvesDruidsChallengeManager.state != DDChallengeManager.State.training) {
                    GrantExperience();
                    DropItem();
                    DropMoney();

                    // Only an instance built with a Textbook collects it. It also sets the chapter
                    // three flag for that book.
                    if (text != null)
                    {
                        text.PickUpCollectible(false);
                        Game1.g.ChapterThree.ChapterBooleans["deathDriveBookCollected"] = true;
                    }
                }

                if (player.CheckHasPassive("Life in Death"))
                {
                    ((player.GetOwnedPassive("Life in Death")) as LifeInDeath).ActivateHeal();
                }

                DropHealth();
                StopSound();
                Chapter.effectsManager.AddSmokePoof(deathRec);
                Sound.PlayRandomRegularPoof(soundObject);
                // Unlocks the bio the first time this enemy type is defeated.
                if (!Game1.g.Player.AllMonsterBios[name])
                {
                    Game1.g.Player.UnlockEnemyBio(name, displayName, false);
                }

                dead = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives an outside stop the same reset as a knockback, and also cuts off the current
        /// sound.
        /// </summary>
        public override void StopAttack()
        {
            base.StopAttack();
            InterruptSound();
            attackFrame = 0;
            attackCooldown = maxAttackCooldown;
            enemyState = EnemyState.standing;
            currentlyInMoveState = false;
            attackRec = new Rectangle();
        }

        /// <summary>
        /// Drawn only after the first damage. Only the Y positions are set here, 50 and 48 pixels
        /// above the body. The X positions come from the base class.
        /// </summary>
        public override void DrawHealthBar(SpriteBatch s)
        {
            if (health < maxHealth)
            {

                healthBoxRec.Y = vitalRec.Y - 50;
                healthBarRec.Y = vitalRec.Y - 48;
                s.Draw(healthBack, healthBoxRec, Color.White);
                // The color goes from green through yellow to red. At 5250 of 7000, red is 0.25
                // with full green. At 1750 of 7000, green is 0.5 with full red.
                if (health > maxHealth / 2)
                {
                    greenColor = 1;
                    redColor = 1f - ((float)health / (float)maxHealth);
                }
                else
                {
                    redColor = 1;
                    greenColor = (float)health / (maxHealth / 2f);
                }
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));
                // A 40 percent gray layer over the colored bar darkens it.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * 0.4f);

                float stringX = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                // Centers the name and level string over the box, 27 pixels above its top.
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - stringX / 2), healthBoxRec.Y - 25 - 2, Color.Black, Color.White);
            }
        }

        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);

            //Makes the DD hostile when it gets hit
            if (!hostile)
            {
                // The first hit turns the enemy hostile but delays its charge by 120 frames. The
                // orb timer is not touched, so an orb can fire at once if the player is close
                // enough.
                attackCooldown = 120;
                hostile = true;
            }

            
            //Chip spawning
            if (health <= 0)
            {
                if (maxChipSpawn > 1)
                {
                    // The random bound is drawn again on every loop pass. With maxChipSpawn at 3,
                    // the draw is 1 or 2, so the first chip always spawns, a second spawns half
                    // the time, and a third never does.
                    for (int i = 0; i < Game1.randomNumberGen.Next(1, maxChipSpawn); i++)
                    {
                        MikeChip chip;
                        int chipLevel;
                        bool isStronger = enemyLevel == EnemyLevel.ch4Tier1 || enemyLevel == EnemyLevel.ch4Tier2 || enemyLevel == EnemyLevel.ch4Tier3 || enemyLevel == EnemyLevel.medium;

                        // Stronger tiers pass their own enum value to the chip. All other tiers
                        // give the chip the enum value 0.
                        chipLevel = isStronger ? (int)enemyLevel : 0;
                        chip = new MikeChip(new Vector2(VitalRecX + (vitalRec.Width / 2), VitalRecY), "Mike Chip", game, ref player, game.CurrentChapter.CurrentMap, (EnemyLevel)chipLevel);
                        chip.CurrentPlat = currentPlat;
                        game.CurrentChapter.CurrentMap.AddEnemyToEnemyList(chip);
                        // Throws each chip upward by 6 to 14 and sideways by -25 to 24, so the
                        // chips scatter.
                        chip.KnockBack(new Vector2(Game1.randomNumberGen.Next(-25, 25), -Game1.randomNumberGen.Next(6, 15)));
                        // Counts the new chip only if the map already tracks that name. Otherwise
                        // the map count is left as it was.
                        if (game.CurrentChapter.CurrentMap.EnemyNamesAndNumberInMap.ContainsKey("Mike Chip"))
                        {
                            game.CurrentChapter.CurrentMap.EnemyNamesAndNumberInMap["Mike Chip"]++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs base.DropItem, then may add one equipment drop and always adds parts. While the
        /// enemy is alive the roll is fixed at 15, which gives no equipment. After death the roll
        /// is 0 to 100, so 10 of the 101 values drop one of four items, each equally likely.
        /// </summary>
        public override void DropItem()
        {
            base.DropItem();

            int itemDropChance;

            if (health > 0)
            {
                itemDropChance = 15;
            }
            else
            {
                itemDropChance = Game1.randomNumberGen.Next(0, 101);
            }
            if (itemDropChance < 10)
            {
                int dropChoice = Game1.randomNumberGen.Next(4);
                if (dropChoice == 0)
                {
                    currentMap.Drops.Add(new EnemyDrop(new PersonalSatelliteDish(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (dropChoice == 1)
                {
                    currentMap.Drops.Add(new EnemyDrop(new RobotSuit(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (dropChoice == 2)
                {
                    currentMap.Drops.Add(new EnemyDrop(new RobotHands(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else
                {
                    currentMap.Drops.Add(new EnemyDrop(new SpaceHelmet(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }

                Game1.randomNumberGen.Next(0, 101);
            }

            //The DD drops Hard Drives everytime
            for (int i = 0; i < Game1.randomNumberGen.Next(1, 3); i++)
            {
                currentMap.Drops.Add(new EnemyDrop("Hard Drive", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }

        /// <summary>
        /// windUp always leads into attack inside Attack. orb is a separate attack that ends when
        /// its projectile spawns.
        /// </summary>
        public enum AttackState
        {
            windUp, attack, orb
        }


    }
}
