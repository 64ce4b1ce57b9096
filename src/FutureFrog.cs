/*
 * Drives one frog enemy from spawn to defeat. The constructor picks a stat table for the
 * difficulty tier and randomly picks a normal or vertical sprite variant. Update runs each tick:
 * it counts the attack cooldown down and calls Move, which either wanders or chases and punches
 * the player. Attack advances the punch animation and applies damage only in a few middle frames,
 * while TakeHit turns the frog hostile and picks a flinch frame. GetSourceRectangle maps the
 * shared counters (moveFrame, attackFrame, frameDelay, flinchNum) and enemyState onto a sheet of
 * 392x414 frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Drawing;

using Color = Microsoft.Xna.Framework.Color;
using Rectangle = Microsoft.Xna.Framework.Rectangle;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Console = System.Console;

namespace CynoNix
{
    public class FutureFrog : Enemy
    {
        /// <summary>
        /// Set to 0 or 1 on every hit; it picks one of two flinch frames, at x 1568 or 1960 on the
        /// sheet.
        /// </summary>
        int flinchNum;
        float floatCycle;

        /// <summary>
        /// True for the vertical sprite variant, which uses other sheet rows and a narrower, taller
        /// punch box; fixed once in the constructor.
        /// </summary>
        bool vertical;

        /// <summary>
        /// Compared with horizontalDistanceToTarget in Move, so the player's vertical offset does
        /// not affect whether a punch can start.
        /// </summary>
        int meleeRange = 150;
        /// <summary>
        /// 45 stays in effect only for tiers that the constructor's switch does not list; every
        /// listed tier overrides it.
        /// </summary>
        int punchDamage = 45;

        /// <summary>
        /// The base constructor always gets EnemyLevel.ten, and the requested tier is stored
        /// afterwards; the switch then overwrites the stats for the four tiers it knows. Any other
        /// tier keeps whatever the base set plus the field defaults here.
        /// </summary>
        public FutureFrog(Vector2 pos, string name, Game1 g, ref Player play, MapClass cur, int maxHeightDistance, EnemyLevel enemyLevel = EnemyLevel.basic)
            : base(pos, name, g, ref play, cur, EnemyLevel.ten)
        {
            this.enemyLevel = enemyLevel;
            // maxHealth equals the starting health in every case, so the health bar stays hidden
            // until the first hit.
            switch (enemyLevel)
            {
                case EnemyLevel.basic:
                    health = 4100;
                    maxHealth = 4100;
                    level = 24;
                    experienceGiven = 780;
                    tolerance =190;
                    maxHealthDrop = 15;
                    moneyToDrop = 1.3f;
                    punchDamage = 330;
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
                    health = 10500;
                    maxHealth = health;
                    level = 32;
                    experienceGiven = 1200;
                    tolerance = 350;
                    maxHealthDrop = 30;
                    moneyToDrop = 2.39f;
                    punchDamage = 750;
                    break;
                case EnemyLevel.twentyFive:
                    health = 5500;
                    maxHealth = 5500;
                    level = 25;
                    experienceGiven = 1500;
                    tolerance = 200;
                    maxHealthDrop = 20;
                    moneyToDrop = 3.05f;
                    punchDamage = 550;
                    break;
            }
            // The collision box is exactly one sprite frame in size, 392 by 414.
            rec = new Rectangle((int)position.X, (int)position.Y, 392, 414);
            currentlyInMoveState = false;
            // Only the 66 by 95 size matters here, because UpdateRectangles moves X and Y every
            // frame; the punch boxes in Move are offset from this width.
            vitalRec = new Rectangle(197, 84, 66, 95);
            enemySpeed = 4;

            // Random.Next(n) returns 0 to n-1 and throws for a negative n, so maxHeightDistance
            // must not be negative. Any value of 90 or below picks the vertical variant; for
            // example, a maxHeightDistance of 60 always gives vertical.
            distanceFromFeetToBottomOfRectangle = Game1.randomNumberGen.Next(maxHeightDistance);
            if (distanceFromFeetToBottomOfRectangle <= 90)
            {
                vertical = true;
            }

            UpdateNameAndLevelString();

            // Used in the left map bound in Move and MoveTowardPlayer: with 177, position.X may
            // fall as low as -151 before leftward movement stops.
            rectanglePaddingLeftRight = 177;
        }

        /// <summary>
        /// Frames are 392 wide and 414 tall. A flinch overrides every state, and standing and
        /// moving share the same two-frame walk cycle. A state not listed returns an empty
        /// rectangle.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            if (isStunned || knockedBack)
            {
                // 1568 is four frame widths, so flinchNum 0 or 1 selects the fifth or sixth frame
                // of the top row.
                return new Rectangle(1568 + (flinchNum * 392), 0, 392, 414);
            }

            if (!vertical)
            {
                switch (enemyState)
                {
                    case EnemyState.standing:
                    case EnemyState.moving:
                        // moveFrame only cycles 0 and 1, so the walk frames sit at x 0 and 392.
                        return new Rectangle(392 * moveFrame, 0, 392, 414);
                    case EnemyState.attacking:
                        // The 20 punch frames take two rows of ten; for example, attackFrame 13
                        // maps to x 1176 on row y 828.
                        if (attackFrame < 10)
                        {
                            return new Rectangle(392 * attackFrame, 414, 392, 414);
                        }
                        else
                        {
                            return new Rectangle(392 * (attackFrame - 10), 828, 392, 414);
                        }

                    default:
                        break;
                }
            }
            else
            {
                switch (enemyState)
                {
                    case EnemyState.standing:
                    case EnemyState.moving:
                        // The vertical walk frames follow the normal ones on the top row, at x 784
                        // and 1176.
                        return new Rectangle((392 * moveFrame) + 784, 0, 392, 414);
                    case EnemyState.attacking:
                        if (attackFrame < 10)
                        {
                            // The vertical punch uses rows 1242 and 1656, three and four frame
                            // heights down, so it sits below the normal punch rows.
                            return new Rectangle(392 * attackFrame, 1242, 392, 414);
                        }
                        else
                        {
                            return new Rectangle(392 * (attackFrame - 10), 1656, 392, 414);
                        }

                }
            }

            return new Rectangle(0,0,0,0);
        }

        public override void Update(int mapwidth)
        {
            // The base update runs first, so respawning and stun state are current before this
            // tick's movement.
            base.Update(mapwidth);

            if (!respawning && !isStunned)
            {
                if (hostile)
                {
                    // The cooldown counts down only while hostile, so a passive frog never builds
                    // up a ready punch; it can go negative, and Move only checks for values of
                    // zero or less.
                    attackCooldown--;
                }

                // While hitPauseTimer is positive, the frog freezes in place, but the cooldown
                // still keeps counting down.
                if (hitPauseTimer <= 0)
                {
                    Move(mapwidth);
                }
            }
        }

        public override void UpdateRectangles()
        {
            base.UpdateRectangles();

            // The body sits at a different offset in the left-facing and right-facing frames, so
            // the hit box shifts by 10 pixels when the frog turns.
            if (facingRight)
            {
                vitalRec.X = rec.X + 168;
            }
            else
            {
                vitalRec.X = rec.X + 158;
            }

            vitalRec.Y = rec.Y + 54;

            // Shares the vital box's position and size, so defeat detection uses the same area
            // that takes hits.
            deathRec = vitalRec;
        }

        public override void Move(int mapWidth)
        {

            base.Move(mapWidth);

            float playerVitalCenterX = player.VitalRec.Center.X;
            float playerVitalCenterY = player.VitalRec.Center.Y;
            // The distance is measured between the centres of the two vital boxes, not between the
            // frogs' positions.
            float distanceFromPlayer = Vector2.Distance(new Microsoft.Xna.Framework.Vector2(playerVitalCenterX, playerVitalCenterY), new Vector2(vitalRec.Center.X, vitalRec.Center.Y));
            
            ///
            /// Check for walk  or aggro state
            /// 
            if (((!hostile) || distanceFromPlayer > (1700) || verticalDistanceToTarget > 350) && (!knockedBack && enemyState!= EnemyState.attacking))
            {
                #region Move Randomly
                // A new random behaviour is picked only after the previous one's timer runs out:
                // stand, walk right or walk left (Next(0, 3) gives 0 to 2), lasting 10 to 199
                // ticks.
                if (!currentlyInMoveState)
                {
                    moveState = Game1.randomNumberGen.Next(0, 3);
                    moveTimer = Game1.randomNumberGen.Next(10, 200);
                    moveFrame = 0;
                }

                switch (moveState)
                {
                    //Standing Still
                    case 0:
                        enemyState = EnemyState.standing;

                        // The walk animation advances one frame every 5 ticks and wraps at 2, so a
                        // full cycle takes 10 ticks.
                        frameDelay--;

                        if (frameDelay == 0)
                        {
                            moveFrame++;
                            frameDelay = 5;
                        }

                        if (moveFrame > 1)
                        {
                            moveFrame = 0;
                        }

                        currentlyInMoveState = true;
                        moveTimer--;
                        break;
                    //Move Right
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

                        if (moveFrame > 1)
                        {
                            moveFrame = 0;
                        }

                        currentlyInMoveState = true;
                        moveTimer--;

                        // This stops rightward movement once position.X passes mapWidth - 6; it
                        // does not check the width of the frog's rectangle.
                        if (position.X <= mapWidth - 6)
                        {
                            position.X += enemySpeed;

                        }
                        break;
                    //Move Left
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

                        if (moveFrame > 1)
                        {
                            moveFrame = 0;
                        }

                        currentlyInMoveState = true;
                        moveTimer--;

                        if (position.X + rectanglePaddingLeftRight - 20 >= 6)
                        {
                            position.X -= enemySpeed;
                        }

                        break;

                    default:
                        break;
                }

                // Clearing the flag makes the next call roll a new move state and timer.
                if (moveTimer <= 0)
                {
                    currentlyInMoveState = false;
                }

                #endregion
            }

            ///If the player is aggroing this mob and is within 1700 of it.
            else if (hostile && distanceFromPlayer <= 1700 && !knockedBack)
            {
                // The branches are checked in order. The frog chases while out of range with its
                // cooldown running, idles while in range with its cooldown running, starts a punch
                // when the cooldown is spent and the player is in range, chases when the cooldown
                // is spent but the player is out of range, and otherwise keeps playing an ongoing
                // punch.
                if (horizontalDistanceToTarget > meleeRange && !knockedBack && enemyState != EnemyState.attacking && attackCooldown > 0)
                {
                    MoveTowardPlayer(mapWidth);
                }
                else if (attackCooldown > 0 && !knockedBack && enemyState != EnemyState.attacking)
                {
                    enemyState = EnemyState.standing;

                    frameDelay--;

                    if (frameDelay == 0)
                    {
                        moveFrame++;
                        frameDelay = 5;
                    }

                    if (moveFrame > 1)
                    {
                        moveFrame = 0;
                    }

                    currentlyInMoveState = true;
                    moveTimer--;
                }
                else if (attackCooldown <= 0 && !knockedBack && horizontalDistanceToTarget <= meleeRange && enemyState != EnemyState.attacking)
                {
                    // The punch box overlaps the vital box by 15 pixels and extends past it.
                    // Facing left in the normal variant, it spans vitalRec.X - 155 to vitalRec.X +
                    // 15; facing right, it starts at vitalRec.X + 51, which is the width of 66
                    // minus 15.
                    if (player.VitalRec.Center.X < vitalRec.Center.X)
                    {
                        facingRight = false;


                        if (!vertical)
                        {
                            attackRec = new Rectangle(vitalRec.X - 155, vitalRec.Y, 170, 100);
                        }
                        else
                        {
                            attackRec = new Rectangle(vitalRec.X - 85, vitalRec.Y + 35, 110, 148);
                        }

                    }
                    else
                    {
                        if (!vertical)
                        {
                            attackRec = new Rectangle(vitalRec.X + vitalRec.Width - 15, vitalRec.Y, 170, 100);
                        }
                        else
                        {
                            attackRec = new Rectangle(vitalRec.X + vitalRec.Width - 20, vitalRec.Y + 35, 110, 148);
                        }

                        facingRight = true;
                    }



                    // This tick only starts the punch and plays the sound. Attack is first called
                    // on the next tick through the attacking branch below, and frameDelay of 5
                    // makes its first frame step exactly five calls later.
                    moveFrame = 0;
                    frameDelay = 5;
                    enemyState = EnemyState.attacking;
                    PlaySound("frog_melee");
                }
                else if (horizontalDistanceToTarget > meleeRange && enemyState != EnemyState.attacking)
                {
                    MoveTowardPlayer(mapWidth);
                }
                else if (enemyState == EnemyState.attacking)
                {
                    Vector2 knockbackDirection;
                    if (facingRight)
                    {
                        // The player is knocked 20 to the side the frog faces and 5 upward, since
                        // negative Y points up in screen coordinates.
                        knockbackDirection = new Vector2(20, -5);
                    }
                    else
                        knockbackDirection = new Vector2(-20, -5);

                    Attack(punchDamage, knockbackDirection);
                }
            }
        }

        /// <summary>
        /// Works the same way as the left and right wandering steps, but the direction comes from
        /// the player's vital centre. Being exactly level with the player counts as the player
        /// being to the right.
        /// </summary>
        public override void MoveTowardPlayer(int mapWidth)
        {
            if (player.VitalRec.Center.X < vitalRec.Center.X)
            {
                //Move Left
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

                if (moveFrame > 1)
                {
                    moveFrame = 0;
                }

                currentlyInMoveState = true;
                moveTimer--;

                if (position.X +rectanglePaddingLeftRight- 20 >= 6)
                {
                    position.X -= enemySpeed;
                }
            }
            else
            {
                //Move Right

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

                if (moveFrame > 1)
                {
                    moveFrame = 0;
                }

                currentlyInMoveState = true;
                moveTimer--;

                if (position.X <= mapWidth - 6)
                {
                    position.X += enemySpeed;
                }
            }
        }

        /// <summary>
        /// Called once per tick while attacking. attackFrame steps every 5 calls, so the 20-frame
        /// punch takes about 100 ticks.
        /// </summary>
        public override void Attack(int damage, Vector2 kb)
        {
            base.Attack(damage, kb);

            enemyState = EnemyState.attacking;

            frameDelay--;

            if (frameDelay == 0)
            {
                attackFrame++;
                frameDelay = 5;
            }

            // The hit check runs only while attackFrame is 4, 5 or 6, which is about 15 ticks in
            // the middle of the swing.
            if (attackFrame > 3 && attackFrame < 7)
            {
                CheckHitPlayer(attackRec, damage, this.level, kb);
            }
 

            // After the last frame, the cooldown is reset to 80 ticks and the punch box is
            // emptied, so no hit can land outside a punch.
            if (attackFrame >= 20)
            {
                attackFrame = 0;
                attackCooldown = 80;
                enemyState = EnemyState.standing;
                attackRec = new Rectangle(0, 0, 0, 0);
                moveFrame = 0;
            }

            // Keeping the flag set stops the wandering logic from rolling a new move state
            // straight after a punch ends.
            currentlyInMoveState = true;

        }

        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);

            // Only the first hit on a passive frog sets its cooldown and makes it hostile; later
            // hits leave the cooldown alone.
            if (hostile == false)
            {
                this.attackCooldown = fullAttackCooldown;
                this.hostile = true;
            }


            // Random.Next(2) gives 0 or 1, read by GetSourceRectangle while the frog is stunned or
            // knocked back.
            flinchNum = Game1.randomNumberGen.Next(2);
        }

        public override void StopAttack()
        {
            base.StopAttack();

            attackFrame = 0;
            // An interrupted punch is followed by a longer wait, 120 ticks instead of the 80 after
            // a finished punch. Clearing currentlyInMoveState makes the frog pick a new wandering
            // choice.
            attackCooldown = 120;
            enemyState = EnemyState.standing;
            this.currentlyInMoveState = false;
            attackRec = new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch s)
        {


            base.Draw(s);
        }

        public override void DrawHealthBar(SpriteBatch s)
        {
            // The bar is drawn only after the frog has taken damage, and it follows the vital box;
            // it is shifted 5 pixels toward the side the frog faces.
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 70;
                healthBarRec.Y = vitalRec.Y - 68;

                if (facingRight)
                {
                    healthBoxRec.X = vitalRec.X + (vitalRec.Width / 2) - (healthBack.Width / 2) + 5;
                    healthBarRec.X = vitalRec.X + (vitalRec.Width / 2) - (healthBack.Width / 2) + 5 + 2;
                }
                else
                {
                    healthBoxRec.X = vitalRec.X + (vitalRec.Width / 2) - (healthBack.Width / 2) - 5;
                    healthBarRec.X = vitalRec.X + (vitalRec.Width / 2) - (healthBack.Width / 2) - 5 + 2;
                }

                s.Draw(healthBack, healthBoxRec, Color.White);

                // Above half health, green stays full and red grows with lost health: 3000 of 4100
                // gives red of about 0.27. At half or below, red is full and green falls with
                // health: 1000 of 4100 gives green of about 0.49.
                if (health > maxHealth / 2)
                {
                    greenColor = 1f;
                    redColor = 1f - ((float)health / (float)maxHealth);
                }
                else
                {
                    redColor = 1f;
                    greenColor = (health / ((float)maxHealth / 2f));
                }

                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));
                // A 40% gray layer is drawn over the tinted fill with the same rectangles, which
                // dulls the colour.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * .4F);

                float nameWidth = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;

                // The name and level text is centred on the health box and drawn 27 pixels above
                // it, with a 1-pixel black outline around white text.
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel,
                    1, (int)(healthBoxRec.X + (healthBoxRec.Width / 2) - (nameWidth / 2)), (healthBoxRec.Y - 25) - 2,
                    Color.Black, Color.White);
            }
        }

        public override void CheckWalkCollisions(int damage, Vector2 knockback)
        {
            base.CheckWalkCollisions(damage, knockback);
        }

        public override void DropItem()
        {
            base.DropItem();

            // A frog that is still alive always gets 15, which skips the equipment roll but still
            // passes the frog-legs check. A defeated frog rolls 0 to 100, so equipment drops on 0
            // or 1, which is 2 chances in 101.
            int gunChance = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 100 + 1);
            if (gunChance < 2)
            {
                int num = Game1.randomNumberGen.Next(4);

                if (num == 0)
                {
                    currentMap.Drops.Add(new EnemyDrop(new PersonalSatelliteDish(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (num == 1)
                {
                    currentMap.Drops.Add(new EnemyDrop(new RobotSuit(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (num == 2)
                {
                    currentMap.Drops.Add(new EnemyDrop(new RobotHands(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else
                {
                    currentMap.Drops.Add(new EnemyDrop(new SpaceHelmet(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }

                // After an equipment drop, the value is rolled again, so the frog-legs check that
                // follows is a fresh 75-in-101 chance.
                gunChance = Game1.randomNumberGen.Next(0, 100 + 1);
            }
            if (gunChance < 75)
            {
                // The loop bound is drawn again on every pass. The first pass always runs, and a
                // second runs when the new draw is 2, so the frog drops one or two legs with equal
                // odds.
                for (int i = 0; i < Game1.randomNumberGen.Next(1, 3); i++)
                {
                    currentMap.Drops.Add(new EnemyDrop("Frog Legs", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
            }

            // Organs drop only on the Biology101 map, whether or not the frog died. With the bound
            // redrawn each pass, one organ drops with odds of 1/3, two with 4/9 and three with
            // 2/9.
            if (currentMap is Biology101)
            {
                for (int i = 0; i < Game1.randomNumberGen.Next(1, 4); i++)
                {
                    currentMap.Drops.Add(new EnemyDrop("Miscellaneous Organs", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
            }
        }
    }
}
