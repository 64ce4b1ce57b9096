/*
 * Runs an armored enemy on top of the Enemy base class, and its defining move is a
 * roll-into-a-ball cycle. Update ticks the cooldowns and, unless the enemy is respawning, stunned
 * or in hit pause, calls Move. Move checks in fixed priority: ball hold, unrolling, rolling, then
 * passive wandering or a hostile chase-and-sting loop. TakeHit starts the roll when no roll phase
 * is active and ballCooldown is zero, giving the sequence rolling, then ballForm for 200 ticks,
 * then unrolling, then a 350-tick cooldown. GetSourceRectangle reads the same flags to pick
 * 454×210 cells from the sprite sheet.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
    public class Scorpadillo : Enemy {
        /// <summary>
        /// The base always receives EnemyLevel.ten, and the branches below then overwrite the
        /// stats. Any other level keeps the base values, and stabDamage keeps its field initializer
        /// of 25, because field initializers run before the base constructor.
        /// </summary>
        public Scorpadillo(Vector2 pos, string name, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic) : base(pos, name, g, ref play, cur, EnemyLevel.ten) {
            if ((int)lv == 0) {
                health = 3300;
                maxHealth = 3300;
                level = 17;
                experienceGiven = 175;
                tolerance = 80;
                maxHealthDrop = 25;
                moneyToDrop = 0.85f;
                stabDamage = 250;
            }
            else if (lv == EnemyLevel.twenty) {
                health = 4000;
                maxHealth = 4000;
                level = 20;
                experienceGiven = 200;
                tolerance = 175;
                maxHealthDrop = 13;
                moneyToDrop = 1.03f;
                stabDamage = 170;
            }
            else if (lv == EnemyLevel.ch4Tier1) {
                health = 4000;
                maxHealth = 4000;
                level = 20;
                experienceGiven = 200;
                tolerance = 175;
                maxHealthDrop = 33;
                moneyToDrop = 1.03f;
                stabDamage = 170;
            }
            // The bounds are the same 454×210 size as one sprite cell, so frames map one-to-one
            // onto rec.
            rec = new Rectangle((int)position.X, (int)position.Y, 454, 210);
            currentlyInMoveState = false;
            UpdateNameAndLevelString();
            enemySpeed = 5;
            // Only width and height matter here; UpdateRectangles repositions vitalRec every
            // frame.
            vitalRec = new Rectangle(100, 100, 160, 100);
            distanceFromFeetToBottomOfRectangle = 16;
            rectanglePaddingLeftRight = 150;
        }

        /// <summary>
        /// In normal flow at most one of rolling, ballForm and unrolling is true. TakeHit refuses
        /// to start a roll while any of them is set.
        /// </summary>
        private bool ballForm = false;
        private bool unrolling = false;
        private bool rolling = false;
        /// <summary>
        /// ballTimer counts down inside Move, so it pauses while stunned or in hit pause.
        /// ballCooldown counts down in Update whenever Update runs.
        /// </summary>
        private int ballTimer = 0;
        private int ballCooldown = 0;
        /// <summary>
        /// Compared against horizontalDistanceToTarget only, so vertical separation never blocks a
        /// sting.
        /// </summary>
        private int meleeRange = 150;
        private int stabDamage = 25;
        /// <summary>
        /// Passed straight to CheckHitPlayer on each stinging frame.
        /// </summary>
        private int chanceOfPoison = 20;

        /// <summary>
        /// Rolling is checked before knockback and stun so the curl animation keeps showing, while
        /// ball and unroll cells come after them. Roll and unroll have 12 cells split over two
        /// rows: frames 0–8 on the first row and 9–11 restarting at x 0 on the next, so frame 10
        /// gives x 454, y 1050.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame) {
            if (rolling) {
                if (frame < 9)
                    return new Rectangle(frame * 454, 840, 454, 210);
                else
                    return new Rectangle((frame - 9) * 454, 1050, 454, 210);
            }
            if (knockedBack || isStunned) return new Rectangle(2724, 0, 454, 210);
            if (ballForm)
                return new Rectangle(3178, 0, 454, 210);
            if (unrolling) {
                if (frame < 9)
                    return new Rectangle(frame * 454, 1260, 454, 210);
                else
                    return new Rectangle((frame - 9) * 454, 1470, 454, 210);
            }
            switch (enemyState) {
                case EnemyState.standing:
                    return new Rectangle(frame * 454, 210, 454, 210);
                case EnemyState.moving:
                    return new Rectangle(frame * 454, 0, 454, 210);
                case EnemyState.attacking:
                    // The attack uses attackFrame, not the frame argument: cells 0–6 sit on row
                    // 420 and 7–12 on row 630. For example, attackFrame 9 gives x 908, y 630.
                    if (attackFrame < 7)
                        return new Rectangle(attackFrame * 454, 420, 454, 210);
                    else
                        return new Rectangle((attackFrame - 7) * 454, 630, 454, 210);
            }
            // This empty cell is reached only for an enemyState not handled above.
            return new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// The armor sound in TakeHit plays only in ball form.
        /// </summary>
        public override void PlaySoundWhenHit() {
            //Nothing
        }

        public override void Update(int mapwidth) {
            base.Update(mapwidth);
            // This keeps ticking even while stunned, so the roll lockout can expire during a stun.
            if (ballCooldown > 0)
                ballCooldown--;
            if (respawning == false && isStunned == false) {
                if (hostile == true) {
                    // This is not clamped, so it can go negative; the hostile logic only tests it
                    // against zero.
                    attackCooldown -= 1;
                }
                if (hitPauseTimer <= 0) {
                    Move(mapwidth);
                }
            }
        }
        public override void UpdateRectangles() {
            base.UpdateRectangles();
            // The hit box sits at a different offset per facing, presumably to follow the body
            // within the 454-wide frame. deathRec then copies it exactly.
            if (facingRight == true) {
                vitalRec.X = rec.X + 130;
            }
            else {
                vitalRec.X = rec.X + 160;
            }
            vitalRec.Y = rec.Y + 90;
            deathRec = vitalRec;
        }

        /// <summary>
        /// Curls by advancing moveFrame once per 5 calls. After frame 11 it enters ball form with a
        /// 200-tick hold, so the curl takes about 12×5 = 60 calls.
        /// </summary>
        public void RollUp() {
            enemyState = EnemyState.standing;
            frameDelay--;
            if (frameDelay <= 0) {
                moveFrame += 1;
                frameDelay = 5;
                if (moveFrame > 11) {
                    moveFrame = 0;
                    rolling = false;
                    ballForm = true;
                    ballTimer = 200;
                }
            }
            // Keeps the passive branch from rolling a new moveState right after the roll ends.
            currentlyInMoveState = true;
        }

        public void Unroll() {
            // Clearing ballForm on the first call makes the unfurl sound play once, and switches
            // the sprite from the ball cell to the unroll cells.
            if (ballForm) {
                ballForm = false;
                Sound.PlaySoundEvent(soundObject, "scorpadillo_unfurl");
            }
            enemyState = EnemyState.standing;
            frameDelay--;
            if (frameDelay <= 0) {
                moveFrame += 1;
                frameDelay = 5;
                // The enemy becomes knockable and stunnable again only once the unroll finishes.
                // The 350-tick cooldown then blocks an immediate re-roll from the next hit.
                if (moveFrame > 11) {
                    moveFrame = 0;
                    unrolling = false;
                    canBeKnockbacked = true;
                    canBeStunned = true;
                    ballCooldown = 350;
                }
            }
            currentlyInMoveState = true;
        }

        public override void Move(int mapWidth) {
            base.Move(mapWidth);
            // Straight-line distance between the two vital box centers; 1700 is the chase limit
            // below.
            float dis = Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y), new Vector2(vitalRec.Center.X, vitalRec.Center.Y));
            // During the ball hold, knockback and stun are forced off every tick and Move returns
            // early, so the enemy neither walks nor attacks. When the timer reaches 0, unrolling
            // is set and the next call enters Unroll.
            if (ballTimer > 0) {
                canBeKnockbacked = false;
                canBeStunned = false;
                ballTimer--;
                if (ballTimer <= 0) {
                    unrolling = true;
                }
                return;
            }
            if (unrolling == true) {
                Unroll();
                return;
            }
            // RollUp does not return, but the else chain still skips all walking and attacking
            // while rolling.
            if (rolling) {
                RollUp();
            }
            else if ((hostile == false || dis > 1700 || verticalDistanceToTarget > 350 || IsAbovePlayer(true)) && knockedBack == false && enemyState != EnemyState.attacking) {
                //Passive
                if (currentlyInMoveState == false) {
                    // A new idle or walk choice is rolled only when the previous one expired.
                    // Next(0, 3) yields 0, 1 or 2, and the duration is 10–199 ticks.
                    moveState = Game1.randomNumberGen.Next(0, 3);
                    moveTimer = Game1.randomNumberGen.Next(10, 200);
                    moveFrame = 0;
                }

                if (moveState == 0) {
                    enemyState = EnemyState.standing;
                    frameDelay--;
                    if (frameDelay == 0) {
                        moveFrame += 1;
                        frameDelay = 5;
                    }
                    if (moveFrame > 8)
                        moveFrame = 0;
                    currentlyInMoveState = true;
                    moveTimer--;

                }
                else if (moveState == 1) {
                    facingRight = true;
                    enemyState = EnemyState.moving;
                    if (currentlyInMoveState == false)
                        moveFrame = 0;
                    frameDelay--;
                    if (frameDelay == 0) {
                        moveFrame += 1;
                        frameDelay = 3;
                    }
                    if (moveFrame > 5)
                        moveFrame = 0;
                    currentlyInMoveState = true;
                    moveTimer--;
                    // This stops stepping right once position.X passes mapWidth - 6.
                    if (position.X <= mapWidth - 6)
                        position.X += enemySpeed;
                }
                else if (moveState == 2) {
                    facingRight = false;
                    enemyState = EnemyState.moving;
                    if (currentlyInMoveState == false)
                        moveFrame = 0;
                    frameDelay--;
                    if (frameDelay == 0) {
                        moveFrame += 1;
                        frameDelay = 3;
                    }
                    if (moveFrame > 5)
                        moveFrame = 0;
                    currentlyInMoveState = true;
                    moveTimer--;
                    // Because of the +150 offset, left steps continue until position.X drops below
                    // -144.
                    if (position.X + 150 >= 6)
                        position.X -= enemySpeed;
                }

                // Clearing the flag makes the next passive call pick a fresh state.
                if (moveTimer <= 0)
                    currentlyInMoveState = false;
            }
            else {
                // Checked in order: approach while out of range and cooling down, then idle in
                // place when in range and cooling down, then start a sting when ready and in
                // range, then approach when ready but out of range, and finally continue a sting
                // already in progress.
                if (hostile == true && dis <= 1700 && knockedBack == false) {
                    if (horizontalDistanceToTarget > meleeRange && knockedBack == false && enemyState != EnemyState.attacking && attackCooldown > 0) {
                        MoveTowardPlayer(mapWidth);
                    }
                    else if (attackCooldown > 0 && knockedBack == false && enemyState != EnemyState.attacking) {
                        enemyState = EnemyState.standing;
                        frameDelay--;
                        if (frameDelay == 0) {
                            moveFrame += 1;
                            frameDelay = 4;
                        }
                        if (moveFrame > 6)
                            moveFrame = 0;
                        currentlyInMoveState = true;
                        moveTimer--;
                    }
                    else if (attackCooldown <= 0 && knockedBack == false && horizontalDistanceToTarget <= meleeRange && enemyState != EnemyState.attacking) {
                        // The 200×100 sting box goes on the player's side. For example, with
                        // vitalRec.X 500 it spans x 350–550 facing left, or x 610–810 facing
                        // right.
                        if (player.VitalRec.Center.X < vitalRec.Center.X) {
                            facingRight = false;
                            attackRec = new Rectangle(vitalRec.X - 150, vitalRec.Y - 20, 200, 100);
                        }
                        else {
                            attackRec = new Rectangle(vitalRec.X + 110, vitalRec.Y - 20, 200, 100);
                            facingRight = true;
                        }
                        // Resetting here lets Attack count its 3-tick frame delay from a known
                        // start.
                        moveFrame = 0;
                        frameDelay = 5;
                        enemyState = EnemyState.attacking;
                        Sound.PlaySoundEvent(soundObject, "scorpadillo_attack");
                    }
                    else if (horizontalDistanceToTarget > meleeRange && enemyState != EnemyState.attacking) {
                        MoveTowardPlayer(mapWidth);
                    }
                    else if (enemyState == EnemyState.attacking) {
                        Vector2 knockVel;
                        if (facingRight)
                            knockVel = new Vector2(10, -5);
                        else
                            knockVel = new Vector2(-10, -5);
                        // The knockback points away from the scorpadillo and slightly upward.
                        Attack(stabDamage, knockVel);
                    }
                }
            }
        }

        /// <summary>
        /// Walks like the passive branches, but the direction follows the player's vital center,
        /// and it uses the same map-edge limits.
        /// </summary>
        public void MoveTowardPlayer(int mapWidth) {
            if (player.VitalRec.Center.X < vitalRec.Center.X) {
                facingRight = false;
                enemyState = EnemyState.moving;
                if (currentlyInMoveState == false)
                    moveFrame = 0;
                frameDelay--;
                if (frameDelay == 0) {
                    moveFrame += 1;
                    frameDelay = 3;
                }
                if (moveFrame > 5)
                    moveFrame = 0;
                currentlyInMoveState = true;
                moveTimer--;
                if (position.X + 150 >= 6)
                    position.X -= enemySpeed;
            }
            else {
                facingRight = true;
                enemyState = EnemyState.moving;
                if (currentlyInMoveState == false)
                    moveFrame = 0;
                frameDelay--;
                if (frameDelay == 0) {
                    moveFrame += 1;
                    frameDelay = 3;
                }
                if (moveFrame > 5)
                    moveFrame = 0;
                currentlyInMoveState = true;
                moveTimer--;
                if (position.X <= mapWidth - 6)
                    position.X += enemySpeed;
            }
        }

        /// <summary>
        /// Advances attackFrame once per 3 calls. Every call from frame 8 through 12 invokes
        /// CheckHitPlayer. The final argument is 40% of damage, for example 250 → 100 or 170 → 68.
        /// </summary>
        public override void Attack(int damage, Vector2 kb) {
            base.Attack(damage, kb);

            moveFrame = 0;
            enemyState = EnemyState.attacking;
            frameDelay--;
            if (frameDelay == 0) {
                attackFrame += 1;
                frameDelay = 3;
            }
            if (attackFrame > 7) {
                CheckHitPlayer(attackRec, damage, level, kb, 3, 2, 2, 3, 0.4f, 0, 600, 0, 0, chanceOfPoison, (int)(damage * 0.4f));
            }

            // A completed sting sets an 80-tick cooldown and clears the hit box, so a stale
            // attackRec cannot hit later.
            if (attackFrame > 12) {
                attackFrame = 0;
                attackCooldown = 80;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle(0, 0, 0, 0);
                moveFrame = 0;
            }
            currentlyInMoveState = true;

            // Knockback cancels the sting with a longer 120-tick cooldown, which matches
            // StopAttack.
            if (knockedBack == true) {
                attackFrame = 0;
                attackCooldown = 120;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle(0, 0, 0, 0);
            }
        }


        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false) {
            // Integer division in ball form, so 257 becomes 25 and any hit under 10 does no
            // damage. The reduced value is what reaches the base class.
            if (ballForm) {
                Sound.PlaySoundEvent(soundObject, "scorpadillo_hit_armor_layer");
                damage = damage / 10;
            }
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
            // The first hit turns a passive enemy hostile, starting from passiveAttackCooldown
            // rather than an immediate sting.
            if (hostile == false) {
                attackCooldown = passiveAttackCooldown;
                hostile = true;
            }

            // Any hit outside the roll cycle and cooldown starts a new curl, even one taken
            // mid-sting or while not in ball form.
            bool canBecomeScorpadillo = true;
            if (rolling == true || unrolling == true || ballForm == true || ballCooldown > 0) {
                canBecomeScorpadillo = false;
            }
            if (canBecomeScorpadillo) {
                Sound.PlaySoundEvent(soundObject, "scorpadillo_unfurl");
                rolling = true;
            }
        }

        public override void StopAttack() {
            base.StopAttack();
            attackFrame = 0;
            // Uses the same reset as the knockback cancel in Attack, including the 120-tick
            // cooldown.
            attackCooldown = 120;
            enemyState = EnemyState.standing;
            currentlyInMoveState = false;
            attackRec = new Rectangle(0, 0, 0, 0);
        }

        public override void DrawHealthBar(SpriteBatch s) {
            // The bar shows only after damage. Its x is offset by ±25 by facing, and the fill is
            // inset 2 px inside the box.
            if (health < maxHealth) {
                healthBoxRec.Y = vitalRec.Y - 20;
                healthBarRec.Y = vitalRec.Y - 18;
                if (facingRight) {
                    healthBoxRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 + 25;
                    healthBarRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 + 25 + 2;
                }
                else {
                    healthBoxRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 - 25;
                    healthBarRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 - 25 + 2;
                }
                s.Draw(healthBack, healthBoxRec, Color.White);
                // Above half health, green stays 1 and red rises: with max 3300 and health 2475,
                // red is 0.25. At or below half, red is 1 and green falls: health 825 gives green
                // 0.5.
                if (health > maxHealth / 2) {
                    greenColor = 1;
                    redColor = 1 - ((float)health / (float)maxHealth);
                }
                else {
                    redColor = 1;
                    greenColor = (float)health / ((float)maxHealth / 2);
                }
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));
                // A 40% gray pass is drawn over the tinted fill to darken it.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * .4f);
                //Nameplate
                float stringWidth = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                // Centers the outlined name over the health box, 27 px above it.
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - stringWidth / 2), healthBoxRec.Y - 25 - 2, Color.Black, Color.White, 1f);
            }
        }

        public override void CheckWalkCollisions(int damage, Vector2 knockback) {
            base.CheckWalkCollisions(damage, knockback);
        }

        public override void DropItem() {
            // While health is above zero, r is fixed at 15, giving a leg and no shell. On death r
            // is 0–100 inclusive.
            base.DropItem();
            int r;
            //Regular drop
            if (health > 0)
                r = 15;
            else
                r = Game1.randomNumberGen.Next(0, 100 + 1);


            // Only r == 0 gives the shell, about 1 in 101. It then rerolls, so the leg chance
            // becomes 50/101; without the shell, r 1–49 gives a leg, which is 49/101.
            if (r < 1) {
                currentMap.Drops.Add(new EnemyDrop(new ScorpadilloShell(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                r = Game1.randomNumberGen.Next(0, 100 + 1); //Second roll for legs
            }
            //Second Chance
            if (r < 50) {
                currentMap.Drops.Add(new EnemyDrop("Scorpadillo Leg", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }

        /// <summary>
        /// Loops the standing cells 0–8 at one frame per 5 calls, with no movement or attack logic.
        /// </summary>
        public override void CutsceneStand() {
            enemyState = EnemyState.standing;
            frameDelay--;
            if (frameDelay == 0) {
                moveFrame += 1;
                frameDelay = 5;
            }
            if (moveFrame > 8)
                moveFrame = 0;
        }
    }
}
