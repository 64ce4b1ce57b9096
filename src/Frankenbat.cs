/*
 * Drives a flying enemy that roams at random while calm and flees from the player once hit,
 * dropping pooled bomb projectiles onto the map the whole time. Each frame Update calls Move,
 * which either runs the panic branch through RunAway and RunInOtherDirection or picks timed random
 * hover moves. TakeHit starts the shared hostile state, and both branches feed Poop with a
 * different cooldown rate. Drawing shifts the sprite, hit box, bombs and health bar up by the same
 * random heightOffset. DropItem rolls tier-dependent equipment and then crafting materials.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;


namespace CynoNix
{
    public class Frankenbat : Enemy
    {
        int standState; // stand / hover state for the bat
        /// <summary>
        /// Only applied when a hit lands on a calm bat; hits while already hostile do not refresh
        /// it.
        /// </summary>
        int maxHostileCooldown = 180; // how long the bat stays hostile after being hit
        /// <summary>
        /// Counts down in Move; while it is above zero and the bat is hostile, the bat keeps
        /// fleeing even when the player is more than 600 pixels away.
        /// </summary>
        int runAwayTimer; // runs awway if its less than zero
        int hostileCooldown; // ticks down every frame until reaches 0 and then the bat isnt hostile anymore
        int attackCooldownReducer; // if you stay in range, your attack cooldown will also tick down, otherwise long intervals of poop
        int bombDamage; // bomb damage
        public bool hitWallWhileFleeing; // hit a wall while fleeing
        public bool runLeft;  // while fleeing run left -- runRight and runLeft false at the same time is possible because of the way the AI framkenbat is designed 
        public bool runRight; // while fleeing run right
        public bool stayStillIfNotHostile; // hover doesnt move much if not angered
        /// <summary>
        /// True only while the flee branch of Move is running; it selects the second sprite row and
        /// gates the panic start and end sounds.
        /// </summary>
        public bool panicked;

        /// <summary>
        /// Locks the current flee direction for this many frames before RunAway lets
        /// RunInOtherDirection choose again.
        /// </summary>
        public int runAwayChangeDirectionTimer;

        /// <summary>
        /// Fixed set of reusable bombs; Poop only fires one that is currently dead, so at most 20
        /// can be live at once.
        /// </summary>
        public List<Poop> poopPool;

        /// <summary>
        /// Random vertical lift applied to the drawn sprite, vitalRec, bomb spawn point and health
        /// bar so they all line up.
        /// </summary>
        int heightOffset;

        public Frankenbat(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel enemyLevel = EnemyLevel.basic, int minHeightOffset = 100, int maxHeightOffset = 250)
            : base(pos, type, g, ref play, cur, CynoNix.Enemy.EnemyLevel.ten)
        {
            // The requested tier is stored after the base constructor runs and drives both this
            // stat switch and the drop table; a tier with no case keeps whatever the base set.
            this.enemyLevel = enemyLevel;
            switch (enemyLevel)
            {
                // Basic and twenty share the same stats.
                case Enemy.EnemyLevel.basic:
                case Enemy.EnemyLevel.twenty:
                    health = 8500;
                    maxHealth = health;
                    level = 27;
                    experienceGiven = 950;
                    // drop
                    maxHealthDrop = 20;
                    moneyToDrop = 1.85f;//185

                    // mechanics
                    tolerance = 210;
                    fullAttackCooldown = 200; // cooldown between bombs
                    bombDamage = 700;
                    break;
                case Enemy.EnemyLevel.thirty:
                    health = 9700;
                    maxHealth = 9700;
                    level = 30;
                    experienceGiven = 1050;
                    // tolerance / cooldown
                    tolerance = 250;
                    // drop
                    maxHealthDrop = 25;
                    moneyToDrop = 2.58f; // 258

                    // mechanics
                    bombDamage = 850;
                    break;
                case Enemy.EnemyLevel.ch4Tier1:
                    health = 14500;
                    maxHealth = 14500;
                    level = 34;
                    experienceGiven = 1050;
                    // drop
                    maxHealthDrop = 35;
                    moneyToDrop = 3.85f;//385

                    // mechanics
                    tolerance = 250;
                    fullAttackCooldown = 200; // cooldown between bombs
                    bombDamage = 830;
                    break;
                case Enemy.EnemyLevel.ch4Tier3:
                    health = 19500;
                    maxHealth = 19500;
                    level = 36;
                    experienceGiven = 1750;
                    // drop
                    maxHealthDrop = 30;
                    moneyToDrop = 3.85f;//385

                    // mechanics
                    tolerance = 320;
                    fullAttackCooldown = 200; // cooldown between bombs
                    bombDamage = 1230;
                    break;
            }

            // 421x272 is one sprite-sheet cell, matching the frame size used in
            // GetSourceRectangle.
            rec = new Rectangle((int)this.position.X, (int)position.Y, 421, 272);
            this.currentlyInMoveState = false;

            enemySpeed = 6;

            // The damageable area is much smaller than the 421x272 sprite cell; UpdateRectangles
            // positions it inside the cell each frame.
            vitalRec = new Rectangle(rec.X, rec.Y, 115, 142); // for dying

            enemyTags.Add(EnemyTag.flying);
            UpdateNameAndLevelString();

            distanceFromFeetToBottomOfRectangle = 0; // its a height adjustment function 
            rectanglePaddingLeftRight = 200;

            // Base bomb interval read by Poop, which adds a random offset of -60 to 59 on every
            // reload, giving 180 to 299.
            fullAttackCooldown = 240;
            // poop is bomb
            poopPool = new List<Poop>();

            for (int i = 0; i < 20; i++) // 20 poop pool
            {
                poopPool.Add(new Poop());
            }

            // fidgeting
            heightOffset = Game1.randomNumberGen.Next(minHeightOffset, maxHeightOffset);

        }

        /// <summary>
        /// Picks the direction away from the player and only acts when that differs from the
        /// current heading, then locks it for 60 frames; if the bat is already heading away,
        /// nothing changes and the timer stays expired, so the check repeats every frame until the
        /// player crosses over.
        /// </summary>
        public void RunInOtherDirection()
        {
            if (player.VitalRec.Center.X < vitalRec.Center.X && !runRight)
            {
                runLeft = false;
                runRight = true;
                runAwayChangeDirectionTimer = 60;
            }
            else if (player.VitalRec.Center.X >= vitalRec.Center.X && !runLeft)
            {
                runAwayChangeDirectionTimer = 60;
                runRight = false;
                runLeft = true;
            }
        }

        /// <summary>
        /// Moves the fleeing bat at full speed in its current direction, with faster flapping than
        /// roaming, and flips it away from map edges when the player is close.
        /// </summary>
        public void RunAway(int mapWidth)
        {
            // The timer only lets the direction change once it has run out.
            if (runAwayChangeDirectionTimer <= 0)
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
                // full speed, still drops poop, still does walking animation
                enemyState = EnemyState.moving;

                if (!currentlyInMoveState)
                {
                    moveFrame = 0;
                }

                // frameDelay 4 here versus 5 when roaming, so the wings beat faster while fleeing;
                // the frame only advances when frameDelay lands exactly on zero, cycling 0 to 3
                // with a flap sound on frame 2.
                frameDelay--; // animation and gravity only happen after a delay, this is because the game runs at 0.0167 and is too much per frame

                if (frameDelay == 0)
                {
                    moveFrame++;
                    frameDelay = 4;
                    if (moveFrame == 2)
                        PlaySound("frankenbat_flap");
                    if (moveFrame > 3)
                    {
                        moveFrame = 0;
                    }
                }

                currentlyInMoveState = true;

                // Stops moving right once X passes mapWidth - 6.
                if (position.X <= mapWidth - 6)
                {
                    position.X += enemySpeed;// running away
                }
            }
            else  // run left
            {

                facingRight = false; 
                // full speed, still drops poop, still does walking animation
                enemyState = EnemyState.moving;

                if (!currentlyInMoveState)
                {
                    moveFrame = 0;
                }

                frameDelay--; // animation and gravity only happen after a delay, this is because the game runs at 0.0167 and is too much per frame

                if (frameDelay == 0)
                {
                    moveFrame++;
                    frameDelay = 4;
                    if (moveFrame == 2)
                        PlaySound("frankenbat_flap");
                    if (moveFrame > 3)
                    {
                        moveFrame = 0;
                    }
                }

                currentlyInMoveState = true;

                // Allows leftward movement until X drops below -244, letting part of the sprite
                // leave the map.
                if (position.X + 250 >= 6)
                {
                    position.X -= enemySpeed;// running away
                }
            }

            // Edge flips only apply when the player is within 250 pixels horizontally; they force
            // the opposite heading and lock it for 120 frames so the bat is not pinned against the
            // edge.
            if (horizontalDistanceToTarget < 250)
            {
                // Left edge: with padding 200 this triggers at X <= -200.
                if (position.X + rectanglePaddingLeftRight <= 0) // if at edge of map, run in other direction
                {
                    runRight = true;
                    runLeft = false;
                    runAwayChangeDirectionTimer = 120;
                }
                // Right edge: 421 - 200 means it triggers at X >= mapWidth - 221.
                if (position.X + rec.Width - rectanglePaddingLeftRight >= mapWidth) // if at edge of map, run in other direction
                {
                    runRight = false;
                    runLeft = true;
                    runAwayChangeDirectionTimer = 120;
                }
            }

        }

        /// <summary>
        /// The sheet holds three rows of 421x272 cells: row 0 for calm flight, row 1 (Y 272) for
        /// panic and row 2 (Y 544) for the single stunned cell; for example, panicked on moveFrame
        /// 2 selects (842, 272).
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            if (knockedBack || isStunned)
            {
                //stunned frame
                return new Rectangle(0, 544, 421, 272);
            }
            else
            {
                if (!panicked)
                {
                    //spritesheet only has 4 frames 
                    // 5th frame is stunned frame
                    return new Rectangle(421 * moveFrame, 0, 421, 272);
                }
                else
                {
                    return new Rectangle(421 * moveFrame, 272, 421, 272);
                }
            }
        }

        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);

            // No AI runs while respawning, stunned or paused by a hit, so all of Move's timers
            // also freeze.
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapwidth);
            }
        }

        public override void UpdateRectangles()
        {
            base.UpdateRectangles();

            if (!facingRight)
            {
                vitalRec.X = rec.X + 150;
            }
            else
            {
                vitalRec.X = rec.X + 150;
            }
            // Moves the hit box up by heightOffset to match the sprite drawn at rec.Y -
            // heightOffset; deathRec follows it.
            vitalRec.Y = rec.Y + 56 - heightOffset;
            deathRec = vitalRec;
        }

        /// <summary>
        /// Chooses between fleeing and calm roaming each frame; the flee branch returns early, so
        /// hostileCooldown only ticks down after the panic ends.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);

            if(runAwayTimer > 0)
            {
                runAwayTimer--;
            }

            if (hostile && !knockedBack)
            {
                // Flee triggers while the player is within 600 pixels, and runAwayTimer extends it
                // by at least 200 frames after the player leaves that range.
                if(horizontalDistanceToTarget < 600 || runAwayTimer > 0)
                {
                    if (!panicked)
                        PlaySound("frankenbat_panic_start");
                    panicked = true;
                    // The timer is only reloaded once it has expired, so a player who stays within
                    // 600 keeps renewing it every 200 frames.
                    if(runAwayTimer <= 0)
                    {
                        runAwayTimer = 200;
                    }
                    // Cooldown drops by 6 per frame while fleeing, so a 240 interval empties in 40
                    // frames instead of 240.
                    Poop(6);
                    this.enemySpeed = 6;
                    RunAway(mapWidth);
                    return;
                }
            }

            // Reaching this point means the flee branch did not run, so a panicked bat has just
            // calmed down.
            if (panicked)
                PlaySound("frankenbat_panic_end");

            panicked = false;
            enemySpeed = 4;

            // Calm bombing rate: 3 per frame for a hovering bat, 1 for a roaming one.
            if (stayStillIfNotHostile)
            {
                Poop(3);
            }
            else
            {
                Poop(1);
            }

            if (hostile)
            {
                // Hostility lasts 180 calm frames after a hit or after the flight ends, then the
                // bat stops fleeing.
                hostileCooldown--;
                if (hostileCooldown <= 0)
                {
                    hostile = false;
                }
            }

            // When the last move has finished, pick a new one: 0 stand, 1 right or 2 left, lasting
            // 10 to 199 frames.
            if (!currentlyInMoveState)
            {
                moveState = Game1.randomNumberGen.Next(0, 3);
                moveTimer = Game1.randomNumberGen.Next(10, 200);
                moveFrame = 0;
                // A calm hover bat always stands, so it only drifts once angered.
                if(!hostile && stayStillIfNotHostile)
                {
                    moveState = 0;
                }
            }

            switch (moveState)
            {
                //standing
                case 0:
                    enemyState = EnemyState.standing;
                    frameDelay--; // animation and gravity only happen after a delay, this is because the game runs at 0.0167 and is too much per frame

                    if (frameDelay == 0)
                    {
                        moveFrame++;
                        frameDelay = 5;
                        if (moveFrame == 2)
                            PlaySound("frankenbat_flap");
                        if (moveFrame > 3)
                        {
                            moveFrame = 0;
                        }
                    }

                    currentlyInMoveState = true;
                    moveTimer--; // only counts down when in a move state
                    break;
                case 1: // right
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
                        frameDelay = 5; // 5 = animation speed
                        if (moveFrame == 2)
                            PlaySound("frankenbat_flap");
                        if (moveFrame > 3)
                        {
                            moveFrame = 0;
                        }
                    }

                    currentlyInMoveState = true;
                    moveTimer--; // only counts down when in a move state

                    // Same edge limits as RunAway, but at the calm speed of 4.
                    if (position.X <= mapWidth - 6)
                    {
                        position.X += enemySpeed;
                    }
                    break;

                case 2: // left
                    facingRight = false; 
                    enemyState = EnemyState.moving;

                    if (!currentlyInMoveState)
                    {
                        moveFrame = 0;
                    }

                    frameDelay--; // animation and gravity only happen after a delay, this is because the game runs at 0.0167 and is too much per frame

                    if (frameDelay == 0)
                    {
                        moveFrame++;
                        frameDelay = 5; // 5 = animation speed
                        if (moveFrame == 2)
                            PlaySound("frankenbat_flap");
                        if (moveFrame > 3)
                        {
                            moveFrame = 0;
                        }
                    }

                    currentlyInMoveState = true;
                    moveTimer--; // only counts down when in a move state

                    if (position.X + 250 >= 6)
                    {
                        position.X -= enemySpeed;
                    }
                    break;
            }

            // Clearing this flag makes the next Move call pick a new random move.
            if (moveTimer <= 0)
            {
                currentlyInMoveState = false;
            }
        }

        /// <summary>
        /// Lowers the shared attackCooldown by the given rate and, when it reaches zero, reloads it
        /// with jitter and launches the first dead bomb from the pool. If no bomb is free, none is
        /// fired but the cooldown is still reset.
        /// </summary>
        public void Poop(int cooldownAmount)
        {
            attackCooldown -= cooldownAmount;
            if (attackCooldown <= 0)
            {
                attackCooldown = fullAttackCooldown + Game1.randomNumberGen.Next(-60, 60);
                foreach(Poop poop in poopPool)
                {
                    if (poop.dead)
                    {
                        PlaySound("frankenbat_poop");
                        // The spawn point is the sprite's horizontal center, lifted by
                        // heightOffset plus 80 so bombs come from the drawn body.
                        poop.SetUp(rec.Center.X, rec.Bottom - heightOffset - 80, new Vector2(0,1), bombDamage, new Vector2(5, -5), level, 60);
                        currentMap.Projectiles.Add(poop);
                        break;
                    }
                }
            }
        }

        public override void DrawHealthBar(SpriteBatch s)
        {
            // The bar is only shown once the bat has taken damage.
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 47; // 47
                healthBarRec.Y = vitalRec.Y - 45;

                s.Draw(healthBack, healthBoxRec, Color.White);   // draw back

                // Colour runs green to yellow to red: at 75% health red is 0.25 with full green,
                // and at 25% health red is full and green is 0.5.
                if (health > maxHealth / 2)
                {
                    greenColor = 1;
                    redColor = 1- ((float)health / (float)maxHealth);
                }

                else
                {
                    redColor = 1;
                    greenColor = ((float)health / (maxHealth / 2f));
                }

                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));

                // A translucent gray pass over the same bar dulls the colour.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * 0.4f);

                // The name and level text is centred over the health box by measuring its width.
                float len = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - len / 2), (int)(healthBoxRec.Y - 25 - 2), Color.Black, Color.White, 1);
            }
        }

        /// <summary>
        /// Applies the base hit, then makes a calm bat hostile for maxHostileCooldown frames; Move
        /// reads this to start the flight.
        /// </summary>
        public override void TakeHit(
            int damage,
            Vector2 kbvel,
            Rectangle collision,
            AttackType.AttackTypes skillType,
            AttackType.RangedOrMelee meleeOrRanged,
            bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
            if (!hostile)
            {
                hostile = true;
                hostileCooldown = maxHostileCooldown;
            }
        }

        /// <summary>
        /// Holds the bat standing during cutscenes and ends any panic, keeping the wing animation
        /// running without the flap sound.
        /// </summary>
        public override void CutsceneStand()
        {
            base.CutsceneStand();

            enemyState = EnemyState.standing;

            if (panicked)
                PlaySound("frankenbat_panic_end");

            panicked = false;

            frameDelay--; // animation and gravity only happen after a delay, this is because the game runs at 0.0167 and is too much per frame

            if (frameDelay == 0)
            {
                moveFrame++;
                frameDelay = 5; // 5 = animation speed
                if (moveFrame > 3)
                {
                    moveFrame = 0;
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            SpriteEffects spriteEffects = SpriteEffects.None;
            if (!facingRight)
            {
                spriteEffects = SpriteEffects.FlipHorizontally;
            }

            // The flip is done with SpriteEffects, so the sheet holds only right-facing frames;
            // the draw position is lifted by heightOffset.
            s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X, rec.Y - heightOffset), GetSourceRectangle(moveFrame), Color.White * alpha, 0, Vector2.Zero, 1f, spriteEffects, 0);


            // While burning, the same frame is drawn again tinted with the fire colour before the
            // burn effect itself.
            if (!burnManager.finished)
            {
                s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X, rec.Y - heightOffset),
                    GetSourceRectangle(moveFrame), burnManager.fireColor * alpha * burnManager.fireAlpha, 0, Vector2.Zero, 1f, spriteEffects, 0);
                burnManager.Draw(s);
            }

            // The health bar is hidden in theater mode and while the map's time is frozen.
            if (!Game1.theaterMode && currentMap.timeFreeze <= 0)
            {
                DrawHealthBar(s);
            }

            DrawStun(s);
            DrawPoison(s);
        }

        public override void DropItem()
        {
            base.DropItem();

            int r = 0;
            // A bat that is still alive always gets 15, which skips every equipment roll but
            // always passes the material roll below; a defeated bat rolls 0 to 100.
            r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            // Only the basic tier has the rare bone items, for rolls 0 to 2, with 3 to 14 giving
            // the stake; other tiers give the stake for any roll under 15.
            if (enemyLevel == EnemyLevel.basic)
            {
                // first equipment roll
                if (r < 3)
                {
                    int num = Game1.randomNumberGen.Next(3);
                    if (num == 0)
                    {
                        currentMap.Drops.Add(new EnemyDrop(new MiscBone(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    }
                    else if (num == 1)
                    {
                        currentMap.Drops.Add(new EnemyDrop(new BoneCream(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    }
                    else
                    {
                        currentMap.Drops.Add(new EnemyDrop(new Skull(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    }
                    // After an equipment drop, the roll is redone so the material chance does not
                    // depend on the equipment roll.
                    r = Game1.randomNumberGen.Next(0, 101);
                }
                else if (r < 15) // second equipment roll
                {

                    currentMap.Drops.Add(new EnemyDrop(new WoodenStake(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    r = Game1.randomNumberGen.Next(0, 101);
                }
            }
            else
            {
                if (r < 15) // second equipment roll
                {

                    currentMap.Drops.Add(new EnemyDrop(new WoodenStake(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    r = Game1.randomNumberGen.Next(0, 101);
                }
            }

            // Roughly half of defeated bats drop materials: leather or steel plate on a coin flip.
            if (r < 50)
            {
                if (Game1.randomNumberGen.Next(2) == 0)
                {
                    // The loop bound is re-rolled each pass: Next(1, 3) is always at least 1, so
                    // one item always drops and a second follows half the time.
                    for (int i = 0; i < Game1.randomNumberGen.Next(1, 3); i++)
                    {
                        currentMap.Drops.Add((new EnemyDrop("Weird Leather", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter))));
                    }
                }
                else
                {
                    for (int i = 0; i < Game1.randomNumberGen.Next(1, 3); i++)
                    {
                        currentMap.Drops.Add((new EnemyDrop("Steel Plate", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter))));
                    }
                }

                // Only the ch4Tier1 tier adds jerky, on top of the other materials.
                if (enemyLevel == EnemyLevel.ch4Tier1)
                    currentMap.Drops.Add((new EnemyDrop("Bat Jerky", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter))));
            }

        }
    }
}
