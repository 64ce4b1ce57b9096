/*
 * Runs a boss enemy as a per-tick state machine. Update first checks hit pause, grab, stun and
 * heal states, then Move either chooses what to do next or, while an attack is under way, passes
 * the tick to Attack. Move turns a weighted random roll into an intention and walks into range for
 * it. It then sets movementState, attackState, attackFrame and frameDelay, which Attack advances
 * frame by frame until the boss goes back to idle through ResetState. ImplementGravity moves the
 * body, lands it on platforms and breaks walls or floor after a throw or a hard fall, while Draw
 * picks a texture from the same state fields, so a new state needs matching branches in Move,
 * Attack and Draw. Once health runs out on a platform, SuperHealDeluxe takes over every tick until
 * health is back at its maximum.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace CynoNix
{
    /// <summary>
    /// Boss subclass whose frame counters moveFrame, attackFrame and frameDelay are shared by
    /// walking, attacks, stun and the heal sequence, so every state sets them when it begins.
    /// </summary>
    public class SuperEliDeluxe : Boss
    {

        /// <summary>
        /// Cooldown lengths in ticks; when a grab ends, maxGrabCooldown is copied into
        /// grabCooldown.
        /// </summary>
        int maxKnockUpCooldown = 200;
        int maxSmashCooldown = 200;
        int maxGrabCooldown = 200;
        int maxDashCooldown = 600;
        /// <summary>
        /// Current cooldowns. UpdateCooldowns lowers each by one per tick and stops it at zero, and
        /// the intention roll in Move skips an attack whose counter is still above zero.
        /// </summary>
        int knockUpCooldown;
        int smashCooldown;
        int grabCooldown;
        int dashCooldown;
        /// <summary>
        /// idleTime is how many ticks the boss stands before it rolls a new intention; FinishAttack
        /// and a roll that picks nothing refill it from maxIdleTime.
        /// </summary>
        int maxIdleTime = 60;
        int idleTime;
        int idleCooldown;
        int maxIdleCooldown = 300;
        /// <summary>
        /// Camera shake strength for footsteps, recomputed on every walking tick from the distance
        /// to the player.
        /// </summary>
        float stepShakeMag;
        /// <summary>
        /// Band widths for the 0–100 intention roll in Move; the constructor overwrites these
        /// starting values.
        /// </summary>
        int attackWeight = 30;
        int dashWeight = 5;
        int knockUpWeight = 20;
        int smashWeight = 25;
        int grabWeight = 20;
        int flinchDelay = 5;
        /// <summary>
        /// Which of the two flinch sprites (1 or 2) Draw shows; rerolled on every hit.
        /// </summary>
        int flinchNum;
        /// <summary>
        /// All of these damage numbers are overwritten in the constructor before any attack can use
        /// them.
        /// </summary>
        int grabDamage = 1;
        int basicAttackDamage = 4;
        int dashDamage = 5;
        int airSmashDamage = 10;
        int groundSmashDamage = 10;
        int knockUpDamage = 10;
        /// <summary>
        /// Number of finished slam cycles while the player is held; the fourth finished cycle
        /// starts the throw.
        /// </summary>
        int slamAmount;
        /// <summary>
        /// Sub-state of the grab attack; its default value is grab (0).
        /// </summary>
        GrabState grabState;
        int flinchFrame;
        bool flinching;
        /// <summary>
        /// Hits taken in a row. TakeHit compares it with a 3–6 roll to decide whether a hit still
        /// makes the boss flinch. It resets after 180 ticks without a hit, or once an attack goes
        /// past frame 3.
        /// </summary>
        int consecutiveHits;
        int timeSinceHit;
        /// <summary>
        /// Horizontal distance at which the boss stops walking and starts choosing attacks; set to
        /// 400 in the constructor and again on every tick of a basic combo.
        /// </summary>
        int meleeRange = 500;
        /// <summary>
        /// Hitbox of the current attack, rebuilt on every tick the attack is active.
        /// </summary>
        Rectangle attackRec;
        /// <summary>
        /// Tick counter and frame index (0–3) for the stun stars drawn over the boss.
        /// </summary>
        int starTimer;
        int starFrame;
        /// <summary>
        /// Counts how many times the heal sequence has started.
        /// </summary>
        public int timesHealed;
        int maxAttackCooldown = 30;

        int maxTimeAfterIntentionsPicked = 180;
        int timeAfterIntentionsPicked;
        int damageToKnockBack = 2000;
        /// <summary>
        /// A ground combo always chains while fewer than minBasicGround swings are counted; an air
        /// combo stops once maxBasicAir swings are counted.
        /// </summary>
        int minBasicGround = 2;
        int maxBasicAir = 3;

        /// <summary>
        /// Health history with the newest value at index 0, capped at 300 entries, one per updated
        /// tick.
        /// </summary>
        List<int> healthPerFrame;
        /// <summary>
        /// True while the two-frame landing animation plays after touching down from a jump.
        /// </summary>
        bool landing;

        /// <summary>
        /// movementState is the top-level mode; attackState says which attack runs while the mode
        /// is attacking or attackJumping.
        /// </summary>
        public Movestate movementState;
        public AttackState attackState;
        /// <summary>
        /// basicAttackState is the current combo swing pattern; previousAttackState stops the same
        /// pattern from being chosen twice in a row.
        /// </summary>
        public BasicAttackState basicAttackState, previousAttackState;
        /// <summary>
        /// Swings counted in the current combo; set to zero when a combo starts and on landing.
        /// </summary>
        int basicAttackAmount;
        /// <summary>
        /// The plan rolled while idle. It stays set while the boss walks into range and is cleared
        /// when the attack starts, except for airAttack, which lasts until landing.
        /// </summary>
        public Intentions intentions;

        /// <summary>
        /// Texture chosen by Draw for this frame; Draw sets it to the first idle frame before
        /// picking.
        /// </summary>
        Texture2D texToDraw;
        /// <summary>
        /// Several fields are assigned twice here or also have initializers, and the later value is
        /// the one that holds: moveSpeed is 10, movementState starts as none and meleeRange is 400.
        /// rec is 530 by 398. vitalRec is a 200 by 250 body that Update recentres on rec every
        /// tick, and distances, hitboxes and platform collision are measured from it.
        /// </summary>
        public SuperEliDeluxe(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur) : base(pos, type, g, ref play, cur)
        {

            health = 60000;
            maxHealth = 60000;
            level = 40;
            tolerance = 800;
            grabDamage = 750;
            basicAttackDamage = 743;
            dashDamage = 820;
            airSmashDamage = 996;
            groundSmashDamage = 1040;
            knockUpDamage = 934;
            experienceGiven = 0;

            rec = new Rectangle((int)position.X, (int)position.Y, 530, 398);

            currentlyInMoveState = false;
            vitalRec = new Rectangle((int)position.X, (int)position.Y, 200, 250);
            moveSpeed = 3;
            distanceFromBottomRecToFeet = 90;

            maxTimeAfterIntentionsPicked = 600;
            healthBarRec.Width = 0;
            drawHUDName = true;
            // MoveTowardPlayer also uses this padding to limit how far left the boss may walk.
            rectanglePaddingLeftRight = 366;


            movementState = Movestate.idle;

            idleTime = maxIdleTime;
            yScroll = true;
            canBeStunned = false;
            immuneToFire = true;
            healthPerFrame = new List<int>();
            moveSpeed = 10;

            // With none, the idle roll in Move does not run, so the boss only starts acting once
            // it falls, walks toward the player or a caller changes its state.
            movementState = Movestate.none;

            meleeRange = 400;

            attackWeight = 25;
            dashWeight = 5;
            knockUpWeight = 20;
            smashWeight = 25;
            grabWeight = 15;
        }
        /// <summary>
        /// Per-tick entry point. It sets whether the boss can be hurt, runs the heal sequence or
        /// the normal update, and records health history.
        /// </summary>
        public override void Update(int mapwidth)
        {
            if (faceTexture == null || faceTexture.IsDisposed)
            {
                faceTexture = game.EnemySpriteSheets["Eli"];

            }
            // Cannot be hurt while held, thrown, off the map or stunned.
            if (movementState == Movestate.grabbed || movementState == Movestate.offMap || movementState == Movestate.thrown || isStunned)
            {
                canBeHurt = false;
            }
            else
            {
                canBeHurt = true;
            }
            // The heal sequence replaces the whole normal update, including base.Update, Move and
            // the cooldowns. Any frame below 19 is raised to 19, where the transformation frames
            // start.
            if (movementState == Movestate.superHeal)
            {
                if (moveFrame < 19)
                {
                    moveFrame = 19;
                }
                SuperHealDeluxe();
            }
            else
            {
                // Nothing updates while the boss is off the map or while the player is in its
                // superHealDeluxe state.
                if (movementState != Movestate.offMap && player.playerState != Player.PlayerState.superHealDeluxe)
                {
                    // Hit pause: while hitPauseTimer is positive the update is skipped and the
                    // timer drops by one per tick.
                    if (hitPauseTimer <= 0)
                    {
                        base.Update(mapwidth);
                        if (movementState != Movestate.offMap)
                        {
                            // Move and the defeat check run only while the boss is under its own
                            // control, that is not held, thrown or stunned.
                            if (movementState != Movestate.grabbed && movementState != Movestate.thrown && !isStunned)
                            {
                                // Defeat starts the heal only while the boss stands on a platform.
                                // In the air with no health left it skips Move until it lands.
                                if (health <= 0 && currentPlat != null)
                                {
                                    if(movementState != Movestate.superHeal)
                                    {
                                        PlaySound("super_heal");
                                        PlaySound("eli_super_heal");
                                        movementState = Movestate.superHeal;
                                        // Frame 19 is the first key of the transformation frames
                                        // that Draw reads from the map.
                                        moveFrame = 19;
                                        timesHealed++;
                                    }
                                }
                                else if (health > 0)
                                {
                                    Move(currentMap.MapWidth);
                                    UpdateCooldowns();


                                }



                            }
                            // Rectangles update in every state, including grabbed, thrown and
                            // stunned. vitalRec.X at rec centre minus 100 centres the 200-wide
                            // body, and its top sits 165 above rec centre.
                            UpdateRectangles();
                            vitalRec.X = rec.Center.X - 100;
                            vitalRec.Y = rec.Center.Y - 165;
                            // Once 300 values are stored, the oldest (index 299) is dropped before
                            // the new value goes in at index 0, so the list stays at 300.
                            if (healthPerFrame.Count < 300)
                            {
                                healthPerFrame.Insert(0, health);
                            }
                            else
                            {
                                healthPerFrame.RemoveAt(299);
                                healthPerFrame.Insert(0, health);
                            }
                        }
                    }
                    else
                    {
                        hitPauseTimer--;
                    }
                    // Falling below y 600 moves the boss back to y 0.
                    if (PositionY > 600)
                    {
                        PositionY = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Starts a collapsed stun at frame 1 lasting 90 ticks; UpdateStun plays frames 1 to 3 and
        /// ends the stun when it reaches frame 4.
        /// </summary>
        public void ThrownIntoMap()
        {
            moveFrame = 1;
            frameDelay = 5;
            isStunned = true;
            stunTime = 90;
        }
        /// <summary>
        /// Cutscene idle: loops idle frames 0–11 at five ticks per frame.
        /// </summary>
        public void CutsceneStand()
        {
            movementState = Movestate.idle;
            HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 11);
        }
        /// <summary>
        /// Same airborne and landing logic as Move, but with jump frames 1–3 instead of 0–2. It
        /// then runs sound, gravity and position itself, without Move or any attacks.
        /// </summary>
        public void CutsceneUpdate()
        {
            if (currentPlat == null && knockedBack == false && flinching == false)
            {
                movementState = Movestate.jumping;
            }
            if (movementState == Movestate.jumping)
            {
                if (VelocityY < -5)
                {
                    moveFrame = 1;
                }
                else if (VelocityY < 0)
                {
                    moveFrame = 2;
                }
                else
                {
                    moveFrame = 3;
                }
            }
            else if (landing)
            {
                // Landing plays frame 0 until frameDelay runs out, then frame 1 for four ticks,
                // then returns to standing.
                frameDelay--;
                if (frameDelay <= 0)
                {
                    moveFrame++;
                    frameDelay = 4;
                }
                if (moveFrame >= 2)
                {
                    moveFrame = 0;
                    landing = false;
                }
            }
            else
            {
                movementState = Movestate.idle;
            }
            UpdateSoundObject();
            ImplementGravity();
           
            UpdatePosition();
        }
        /// <summary>
        /// Advances the collapsed stun animation and blinks the boss as the stun runs out.
        /// </summary>
        public override void UpdateStun()
        {
            // Runs only while stunned and before frame 4; ThrownIntoMap starts it at frame 1.
            if (isStunned && moveFrame < 4)
            {
                starTimer--;
                stunTime--;
                // Stars cycle through frames 0 to 3, changing every 15 ticks.
                if (starTimer <= 0)
                {
                    starFrame++;
                    starTimer = 15;
                    if (starFrame > 3)
                    {
                        starFrame = 0;
                    }
                }
                // Tying frameDelay to stunTime makes frame 3 last until the stun runs out.
                // stunTime drops first on each tick, so frameDelay reaches 0 on the tick stunTime
                // reaches 1.
                if (moveFrame == 3)
                {
                    frameDelay = stunTime;
                }
                frameDelay--;
                // Blink: alpha is 0 while the remaining time is in 0–4, 10–14, 20–24, 30–39 or
                // 50–59, so the boss flickers during its last 60 ticks of stun.
                if (moveFrame == 3)
                {
                    if (frameDelay < 5)
                    {
                        alpha = 0;
                    }
                    else if (frameDelay > 9 && frameDelay < 15)
                    {
                        alpha = 0;
                    }
                    else if (frameDelay > 19 && frameDelay < 25)
                    {
                        alpha = 0;
                    }
                    else if (frameDelay > 29 && frameDelay < 40)
                    {
                        alpha = 0;
                    }
                    else if (frameDelay > 49 && frameDelay < 60)
                    {
                        alpha = 0;
                    }
                    else
                    {
                        alpha = 1;
                    }
                }
                // Frames 1 and 2 last five ticks each. Reaching frame 4 ends the stun, returns to
                // idle at frame 0 and makes the boss fully visible again.
                if (frameDelay == 0)
                {
                    frameDelay = 5;
                    moveFrame++;


                    if (moveFrame == 4)
                    {
                        isStunned = false;
                        stunTime = 0;
                        alpha = 1;
                        movementState = Movestate.idle;
                        moveFrame = 0;
                        landing = false;
                    }
                }
            }
        }
        /// <summary>
        /// Stops any attack, places the boss on the side the player faces and marks it grabbed;
        /// UpdateGrabPosition repeats the placement each tick afterwards.
        /// </summary>
        public void GrabbedByPlayer()
        {
            CancelAttackAndMovement();
            if (player.FacingRight == false)
            {
                PositionX = player.PositionX - 400;
                PositionY = player.PositionY;
                // UpdatePosition runs before the edge check so the check sees the new position,
                // and again after clamping so the rectangles follow the clamp.
                UpdatePosition();
                if (PositionX < -100)
                {
                    PositionX = -100;
                }
                UpdatePosition();
            }
            else
            {
                PositionX = player.Rec.Right - 200;
                PositionY = player.PositionY;
                UpdatePosition();
                if (Rec.Right > currentMap.MapWidth)
                {
                    PositionX = currentMap.MapWidth - rec.Width / 2;
                }
                UpdatePosition();
            }
            movementState = Movestate.grabbed;

        }
        /// <summary>
        /// Same placement as GrabbedByPlayer but with no cancel and no state change, so
        /// GrabbedByPlayer has to run first.
        /// </summary>
        public void UpdateGrabPosition()
        {
            if (player.FacingRight == false)
            {
                PositionX = player.PositionX - 400;
                PositionY = player.PositionY;
                UpdatePosition();
                if (PositionX < -100)
                {
                    PositionX = -100;
                }
                UpdatePosition();
            }
            else
            {
                PositionX = player.Rec.Right - 200;
                PositionY = player.PositionY;
                UpdatePosition();
                if (Rec.Right > currentMap.MapWidth)
                {
                    PositionX = currentMap.MapWidth - rec.Width / 2;
                }
                UpdatePosition();
            }
        }
        /// <summary>
        /// Starts a throw. While thrown, ImplementGravity moves the boss in a straight line at this
        /// velocity with no gravity until it reaches a map edge. Facing follows the sign of X, and
        /// an X of zero faces left.
        /// </summary>
        public void ThrownByPlayer(Vector2 vel)
        {
            velocity = vel;
            if (velocity.X > 0)
            {
                facingRight = true;
            }
            else
            {
                facingRight = false;
            }
            movementState = Movestate.thrown;
        }
        /// <summary>
        /// Lowers every cooldown and idle counter by one per tick, stopping each at zero; while
        /// the boss is idle, Move counts idleTime down instead.
        /// </summary>
        public void UpdateCooldowns()
        {
            if (dashCooldown > 0)
            {
                dashCooldown--;
            }
            if (knockUpCooldown > 0)
            {
                knockUpCooldown--;
            }
            if (grabCooldown > 0)
            {
                grabCooldown--;
            }
            if (smashCooldown > 0)
            {
                smashCooldown--;
            }
            if (attackCooldown > 0)
            {
                attackCooldown--;
            }
            if (idleTime > 0 && movementState != Movestate.idle)
            {
                idleTime--;
            }
            if (idleCooldown > 0)
            {
                idleCooldown--;
            }
        }
     

        public bool CutsceneDropIntoMap()
        {
            return false;

        }
        /// <summary>
        /// True only when the knock-up follow-up has set airAttack, the player's body centre is
        /// within 400 px horizontally and 80 px vertically, and the boss is not falling faster than
        /// 5 per tick.
        /// </summary>
        public bool CanAttackInAir()
        {
            if (horizontalDistanceToPlayer <= 400 && VelocityY < 5)
            {
                if (Math.Abs(player.VitalRec.Center.Y - vitalRec.Center.Y) < 80 && intentions == Intentions.airAttack)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// AI step. It handles airborne and landing states first, then walking or dashing toward a
        /// distant player, then the idle roll and starting the chosen attack. While attacking, it
        /// forwards each tick to Attack.
        /// </summary>
        public override void Move(int mapWidth)
        {

            // Both distances are measured between vitalRec centres; the horizontal one is the
            // absolute X difference.
            distanceFromPlayer = Vector2.Distance(new Vector2(VitalRec.Center.X, vitalRec.Center.Y), new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y));
            horizontalDistanceToPlayer = Math.Abs(Vector2.Distance(new Vector2(player.VitalRec.Center.X, 0), new Vector2(vitalRec.Center.X, 0)));
            timeSinceHit++;
            // consecutiveHits returns to zero after three seconds' worth of ticks (180) without a
            // hit, because TakeHit sets timeSinceHit back to zero.
            if (timeSinceHit > 180)
            {
                timeSinceHit = 0;
                consecutiveHits = 0;
            }
            // While knocked back and not attacking, Move does nothing.
            if (movementState != Movestate.attacking && movementState != Movestate.attackJumping && !knockedBack)
            {
                // Leaving a platform turns any non-attacking state into jumping.
                if (currentPlat == null && knockedBack == false && flinching == false)
                {
                    movementState = Movestate.jumping;
                }
                if (movementState == Movestate.jumping)
                {
                    // Jump frame follows vertical speed: 0 when rising faster than 5, 1 when
                    // rising slowly, 2 when falling.
                    if (VelocityY < -5)
                    {
                        moveFrame = 0;
                    }
                    else if (VelocityY < 0)
                    {
                        moveFrame = 1;
                    }
                    else
                    {
                        moveFrame = 2;
                    }

                    // A 50/50 split between an air combo and a down smash. The down smash sets
                    // basicAttackAmount to maxBasicAir, so no air combo can start again until
                    // LandOnPlatformLogic puts the count back to zero.
                    if (CanAttackInAir())
                    {
                        if (Game1.randomNumberGen.Next(100) < 50)
                        {
                            if (basicAttackAmount < maxBasicAir)
                            {
                                FacePlayer();
                                basicAttackState = BasicAttackState.none;
                                movementState = Movestate.attackJumping;
                                attackState = AttackState.basic;
                                attackFrame = 0;
                                frameDelay = 5;
                                basicAttackAmount = 0;
                            }
                        }
                        else
                        {
                            FacePlayer();
                            basicAttackState = BasicAttackState.none;
                            movementState = Movestate.attackJumping;
                            attackState = AttackState.downSmash;
                            attackFrame = 0;
                            frameDelay = 8;
                            intentions = Intentions.none;
                            basicAttackAmount = maxBasicAir;
                            PlaySound("super_smash_use_air");
                            Taunt();
                            
                        }
                    }
                    // Nothing else is decided while airborne.
                    return;
                }
                else if (landing)
                {
                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        moveFrame++;
                        frameDelay = 4;
                    }
                    if (moveFrame >= 2)
                    {
                        moveFrame = 0;
                        landing = false;
                    }
                    return;
                }
                else if (horizontalDistanceToPlayer > meleeRange)
                {
                    if (horizontalDistanceToPlayer > meleeRange * 3 || Game1.randomNumberGen.Next(100) == 99)
                    {
                        if (!player.isStunned)
                        {
                            FacePlayer();
                            basicAttackState = BasicAttackState.none;
                            movementState = Movestate.attacking;
                            attackState = AttackState.dash;
                            attackFrame = 0;
                            frameDelay = 6;
                            intentions = Intentions.none;
                            PlaySound("super_dash_use");
                            Taunt();
                            return;
                        }
                    }
                    MoveTowardPlayer(mapWidth);
                    return;
                }
                else if (movementState == Movestate.moving)
                {
                    movementState = Movestate.idle;
                }

                if (movementState == Movestate.idle && intentions == Intentions.none)
                {
                    if (idleTime <= 0)
                    {
                        // With weights 25/20/25/5/15 the bands are: under 25 basic, under 45
                        // knock-up, under 70 side smash, under 75 dash, under 90 grab, 90–100
                        // nothing. A roll in a band whose condition fails falls through to later
                        // bands, so 10 with attackCooldown running but knock-up ready picks
                        // knock-up. The body runs once: it breaks on a pick, otherwise idleTime
                        // becomes 60 and the condition fails.
                        int count = 0;
                        do
                        {
                            count++;
                            int randomNumber = Game1.randomNumberGen.Next(101);
                            if (randomNumber < attackWeight && attackCooldown <= 0)
                            {
                                intentions = Intentions.basic;
                            }
                            else if (randomNumber < knockUpWeight + attackWeight && knockUpCooldown <= 0)
                            {
                                intentions = Intentions.knockup;
                            }
                            else if (randomNumber < knockUpWeight + attackWeight + smashWeight && smashCooldown <= 0)
                            {
                                intentions = Intentions.sideSmash;
                            }
                            else if (randomNumber < knockUpWeight + attackWeight + smashWeight + dashWeight && dashCooldown <= 0 && horizontalDistanceToPlayer > meleeRange)
                            {
                                intentions = Intentions.dash;
                            }
                            else if (randomNumber < knockUpWeight + attackWeight + smashWeight + dashWeight + grabWeight && grabCooldown <= 0)
                            {
                                intentions = Intentions.grab;
                            }
                            else
                            {
                                intentions = Intentions.none;
                                idleTime = maxIdleTime;
                            }
                            if (intentions != Intentions.none)
                            {
                                break;
                            }
                        } while (idleTime <= 0);
                    }
                    else
                    {
                        // Counts down idle time while playing the idle loop; when it reaches zero,
                        // idleCooldown is set.
                        idleTime--;
                        HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 11);
                        if (idleTime <= 0)
                        {
                            idleCooldown = maxIdleCooldown;
                        }
                    }
                }
                // Each intention walks the boss until it is close enough for that attack:
                // meleeRange for basic, 270 for knock-up and grab, 300 for side smash. It then
                // faces the player and starts the attack.
                if (intentions == Intentions.basic || intentions == Intentions.airAttack)
                {
                    if (horizontalDistanceToPlayer > meleeRange )
                    {
                        MoveTowardPlayer(mapWidth);
                    }
                    else
                    {
                        FacePlayer();
                        basicAttackState = BasicAttackState.none;
                        movementState = Movestate.attacking;
                        attackState = AttackState.basic;
                        attackFrame = 0;
                        frameDelay = 5;
                        intentions = Intentions.none;
                        // A new ground combo starts counting from zero, which ContinueBasicAttacks
                        // uses for the minimum chain.
                        basicAttackAmount = 0;
                        Taunt();

                    }
                }
                else if (intentions == Intentions.knockup)
                {
                    if (horizontalDistanceToPlayer > 270)
                    {
                        MoveTowardPlayer(mapWidth);
                    }
                    else
                    {
                        FacePlayer();
                        basicAttackState = BasicAttackState.none;
                        movementState = Movestate.attacking;
                        attackState = AttackState.knockup;
                        attackFrame = 0;
                        frameDelay = 5;
                        intentions = Intentions.none;
                        PlaySound("super_knock_up_use");
                        Taunt();
                    }
                }
                else if (intentions == Intentions.grab)
                {
                    if (horizontalDistanceToPlayer > 270)
                    {
                        MoveTowardPlayer(mapWidth);
                    }
                    else
                    {
                        FacePlayer();
                        basicAttackState = BasicAttackState.none;
                        movementState = Movestate.attacking;
                        attackState = AttackState.grab;
                        attackFrame = 0;
                        // The 30-tick first frame is the grab's windup.
                        frameDelay = 30;
                        intentions = Intentions.none;
                        grabState = GrabState.grab;

                    }
                }
                else if (intentions == Intentions.dash)
                {

                    // A dash starts at once without walking in first.
                    FacePlayer();
                    basicAttackState = BasicAttackState.none;
                    movementState = Movestate.attacking;
                    attackState = AttackState.dash;
                    attackFrame = 0;
                    frameDelay = 6;
                    intentions = Intentions.none;
                    PlaySound("super_dash_use");
                    Taunt();

                }
                else if (intentions == Intentions.sideSmash)
                {
                    if (horizontalDistanceToPlayer > 300)
                    {
                        MoveTowardPlayer(mapWidth);
                    }
                    else
                    {
                        FacePlayer();
                        basicAttackState = BasicAttackState.none;
                        movementState = Movestate.attacking;
                        attackState = AttackState.sideSmash;
                        attackFrame = 0;
                        frameDelay = 5;
                        intentions = Intentions.none;
                        PlaySound("super_smash_use_ground");
                        Taunt();
                    }
                }
            }
            else
            {
                if (movementState == Movestate.attacking || movementState == Movestate.attackJumping)
                {
                    // attackState decides which sequence Attack advances.
                    Attack();

                }
            }
        }

        /// <summary>
        /// Runs a dash for cutscenes by moving the position directly rather than through velocity.
        /// The first call sets up the dash with a 20-tick first frame, and each later call advances
        /// it.
        /// </summary>
        public void CutsceneDash()
        {
            if (attackState != AttackState.dash)
            {
                basicAttackState = BasicAttackState.none;
                movementState = Movestate.attacking;
                attackState = AttackState.dash;
                attackFrame = 0;
                frameDelay = 20;
                intentions = Intentions.none;
                Sound.PlayGlobalSoundEvent("super_dash_use");
            }

            frameDelay--;
            if (frameDelay <= 0)
            {
                frameDelay = 2;
                attackFrame++;
                if (attackFrame < 2)
                {
                    frameDelay = 6;
                }
                else if (attackFrame == 2)
                {
                    frameDelay = 2;
                    // Frame 2 shakes the camera; frames 3 and 4 last two ticks each and frame 5
                    // lasts eight.
                    game.Camera.ShakeCamera(5, 8, false);
                }
                else if (attackFrame == 5)
                {
                    frameDelay = 8;
                }
                // The dash then stays on frame 5 with a two-tick delay. The boss slides 40 px per
                // call from frame 2 onward, with no map-edge check, until the caller changes its
                // state.
                if (attackFrame > 5)
                {
                    attackFrame = 5;
                }

            }
            if (attackFrame > 1)
            {
                if (facingRight)
                {
                    PositionX += 40;
                }
                else
                {
                    PositionX -= 40;
                }
                UpdatePosition();
                UpdateRectangles();
            }






        }
        /// <summary>
        /// Heal sequence, frames 19 to 44: health is restored on frame 27, a shockwave hits the
        /// player on frames 27–36, and the boss then returns to idle.
        /// </summary>
        public void SuperHealDeluxe()
        {
            CanBeHurt = false;
            if (moveFrame == 19)
            {
                game.Camera.ShakeCamera(5, 20);
            }

            // Every tick spent on frame 27 sets health to maxHealth and shakes the camera hard;
            // the earlier frames shake it lightly.
            if (moveFrame == 27)
            {
                health = maxHealth;


                game.Camera.ShakeCamera(30, 20);
            }
            else if (moveFrame < 38)
            {
                game.Camera.ShakeCamera(2, 3, false);
            }
            frameDelay--;

            // Shockwave: a column 500 px wide and 720 px tall from y 0, centred on the boss body.
            // It deals 1 damage and knocks the player 40 px per tick away from the boss and 6
            // upward.
            if (moveFrame > 26 && moveFrame < 37)
            {
                CheckHitPlayer(new Rectangle(vitalRec.Center.X - 250, 0, 500, 720), 1, level, new Vector2((player.VitalRec.Center.X > vitalRec.Center.X ? 40 : -40), -6),10,10,10);
            }
            if (frameDelay <= 0)
            {

                // Frames up to 37 last six ticks, 38 to 43 last seven, and 44 lasts ten. Past 44
                // the boss is idle at frame 0 and can be hurt again.
                frameDelay = 6;
                moveFrame++;
                if (moveFrame > 37)
                {
                    frameDelay = 7;
                }
                if (moveFrame == 44)
                {
                    frameDelay = 10;
                }
                if (moveFrame > 44)
                {
                    intentions = Intentions.none;
                    movementState = Movestate.idle;
                    ResetState();
                    CanBeHurt = true;
                    moveFrame = 0;
                }

            }







        }

        /// <summary>
        /// Walks toward the player one moveSpeed step per tick, loops the run animation, and adds
        /// footstep shake and dust.
        /// </summary>
        public void MoveTowardPlayer(int mapWidth)
        {

            // The first tick of a walk starts the run cycle at frame 0; landing after a knockback
            // clears currentlyInMoveState again.
            if (currentlyInMoveState == false)
            {
                moveFrame = 0;
            }
            currentlyInMoveState = true;
            movementState = Movestate.moving;
            frameDelay--;
            if (frameDelay <= 0)
            {
                moveFrame++;
                frameDelay = 5;
            }
            // The run cycle has twelve frames, 0 to 11, at five ticks each.
            if (moveFrame > 11)
            {
                moveFrame = 0;
            }
            // Steps left only while the padded left edge stays at or above 6, and right only while
            // position.X is at most mapWidth minus 6.
            if (player.VitalRec.Center.X < vitalRec.Center.X)
            {
                facingRight = false;
                if (position.X + rectanglePaddingLeftRight - 20 >= 6)
                {
                    position.X -= moveSpeed;
                }
            }
            else
            {
                facingRight = true;
                if (position.X <= mapWidth - 6)
                {
                    position.X += moveSpeed;
                }
            }

            // Shake falls off with distance: 1000 px gives 3.5, 875 px or less is capped at 4, and
            // beyond 3500 px it drops to 0. A zero distance gives float infinity, which is also
            // capped to 4.
            stepShakeMag = 3500f / Vector2.Distance(new Vector2(rec.Center.X, rec.Center.Y), new Vector2(player.Rec.Center.X, player.Rec.Center.Y));
            if (stepShakeMag < 1)
            {
                stepShakeMag = 0;
            }
            if (stepShakeMag > 4)
            {
                stepShakeMag = 4;
            }
            // frameDelay passes 3 once per frame, so each footfall frame (5 and 11) shakes exactly
            // once.
            if (moveFrame == 5 || moveFrame == 11)
            {
                if (frameDelay == 3)
                {
                    Game1.camera.ShakeCamera(3, stepShakeMag, false);
                }
            }
            // frameDelay is 5 right after a frame begins, so dust appears as frames 2 and 8 start.
            if (moveFrame == 2 || moveFrame == 8)
            {
                if (frameDelay == 5)
                {
                    Chapter.effectsManager.AddRunningDustPoof(rec, moveFrame, facingRight, false);
                }
            }
            moveTimer--;
            currentlyInMoveState = true;
        }
        /// <summary>
        /// Ends an attack into idle. With the default idleChance of 50, Next(101) is at most 50 for
        /// 51 of its 101 values, so the boss pauses for maxIdleTime about half the time.
        /// </summary>
        public void FinishAttack(int idleChance = 50)
        {
            moveFrame = 0;
            attackState = AttackState.none;
            intentions = Intentions.none;
            movementState = Movestate.idle;
            frameDelay = 5;
            attackFrame = 0;

            if (Game1.randomNumberGen.Next(101) <= idleChance)
            {
                intentions = Intentions.none;
                idleTime = maxIdleTime;
            }
        }
        /// <summary>
        /// Resets the frame counters and intention only. Callers set movementState themselves, and
        /// the old attackState has no effect until the next attack sets it, because Move only calls
        /// Attack while attacking.
        /// </summary>
        public void ResetState()
        {
            moveFrame = 0;
            attackFrame = 0;
            frameDelay = 5;
            intentions = Intentions.none;
        }
        /// <summary>
        /// Plays the taunt sound on one start in four.
        /// </summary>
        public void Taunt()
        {
            if (Game1.randomNumberGen.Next(100) < 25)
            {

                PlaySound("eli_taunt");
            }
        }
        /// <summary>
        /// Advances the current attack by one tick: frame timing, forward drift, hitbox and hit
        /// check, and the return to idle when it finishes.
        /// </summary>
        public void Attack()
        {
            // Past frame 3 of any attack, the flinch counter used by TakeHit starts over.
            if (attackFrame > 3)
            {
                consecutiveHits = 0;
            }

            switch (attackState)
            {
                // Grab flow: the windup either catches the player and moves to smash, or misses
                // and plays two frames of miss. Smash slams four times, then throwing releases the
                // player and ends the attack.
                case AttackState.grab:
                    switch (grabState)
                    {
                        case GrabState.miss:
                            frameDelay--;
                            if (frameDelay <= 0)
                            {
                                frameDelay = 5;
                                attackFrame++;
                                if (attackFrame > 1)
                                {
                                    movementState = Movestate.idle;
                                    grabCooldown = maxGrabCooldown;
                                    ResetState();
                           
                                }
                            }
                            break;
                        case GrabState.grab:
                            frameDelay--;
                            if (frameDelay <= 0)
                            {
                                frameDelay = 5;
                                attackFrame++;
                                if (attackFrame > 3)
                                {
                                    attackFrame = 0;
                                    frameDelay = 4;
                                    grabState = GrabState.miss;
                                }

                            }
                            // The hitbox is active for all of frame 3: 400 by 200, starting 60 px
                            // in front of the body centre.
                            if (attackFrame == 3)
                            {

                                if (facingRight)
                                {

                                    attackRec = new Rectangle(VitalRec.Center.X + 60, VitalRecY, 400, 200);
                                }
                                else
                                {

                                    attackRec = new Rectangle(VitalRec.Center.X - 450, VitalRecY, 400, 200);
                                }
                                if (player.CheckIfHit(attackRec))
                                {
                                    PlaySound("super_grab_use");
                                    // On a catch, the player is held, and both sides pause two
                                    // ticks before the slams begin at frame 0.
                                    player.GetGrabbedByEnemy(600);
                                    hitPauseTimer = 2;
                                    player.HitPauseTimer = 2;
                                    game.Camera.ShakeCamera(2, 2, false);

                                    grabState = GrabState.smash;
                                    attackFrame = 0;
                                    frameDelay = 5;
                                    slamAmount = 0;
                                    // Places the held player the same way GrabbedByPlayer places
                                    // the boss, with the same edge clamps.
                                    if (facingRight == false)
                                    {
                                        player.PositionX = PositionX - 400;
                                        player.PositionY = PositionY;
                                        player.UpdatePosition();
                                        if (player.PositionX < -100)
                                        {
                                            player.PositionX = -100;
                                        }
                                        player.UpdatePosition();
                                    }
                                    else
                                    {
                                        player.PositionX = rec.Right - 200;
                                        player.PositionY = PositionY;
                                        player.UpdatePosition();
                                        if (player.Rec.Right > currentMap.MapWidth)
                                        {
                                            player.PositionX = currentMap.MapWidth - rec.Width / 2;
                                        }
                                        player.UpdatePosition();
                                    }
                                }
                            }

                            break;
                        case GrabState.smash:
                            // Each slam runs frames 0 to 4 at four ticks and deals grabDamage on
                            // frame 2. Cycles one to three end with the slam sound, and the fourth
                            // raises slamAmount to 4 and switches to the throw.
                            frameDelay--;
                            if (frameDelay <= 0)
                            {
                                frameDelay = 4;
                                attackFrame++;
                                if (attackFrame == 2)
                                {
                                    game.Camera.ShakeCamera(5, 15);
                                    player.TakeDamage(grabDamage, level, GameObject.DamageType.normal);
                                }
                                if (attackFrame > 4)
                                {
                                    attackFrame = 0;
                                    slamAmount++;
                                    frameDelay = 4;
                                    if (slamAmount > 3)
                                    {
                                        grabState = GrabState.throwing;
                                        PlaySound("super_grab_throw");
                                    }
                                    else
                                    {
                                        PlaySound("super_grab_slam");
                                    }
                                }

                            }

                            break;
                        case GrabState.throwing:
                            frameDelay--;
                            // Frame 2 releases the player and throws them at 40 px per tick in the
                            // facing direction. After frame 3 the grab ends with its cooldown and
                            // the sub-state goes back to grab.
                            if (frameDelay <= 0)
                            {
                                frameDelay = 5;
                                attackFrame++;
                                if (attackFrame == 2)
                                {
                                    player.ReleasedByEnemy(Player.PlayerState.standing);
                                    player.ThrownByEli(new Vector2((facingRight ? 40 : -40), 0));
                                }
                                if (attackFrame > 3)
                                {
                                    attackFrame = 0;
                                    frameDelay = 5;
                                    if (slamAmount > 3)
                                    {
                                        grabState = GrabState.grab;
                                        movementState = Movestate.idle;
                                        grabCooldown = maxGrabCooldown;
                                        ResetState();
                                    }
                                }

                            }
                            break;
                    }
                    break;
                case AttackState.sideSmash:
                    // Side smash timing: frame 1 lasts two ticks, frame 2 three with a shake,
                    // frame 3 four and frame 4 three. Past frame 4 it stops and goes idle.
                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        frameDelay = 3;
                        attackFrame++;
                        if (attackFrame == 2)
                        {
                            game.Camera.ShakeCamera(5, 9);
                        }
                        else if (attackFrame == 1)
                        {
                            frameDelay = 2;
                        }
                        else if (attackFrame == 3)
                        {
                            frameDelay = 4;
                        }
                        if (attackFrame > 4)
                        {
                            VelocityX = 0;
                            movementState = Movestate.idle;
                            ResetState();
                        }
                    }
                    // Forward drift of moveSpeed / 1.8, about 5.56 with moveSpeed 10. It is only
                    // set while |VelocityX| is under 5, so it is set once and then kept.
                    var speed = 1.8f;
                    if(VelocityX > -5 && VelocityX < 5 && attackFrame > 0)
                    {
                        if (facingRight)
                        {
                            VelocityX = moveSpeed / speed;
                        }
                        else
                        {
                            VelocityX = -moveSpeed / speed;
                        }
                    }

                    // Hits during frames 1 and 2 once frameDelay is below 4, with a 350 by 170 box
                    // in front of the body, using airSmashDamage.
                    if (attackFrame > 0 && attackFrame < 3 && frameDelay < 4)
                    {
                        if (facingRight)
                        {
                            attackRec = new Rectangle(VitalRecX + 150, VitalRecY - 20 + 50, 350, 170);
                        }
                        else
                        {
                            attackRec = new Rectangle(VitalRecX - 370 + 60, VitalRecY - 20 + 50, 350, 170);
                        }

                        CheckHitPlayer(attackRec, airSmashDamage, level, new Vector2((facingRight ? 40 : -40), -6),10,10,10);
                    }
                    break;
                case AttackState.dash:
                    // ImplementGravity ends hovering when hangInAirTime reaches 10. Setting it
                    // back to 2 every tick keeps the boss hovering at zero vertical speed for the
                    // whole dash once its vertical speed is under 1.
                    hangInAir = true;
                    hangInAirTime = 2;
                    frameDelay--;
                    // Dash timing: frame 0 for six ticks (set in Move), frame 1 for six, frame 2
                    // for four with a shake, frames 3 and 4 for two, frame 5 for eight, then idle.
                    // From frame 2 the speed is 50 per tick.
                    if (frameDelay <= 0)
                    {
                        frameDelay = 2;
                        attackFrame++;
                        if (attackFrame < 2)
                        {
                            frameDelay = 6;
                        }
                        else if (attackFrame == 2)
                        {
                            frameDelay = 4;
                            game.Camera.ShakeCamera(5, 5);
                        }
                        else if (attackFrame == 5)
                        {
                            frameDelay = 8;
                        }
                        if (attackFrame > 5)
                        {
                            movementState = Movestate.idle;
                            ResetState();
                            VelocityX = 0;
                        }

                    }
                    if (attackFrame > 1)
                    {
                        if (facingRight)
                        {
                            VelocityX = 50;
                        }
                        else
                        {
                            VelocityX = -50;
                        }
                    }
                    // Hitting the map edge in the dash direction ends the dash at once.
                    if (rec.Right > currentMap.MapWidth && facingRight == true)
                    {

                        movementState = Movestate.idle;
                        ResetState();
                        VelocityX = 0;
                    }
                    else if (PositionX < 0 && facingRight == false)
                    {
                        movementState = Movestate.idle;
                        ResetState();
                        VelocityX = 0;
                    }
                    else
                    {
                        // From frame 3 the body itself is the hitbox, and a landed hit ends the
                        // dash early.
                        attackRec = vitalRec;
                        if (attackFrame > 2)
                        {
                            if (CheckHitPlayer(attackRec, dashDamage, level, new Vector2((facingRight ? 30 : -30), -5),10,8,8))
                            {
                                movementState = Movestate.idle;
                                ResetState();
                                VelocityX = 0;
                            }
                        }
                    }


                    break;
                case AttackState.downSmash:
                        // Hovers for the whole down smash in the same way as the dash.
                        hangInAir = true;
                        hangInAirTime = 2;
                    frameDelay--;
                    // Frame 0 lasts eight ticks (set in Move), frame 1 two, frame 2 three with a
                    // shake, frame 3 three and frame 4 nine, then idle.
                    if (frameDelay <= 0)
                    {
                        frameDelay = 3;
                        attackFrame++;
                        if (attackFrame == 2)
                        {
                            game.Camera.ShakeCamera(5, 9);
                        }
                        else if (attackFrame == 1)
                        {
                            frameDelay = 2;
                        }
                        else if (attackFrame == 4)
                        {
                            frameDelay = 9;
                        }
                        if (attackFrame > 4)
                        {
                            movementState = Movestate.idle;
                            ResetState();
                        }
                    }
                    // A 210 by 235 box in front of the body, starting 90 above its top, on frames
                    // 1 and 2. Its knockback of (0, 40) drives the player straight down.
                    if (attackFrame > 0 && attackFrame < 3 && frameDelay < 4)
                    {
                        if (facingRight)
                        {
                            attackRec = new Rectangle(VitalRec.Center.X + 50, VitalRecY - 90, 210, 235);
                        }
                        else
                        {
                            attackRec = new Rectangle(VitalRec.Center.X - 210 - 50, VitalRecY - 90, 210, 235);
                        }

                        CheckHitPlayer(attackRec, airSmashDamage, level, new Vector2(0, 40),10,10,10);
                    }
                    break;
                case AttackState.knockup:
                    // Frames 0 to 2 last five ticks each. Frame 3 lasts two, shakes the camera and
                    // launches the boss upward at 33. Frames 4 and 5 last three each and frame 6
                    // lasts seven.
                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        frameDelay = 5;
                        attackFrame++;
                        if (attackFrame == 3)
                        {
                            frameDelay = 2;
                            game.Camera.ShakeCamera(5, 9);
                            VelocityY = -33;
                        }
                        else if (attackFrame == 6)
                        {
                            frameDelay = 7;
                        }
                        else if (attackFrame > 2)
                        {
                            frameDelay = 3;
                        }
                        // After frame 6 the boss becomes jumping. On three rolls in four,
                        // airAttack is set so that CanAttackInAir can start a follow-up in the
                        // air.
                        if (attackFrame > 6)
                        {
                            movementState = Movestate.jumping;
                            ResetState();
                            moveFrame = 1;

                            if(Game1.randomNumberGen.Next(100) < 75)
                            {
                                intentions = Intentions.airAttack;
                            }
                        }
                    }
                    // A tall 300 by 420 box covering the rising body, active during frame 3; a hit
                    // also stops the player's skills.
                    if (attackFrame == 3)
                    {
                        if (facingRight)
                        {
                            attackRec = new Rectangle(VitalRec.Center.X - 30, VitalRecY - 150, 300, 420);
                        }
                        else
                        {
                            attackRec = new Rectangle(VitalRec.Center.X - 270 + 30, VitalRecY - 150, 300, 420);
                        }

                        if (CheckHitPlayer(attackRec, knockUpDamage, level, new Vector2(0, -18),5,2,2))
                        {
                            player.StopSkills(true);
                        }
                    }
                    // During frames 3 to 5 vertical speed increases by 2 per tick, on top of
                    // normal gravity, to slow the rise.
                    if (attackFrame > 2 && attackFrame < 6)
                    {
                        VelocityY += 2f;
                    }
                    break;
                case AttackState.basic:
                    // The start of each swing picks a pattern, plays the combo sound, faces the
                    // player and holds the first frame for seven ticks.
                    if (basicAttackState == BasicAttackState.none)
                    {
                        // Next(3) yields one, two or three, never none, and the loop repeats until
                        // the pattern differs from the previous one. previousAttackState starts as
                        // one (value 0), so the first swing is always two or three.
                        while (basicAttackState == previousAttackState || basicAttackState == BasicAttackState.none)
                        {
                            basicAttackState = (BasicAttackState)Game1.randomNumberGen.Next(3);
                        }
                        PlaySound("super_combo_use");
                        FacePlayer();
                        frameDelay = 7;
                    }

                    var speed2 = 1.8f;
                    meleeRange = 400;
                    // Same forward drift as the side smash, about 5.56 per tick.
                    if (VelocityX > -5 && VelocityX < 5)
                    {
                        if (facingRight)
                        {
                            VelocityX = moveSpeed / speed2;
                        }
                        else
                        {
                            VelocityX = -moveSpeed / speed2;
                        }
                    }
                    // Frame 0 lasts seven ticks, frames 1 and 2 five each. Reaching frame 3 ends
                    // the swing at once below, so its 15-tick delay never plays out.
                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        frameDelay = 5;
                        attackFrame++;
                        if (attackFrame == 1)
                        {
                            frameDelay = 5;
                        }
                        else if (attackFrame == 3)
                        {
                            frameDelay = 15;
                        }
                    }
                    // Each pattern has its own box, placed in front of the body in the facing
                    // direction.
                    if (facingRight)
                    {
                        if (basicAttackState == BasicAttackState.one)
                        {
                            attackRec = new Rectangle(VitalRec.Center.X, VitalRecY + 50, 370, 80);
                        }
                        if (basicAttackState == BasicAttackState.two)
                        {
                            attackRec = new Rectangle(VitalRecX, VitalRecY - 20 + 50, 370, 145);
                        }
                        if (basicAttackState == BasicAttackState.three)
                        {
                            attackRec = new Rectangle(VitalRecX, VitalRecY - 40 + 50, 430, 170);
                        }
                    }
                    else
                    {
                        if (basicAttackState == BasicAttackState.one)
                        {
                            attackRec = new Rectangle(VitalRecX - 370 + 60, VitalRecY + 50, 370, 80);
                        }
                        if (basicAttackState == BasicAttackState.two)
                        {
                            attackRec = new Rectangle(VitalRecX - 370 + 60, VitalRecY - 20 + 50, 370, 145);
                        }
                        if (basicAttackState == BasicAttackState.three)
                        {
                            attackRec = new Rectangle(VitalRecX - 430 + 60, VitalRecY - 40 + 50, 430, 170);
                        }
                    }
                    // The hit check runs on every tick of frame 1.
                    if (attackFrame == 1)
                    {
                        CheckHitPlayer(attackRec, basicAttackDamage, level, new Vector2((facingRight ? 20 : -20), -8),5,5,5);
                    }

                    // Air swings hover like the other airborne attacks.
                    if (movementState == Movestate.attackJumping)
                    {
                        hangInAir = true;
                        hangInAirTime = 2;
                    }
                    // End of a swing: remember the pattern and either start another swing or stop.
                    // Stopping does not call ResetState, so attackState stays basic until the next
                    // attack replaces it.
                    if (attackFrame >= 3)
                    {
                        frameDelay = 4;
                        attackFrame = 0;
                        VelocityX = 0;
                        previousAttackState = basicAttackState;
                        if (ContinueBasicAttacks())
                        {
                            basicAttackState = BasicAttackState.none;
                            basicAttackAmount++;
                        }
                        else
                        {
                            movementState = Movestate.idle;
                            moveFrame = 0;
                        }
                    }

                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Ground: the first two swings always chain (counts 0 and 1), so a ground combo has at
        /// least three swings, and each later one continues on 26 of 101 rolls. Air: the count is
        /// checked before it rises, so an air combo has at most four swings.
        /// </summary>
        public bool ContinueBasicAttacks()
        {
            if (movementState == Movestate.attackJumping)
            {
                if (basicAttackAmount >= maxBasicAir)
                {
                    return false;
                }
            }
            if (movementState == Movestate.attacking && basicAttackAmount < minBasicGround)
            {
                return true;
            }
            if (Game1.randomNumberGen.Next(101) <= attackWeight)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Drops any attack in progress. Movement state and velocity are only cleared when an
        /// attack was running, but sound and frame counters are always reset.
        /// </summary>
        public void CancelAttackAndMovement()
        {
            if (movementState == Movestate.attacking || movementState == Movestate.attackJumping)
            {
                movementState = Movestate.idle;
                basicAttackAmount = 0;
                basicAttackState = BasicAttackState.none;
                intentions = Intentions.none;
                velocity = Vector2.Zero;
            }
            InterruptSound();
            attackFrame = 0;
            moveFrame = 0;
            frameDelay = 5;
            attackState = AttackState.none;
        }
        /// <summary>
        /// Applies a hit when the boss can be hurt, and may interrupt it with a flinch and
        /// knockback. Health can fall to zero or below here; Update then starts the heal.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, bool crit = false)
        {
            if (canBeHurt)
            {

                ShakeHealthBar();
                // Damage after CalculateDamage is never below 1.
                damage = CalculateDamage(damage,250);
                flinchNum = Game1.randomNumberGen.Next(1, 3);
                if (damage <= 0)
                {
                    damage = 1;
                }
                health -= damage;
                timeSinceHit = 0;
                // && binds tighter than ||, so a hit interrupts when the knockback is downward and
                // stronger than 30, or when a 3–6 roll exceeds consecutiveHits and the boss is
                // either not attacking or on attack frame 0. With three hits in a row, rolls of
                // 4–6 still flinch; from six on, only the strong downward case does.
                if (kbvel.Y > 30 || (Game1.randomNumberGen.Next(3, 7) > consecutiveHits && (movementState != Movestate.attacking && movementState != Movestate.attackJumping || attackFrame == 0)))
                {
                    CancelAttackAndMovement();
                    KnockBack(kbvel);
                    consecutiveHits++;
                    if (movementState != Movestate.grabbed)
                    {
                        PlaySound("eli_flinch");
                    }
                }

                hasBeenHit = true;

                // Upward knockback stronger than 10 starts hovering, and resetting hangInAirTime
                // restarts the 10-tick hover.
                if (kbvel.Y < -10)
                {
                    hangInAir = true;
                }
                if (hangInAir)
                {
                    hangInAirTime = 0;
                }

                AddDamageNum(damage, collision, crit);
            }
        }
        /// <summary>
        /// Draws the current frame, or the transformation frame during the heal, plus the stun
        /// stars.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            // Sprites are drawn with their bottom 10 px above a point 130 below rec centre; the
            // thrown pose uses 45.
            var startY = 130;

                if (movementState == Movestate.superHeal)
                {
                    if (moveFrame < 19)
                    {
                        moveFrame = 19;
                    }
                    // Transformation frames come from the current map, which must be an
                    // ElisOffice. Otherwise the as cast yields null and the member access throws.
                    // They are drawn from y 0, centred on rec.
                    s.Draw((game.CurrentChapter.CurrentMap as ElisOffice).eliTransform["eliTransformation" + moveFrame], new Vector2((int)(rec.Center.X), (0)), null, Color.White, 0, new Vector2((int)(((game.CurrentChapter.CurrentMap as ElisOffice).eliTransform["eliTransformation" + moveFrame]).Bounds.Center.X), 0), 1, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

                }
                else if (movementState != Movestate.grabbed)
                {


                    texToDraw = game.EnemySpriteSheets["eliIdle0"];
                    // Priority order: stunned, then knocked back, then landing, then the state
                    // switch.
                    if (isStunned)
                    {
                        texToDraw = game.EnemySpriteSheets["eliCollapsed"];
                    }
                    else if (knockedBack)
                    {
                        texToDraw = game.EnemySpriteSheets["eliFlinch" + flinchNum];
                    }
                    else if (landing)
                    {
                        texToDraw = game.EnemySpriteSheets["eliJump" + (moveFrame + 3)];
                    }
                    else
                    {
                        switch (movementState)
                        {
                            case Movestate.idle:
                                texToDraw = game.EnemySpriteSheets["eliIdle" + moveFrame];
                                break;
                            case Movestate.thrown:
                                startY = 130 - 85;
                                texToDraw = game.EnemySpriteSheets["eliMidAir"];
                                break;
                            case Movestate.moving:
                                texToDraw = game.EnemySpriteSheets["eliRun" + moveFrame];
                                break;
                            case Movestate.jumping:
                                texToDraw = game.EnemySpriteSheets["eliJump" + moveFrame];
                                break;
                            case Movestate.ducking:
                                texToDraw = game.EnemySpriteSheets["eliDuck"];
                                break;
                            case Movestate.attacking:
                            case Movestate.attackJumping:
                                switch (attackState)
                                {
                                    case AttackState.basic:
                                        if (basicAttackState != BasicAttackState.none)
                                        {
                                            // Key is the pattern number plus one followed by the
                                            // frame, e.g. pattern two on frame 1 gives "21".
                                            texToDraw = game.EnemySpriteSheets[((int)basicAttackState + 1).ToString() + (attackFrame).ToString()];
                                        }
                                        break;
                                    case AttackState.knockup:
                                        // Knock-up frame 6 reuses the frame 5 picture.
                                        texToDraw = game.EnemySpriteSheets["eliKnockUp" + ((attackFrame < 6) ? attackFrame : 5)];
                                        break;
                                    case AttackState.downSmash:
                                        texToDraw = game.EnemySpriteSheets["eliKnockDown" + (attackFrame)];
                                        break;
                                    case AttackState.sideSmash:
                                        texToDraw = game.EnemySpriteSheets["eliKnockDownAlt" + (attackFrame)];
                                        break;
                                    case AttackState.dash:
                                        texToDraw = game.EnemySpriteSheets["eliDash" + (attackFrame)];
                                        break;
                                    case AttackState.grab:
                                        switch (grabState)
                                        {
                                            case GrabState.miss:
                                                texToDraw = game.EnemySpriteSheets["miss" + (attackFrame)];
                                                break;
                                            case GrabState.grab:
                                                texToDraw = game.EnemySpriteSheets["grab" + (attackFrame)];
                                                break;
                                            case GrabState.smash:
                                                texToDraw = game.EnemySpriteSheets["slam" + (attackFrame)];
                                                break;
                                            case GrabState.throwing:
                                                texToDraw = game.EnemySpriteSheets["throw" + (attackFrame)];
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }

                    }

                    if (movementState != Movestate.offMap)
                    {
                        s.Draw(texToDraw, new Vector2((int)(rec.Center.X), (rec.Center.Y + startY)), null, Color.White * alpha, 0, new Vector2((int)(texToDraw.Bounds.Center.X), (texToDraw.Bounds.Height - 10)), 1, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                    }

                    if (isStunned)
                    {
                        if (facingRight)
                        {
                            // Stars come from the player's sheet, row y 3610, in 530 by 398 cells
                            // chosen by starFrame.
                            s.Draw(player.PlayerSheet, new Vector2((int)(rec.X - 150), (int)(rec.Y - 80)), new Rectangle(530 + 530 * starFrame, 3610, 530, 398), Color.White * alpha);
                        }
                        else
                        {
                            s.Draw(player.PlayerSheet, new Vector2((int)(rec.X + 150), (int)(rec.Y - 80)), new Rectangle(530 + 530 * starFrame, 3610, 530, 398), Color.White * alpha, 0f, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                        }
                    }
                }
        }

        /// <summary>
        /// Starts the landing animation, only after a normal jump, and resets the air combo count
        /// and any pending air attack.
        /// </summary>
        public override void LandOnPlatformLogic()
        {
            if (!knockedBack && !flinching && movementState == Movestate.jumping)
            {
                moveFrame = 0;
                frameDelay = 6;
                landing = true;
                movementState = Movestate.idle;
                basicAttackAmount = 0;
                if (intentions == Intentions.airAttack)
                {
                    intentions = Intentions.none;
                }
            }
        }

        /// <summary>
        /// Moves the body one tick. It handles thrown travel and wall impacts, hovering, gravity,
        /// platform sides, tops and bottoms, and keeps the feet on the current platform.
        /// </summary>
        public override void ImplementGravity()
        {
            if (movementState == Movestate.offMap)
            {
                return;
            }

            // Thrown: straight-line travel with no gravity. The right edge is checked only while
            // moving right; the left edge is checked otherwise.
            if (movementState == Movestate.thrown)
            {
                position += velocity;
                if (VelocityX > 0)
                {
                    if (VitalRec.Right > currentMap.MapWidth)
                    {
                        facingRight = !facingRight;
                        ResetState();
                        velocity = Vector2.Zero;
                        // If the wall breaks, the boss is placed at map centre and goes off the
                        // map. If not, it is clamped to the edge and bounces back with a shake.
                        if ((currentMap as ElisOffice).BreakWall(ElisOffice.BrokenPiece.rightwall))
                        {
                            PositionX = currentMap.mapRec.Center.X - rec.Width / 2;
                            movementState = Movestate.offMap;
                        }
                        else
                        {
                            PositionX = currentMap.MapWidth - rec.Width / 2;
                            game.Camera.ShakeCamera(5, 10, false);
                            KnockBack(new Vector2(-20, -5));
                            movementState = Movestate.idle;
                        }
                    }
                }
                else if (VitalRec.X < 0)
                {
                    facingRight = !facingRight;
                    ResetState();
                    velocity = Vector2.Zero;
                    if ((currentMap as ElisOffice).BreakWall(ElisOffice.BrokenPiece.leftWall))
                    {
                        PositionX = currentMap.mapRec.Center.X - rec.Width / 2;
                        movementState = Movestate.offMap;
                    }
                    else
                    {
                        PositionX = -100;
                        game.Camera.ShakeCamera(5, 10, false);
                        KnockBack(new Vector2(20, -5));
                        movementState = Movestate.idle;
                    }
                }
                return;
            }

            // Hover: while hangInAir is set and vertical speed is under 1, it stays at zero for up
            // to 10 ticks. Otherwise gravity adds 0.8 per tick.
            if (VelocityY < 1 && VelocityY > -1 && hangInAir)
            {
                hangInAirTime++;
                VelocityY = 0;
                if (hangInAirTime == 10)
                {
                    hangInAirTime = 0;
                    hangInAir = false;
                }
            }
            else
            {
                velocity.Y += 0.8f;
            }
            position += velocity;

            // Feet sit 20 px above the point 90 above rec bottom. With height 398 that is
            // position.Y plus 288, and the box stretches down by the falling speed to sweep the
            // distance moved.
            int feetY = (int)position.Y + rec.Height - 20 - distanceFromBottomRecToFeet;
            Rectangle feetRec = new Rectangle(vitalRec.X, feetY, vitalRec.Width, 20 + (velocity.Y > 0 ? (int)velocity.Y : 0));
            Rectangle feetRecStill = new Rectangle(vitalRec.X, feetY, vitalRec.Width, 20);
            Rectangle headRec = new Rectangle(vitalRec.X + 5, vitalRec.Y, vitalRec.Width - 5, 10);
            Rectangle rightSideRec = new Rectangle(vitalRec.X + vitalRec.Width, vitalRec.Y + 5, 25, vitalRec.Height + 35);
            Rectangle leftSideRec = new Rectangle(vitalRec.X - 25, vitalRec.Y + 5, 25, vitalRec.Height + 35);

            for (int i = 0; i < currentMap.Platforms.Count; i++)
            {
                Platform plat = currentMap.Platforms[i];
                if (!plat.Exists)
                {
                    continue;
                }

                // A rising platform's top zone is extended upward by its speed so that it doesn't
                // pass through the feet.
                int riseOffset = plat.Velocity.Y < 0 ? (int)Math.Abs(plat.Velocity.Y) : 0;
                Rectangle platTop = new Rectangle(plat.Rec.X, plat.Rec.Y - riseOffset, plat.Rec.Width, 20 + riseOffset);
                Rectangle platLeft = new Rectangle(plat.Rec.X, plat.Rec.Y + 5, 20, plat.Rec.Height - 3);
                Rectangle platRight = new Rectangle(plat.Rec.X + plat.Rec.Width - 20, plat.Rec.Y + 5, 20, plat.Rec.Height - 3);
                Rectangle platBottom = new Rectangle(plat.Rec.X + 5, plat.Rec.Y + plat.Rec.Height - 10, plat.Rec.Width - 5, 10 + (plat.Velocity.Y > 0 ? (int)plat.Velocity.Y : 0));

                // While knocked back, a sweep the width of the horizontal speed checks for a
                // platform side ahead. On contact the boss is pushed back 2.25 times its speed and
                // the knockback ends.
                if (knockedBack)
                {
                    if (VelocityX >= 0)
                    {
                        Rectangle sweepRec = new Rectangle(rightSideRec.X, rightSideRec.Y, Math.Abs((int)velocity.X), rightSideRec.Height);
                        if (sweepRec.Intersects(platLeft))
                        {
                            PositionX -= VelocityX * 2.25f;
                            knockedBack = false;
                            VelocityX = 0;
                        }
                    }
                    else
                    {
                        Rectangle sweepRec = new Rectangle(leftSideRec.X - Math.Abs((int)VelocityX), leftSideRec.Y, Math.Abs((int)velocity.X), leftSideRec.Height);
                        if (sweepRec.Intersects(platRight))
                        {
                            PositionX += Math.Abs(VelocityX) * 2.25f;
                            knockedBack = false;
                            VelocityX = 0;
                        }
                    }
                }

                // Solid sides push the boss out by moveSpeed and cancel any velocity toward them.
                if (!plat.Passable)
                {
                    if (rightSideRec.Intersects(platLeft))
                    {
                        position.X -= moveSpeed;
                        if (VelocityX > 0)
                        {
                            PositionX -= (int)VelocityX;
                            velocity.X = 0;
                        }
                    }
                    if (leftSideRec.Intersects(platRight))
                    {
                        position.X += moveSpeed;
                        if (VelocityX < 0)
                        {
                            PositionX += (int)Math.Abs(VelocityX);
                            velocity.X = 0;
                        }
                    }
                }

                // Landing counts only while falling. Fast falls over 20 also check the span just
                // travelled above the feet, so they can't skip through a thin top.
                bool landingOnTop = ((feetRec.Intersects(platTop) && !knockedBack) || (feetRecStill.Intersects(platTop) && knockedBack) || new Rectangle(feetRec.X, feetRec.Y, feetRec.Width, (int)velocity.Y).Intersects(platTop)) && velocity.Y > 0;
                bool fellThroughTop = velocity.Y > 20 && new Rectangle(feetRec.X, feetRec.Y - (int)velocity.Y, feetRec.Width, (int)velocity.Y).Intersects(platTop);
                if (landingOnTop || fellThroughTop)
                {
                    // Landing at over 40 per tick onto floor that breaks sends the boss off the
                    // map at map centre.
                    if (velocity.Y > 40 && (currentMap as ElisOffice).CheckBreakFloor(rec))
                    {
                        PositionX = currentMap.mapRec.Center.X - rec.Width / 2;
                        movementState = Movestate.offMap;
                    }
                    currentPlat = plat;
                    // Snaps to the top: with the platform at y 600, position.Y becomes 600 − 398 +
                    // 91 = 293, which puts the feet box at 581–601, overlapping the top by 1 px so
                    // currentPlat is kept.
                    position.Y = plat.Rec.Y - rec.Height + distanceFromBottomRecToFeet + 1;
                    velocity.Y = 0;
                    LandOnPlatformLogic();
                    if (knockedBack)
                    {
                        moveTimer = 0;
                        currentlyInMoveState = false;
                    }
                    if (velocity.X == 0)
                    {
                        knockedBack = false;
                    }
                }

                // A head bump under a solid platform while rising turns the motion into a slow
                // fall.
                bool hitsHead = headRec.Intersects(platBottom) || (VelocityY < 0 && new Rectangle(headRec.X, headRec.Y - (int)Math.Abs(VelocityY), headRec.Width, (int)Math.Abs(VelocityY) + headRec.Height).Intersects(platBottom));
                if (hitsHead && velocity.Y < 0 && !plat.Passable)
                {
                    velocity.Y = 0.8f;
                }
            }

            // Leaves the platform when the feet no longer overlap it.
            if (currentPlat != null && !feetRec.Intersects(currentPlat.Rec))
            {
                currentPlat = null;
            }
            // Clamps the feet inside the current platform's width, so the boss never walks or
            // slides off its edges.
            if (currentPlat != null)
            {
                int feetOffset = Math.Abs(rec.X - feetRec.X);
                if (position.X + feetOffset < currentPlat.Rec.X)
                {
                    velocity.X = 0;
                    position.X = currentPlat.Rec.X - feetOffset;
                }
                if (position.X + feetOffset + feetRec.Width > currentPlat.Rec.X + currentPlat.Rec.Width)
                {
                    velocity.X = 0;
                    position.X = currentPlat.Rec.X + currentPlat.Rec.Width - feetRec.Width - feetOffset;
                }
            }
        }


        /// <summary>
        /// Top-level modes; Draw has no branch for knockedDown, retreating or none, so these show
        /// the first idle frame.
        /// </summary>
        public enum Movestate
        {
            idle,
            attacking,
            attackJumping,
            moving,
            knockedDown,
            retreating,
            jumping,
            ducking,
            grabbed,
            thrown,
            offMap,
            superHeal,
            none

        }
        /// <summary>
        /// Attack being performed while attacking or attackJumping.
        /// </summary>
        public enum AttackState
        {
            none,
            basic,
            grab,
            knockup,
            downSmash,
            sideSmash,
            dash
        }
        /// <summary>
        /// Plan rolled while idle; airAttack only comes from the knock-up follow-up.
        /// </summary>
        public enum Intentions
        {
            none,
            basic,
            grab,
            knockup,
            downSmash,
            sideSmash,
            dash,
            airAttack

        }
        /// <summary>
        /// Combo swing patterns. Their order matters: Next(3) yields values 0–2, so none must stay
        /// last, and Draw adds one to the value to build texture keys.
        /// </summary>
        public enum BasicAttackState
        {
            one,
            two,
            three,
            none
        }
        /// <summary>
        /// Grab sub-states; each has its own texture prefix in Draw.
        /// </summary>
        enum GrabState
        {
            grab,
            smash,
            throwing,
            miss,
        }


    }
}
