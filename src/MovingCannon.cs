/*
 * Runs one wheeled cannon enemy each frame: it picks a shot type once, fills fixed pools of
 * projectiles and puddles to match, then alternates between wandering, approaching, retreating and
 * firing depending on the player's distance. Update drives Move, and Move chooses between idle
 * wandering, MoveTowardPlayer, MoveAwayFromPlayer and Attack. UpdateCannonPosition stores the gun
 * angle and the aim vector that Attack later launches a glob along. Attack re-arms attackCooldown,
 * which Update counts down and Draw uses to tint the gun caps. Globs are recycled rather than
 * created, and a poison glob that lands turns into a puddle taken from the second pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// Uses its own sprite-sheet layout. Body layers are 332 by 332 cells rotated with the wheels,
    /// and gun frames are 510 by 183 cells that rotate toward the player.
    /// </summary>
    public class MovingCannon : Enemy
    {
        public enum ShotType
        {
            poison,
            flash,
            exploding,
            random
        }

        /// <summary>
        /// Radians straight from Math.Atan2, passed unconverted to SpriteBatch.Draw.
        /// </summary>
        float gunRotation;
        /// <summary>
        /// Degrees, kept in [0, 360) by UpdateWheelRotation and converted to radians only when
        /// drawing.
        /// </summary>
        float wheelRotation;

        Vector2 gunPos;
        /// <summary>
        /// Vector from the gun centre to the aim point; Attack normalizes a copy of it to get the
        /// launch direction.
        /// </summary>
        Vector2 gunToPlayer;

        /// <summary>
        /// Beyond this distance the cannon drives toward the player; inside it the cannon aims, and
        /// may retreat or fire.
        /// </summary>
        int meleeRange;
        /// <summary>
        /// Chosen per instance in 350..699, so it is always inside meleeRange and leaves a band up
        /// to 800 where the cannon holds still.
        /// </summary>
        int retreatRange;
        int explodeDamage;
        int flinchNum;
        int poisonShotDamage;
        int flashShotDamage;

        /// <summary>
        /// Fixed set of five reusable shots; a shot is fired only if one of them is dead.
        /// </summary>
        List<BouncingGlob> globPool;
        /// <summary>
        /// Filled only for poison cannons, so other shot types never create puddles.
        /// </summary>
        List<PoisonPuddle> poisonPuddlePool;

        Rectangle gunRec;
        Color shotColor;

        public ShotType shotType;

        /// <summary>
        /// Ticks still to wait before MoveTowardPlayer or MoveAwayFromPlayer moves again; refilled
        /// whenever the cannon holds position.
        /// </summary>
        int moveDelay;
        int maxMoveDelay = 60;

        /// <summary>
        /// Tracks whether the rolling sound was started, so the start and stop sounds play once per
        /// run of movement instead of every tick.
        /// </summary>
        bool movementSoundPlaying;

        public MovingCannon(Vector2 pos, string name, Game1 g, ref Player play, MapClass cur, EnemyLevel enemyLevel = EnemyLevel.basic, ShotType shotType = ShotType.random) :
            base(pos, name, g, ref play, cur, EnemyLevel.ten)
        {
            displayName = "Ground Defense System";

            this.enemyLevel = enemyLevel;

            // Level-specific stats; a level not listed here keeps the base values, and the twenty
            // case leaves both shot damages at zero.
            switch (enemyLevel)
            {
                case EnemyLevel.basic:
                    health = 10000;
                    maxHealth = health;
                    level = 28;
                    experienceGiven = 1150;
                    tolerance = 300;
                    maxHealthDrop = 32;
                    moneyToDrop = 1.3f;
                    explodeDamage = 700;
                    poisonShotDamage = 250;
                    flashShotDamage = 400;
                    break;

                case EnemyLevel.twenty:
                    health = 3000;
                    maxHealth = 3000;
                    level = 20;
                    experienceGiven = 220;
                    tolerance = 130;
                    maxHealthDrop = 25;
                    moneyToDrop = .39f;
                    explodeDamage = 125;
                    break;

                case EnemyLevel.ch4Tier3:
                    health = 20000;
                    maxHealth = health;
                    level = 36;
                    experienceGiven = 1700;
                    tolerance = 370;
                    maxHealthDrop = 55;
                    moneyToDrop = 1.3f;
                    explodeDamage = 1270;
                    poisonShotDamage = 500;
                    flashShotDamage = 606;
                    break;
            }

            this.shotType = shotType;

            // Drawn before the shot type is resolved, so each cannon keeps its own preferred
            // standoff distance.
            retreatRange = Game1.randomNumberGen.Next(350, 700);

            // Next(3) yields 0, 1 or 2, which maps to poison, flash or exploding, so a resolved
            // cannon never keeps the random value.
            if (this.shotType == ShotType.random)
                this.shotType = (ShotType)(Game1.randomNumberGen.Next(3));

            shotColor = Color.White;
            // The tint is used for the fire glow and for the cap warning in Draw; it stays white
            // only if the switch matches nothing.
            switch (this.shotType)
            {
                case ShotType.poison:
                    shotColor = new Color(237, 0, 140);
                    break;
                case ShotType.flash:
                    shotColor = new Color(0, 155, 255);
                    break;
                case ShotType.exploding:
                    shotColor = new Color(255, 138, 0);
                    break;
            }

            // Draw assumes a 332-pixel square for every body layer, so this size has to match the
            // sheet cells.
            rec = new Rectangle((int)position.X, (int)position.Y, 332, 332);

            currentlyInMoveState = false;

            vitalRec = new Rectangle(197, 84, rec.Width, rec.Height);

            enemySpeed = 4;

            distanceFromFeetToBottomOfRectangle = 0;

            UpdateNameAndLevelString();

            rectanglePaddingLeftRight = 0;

            hostile = true;

            // Assigned again here, so the speed actually used is 6 pixels per tick.
            enemySpeed = 6;

            // Effective pause after holding position, replacing the field's starting value of 60.
            maxMoveDelay = 20;

            globPool = new List<BouncingGlob>();
            poisonPuddlePool = new List<PoisonPuddle>();
            // Five globs per cannon cap how many shots can be in flight, and five puddles cap how
            // many can be on the ground at once.
            for (int i = 0; i < 5; i++)
            {
                switch (this.shotType)
                {
                    case ShotType.poison:
                        globPool.Add(new PoisonGlob(BouncingGlob.Type.cannon));
                        poisonPuddlePool.Add(new PoisonPuddle());
                        break;
                    case ShotType.flash:
                        globPool.Add(new FlashGlob(BouncingGlob.Type.cannon));
                        break;
                    case ShotType.exploding:
                        globPool.Add(new ExplodingGlob(BouncingGlob.Type.cannon));
                        break;
                }
            }

            meleeRange = 800;

            fullAttackCooldown = 200;

            // 510 by 183 matches the gun frame cells read in Draw; UpdateRectangles sets its
            // position each frame.
            gunRec = new Rectangle(0, 0, 510, 183);

            canBeKnockbacked = false;
        }

        /// <summary>
        /// Draw picks its sheet regions directly, so no frame rectangle is needed from here.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            //irrelevant
            return new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Respawning or stunned cannons neither count down nor move, but their shots in flight
        /// still update below.
        /// </summary>
        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);

            if (!respawning && !isStunned)
            {
                attackCooldown--;

                // Fires only on the exact tick the counter crosses zero; later ticks go negative
                // and stay silent until Attack re-arms it.
                if (attackCooldown == 0)
                    PlaySound("cannon_ready");

                // During hit pause the cannon freezes in place, while its projectiles keep flying.
                if (hitPauseTimer <= 0)
                    Move(mapwidth);
            }

            //live glob update
            for (int i = 0; i < globPool.Count; i++)
            {
                // A glob that has finished but is still flagged active has not yet been recycled;
                // it gets one chance to spawn a puddle and is then reset.
                if (globPool[i].dead && globPool[i].active)
                {
                    if (globPool[i] is PoisonGlob && globPool[i].hitGround)
                    {
                        // Takes the first free puddle; if all five are on the map, the landing
                        // leaves no puddle.
                        for (int j = 0; j < poisonPuddlePool.Count; j++)
                        {
                            if (poisonPuddlePool[j].dead)
                            {
                                // Sits on the glob's X and 115 pixels above the top of the
                                // platform it hit, so the puddle rests on that surface.
                                poisonPuddlePool[j].Setup(globPool[i].rec.X, globPool[i].collidingPlatrec.Y - 115, 600, game.EnemySpriteSheets["poison puddle"],
                                   120, poisonShotDamage, level, false);
                                currentMap.Projectiles.Add(poisonPuddlePool[j]);

                                break;
                            }
                        }
                    }

                    // Resets every finished glob, landed or not, so Attack can pick it again.
                    globPool[i].Reset();
                }
                else if (!globPool[i].dead)
                    globPool[i].Update(currentMap.Platforms);
            }
        }

        /// <summary>
        /// Ties the hit box and the gun to the body rectangle after the base class has moved it.
        /// </summary>
        public override void UpdateRectangles()
        {
            base.UpdateRectangles();

            if (facingRight)
                vitalRec.X = rec.X;
            else
                vitalRec.X = rec.X;

            vitalRec.Y = rec.Y;

            // The death box always matches the hit box.
            deathRec = vitalRec;

            // The gun rectangle is wider than the body, so it is shifted left and down to place
            // its pivot over the chassis.
            gunRec.X = rec.X - 89;
            gunRec.Y = rec.Y + 79;
        }

        /// <summary>
        /// Each call turns the wheels 4 degrees, which is 90 calls per full turn. Passing true
        /// lowers the angle and false raises it, and the angle wraps into [0, 360).
        /// </summary>
        public void UpdateWheelRotation(bool right)
        {
            if (!movementSoundPlaying)
            {
                movementSoundPlaying = true;
                PlaySound("cannon_move");
            }

            if (!right)
            {
                wheelRotation += 4f;
                if (wheelRotation >= 360)
                    wheelRotation -= 360;
            }
            else
            {
                wheelRotation -= 4f;
                if (wheelRotation <= 0)
                    wheelRotation += 360;
            }
        }

        //updates gun angle
        public void UpdateCannonPosition()
        {
            // Aims from the body's centre, the same point Attack launches globs from.
            gunPos = new Vector2(rec.Center.X, rec.Center.Y);
            if (shotType == ShotType.poison)
                gunToPlayer = new Vector2(player.VitalRec.Center.X, player.VitalRec.Y - 50) - gunPos;
            else
                gunToPlayer = new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y) - gunPos;
            gunRotation = (float)Math.Atan2(gunToPlayer.Y, gunToPlayer.X);
        }

        /// <summary>
        /// Called each tick from Update unless stunned, respawning or paused. It wanders when the
        /// player is far away or out of reach vertically, and otherwise runs the approach, retreat
        /// and fire logic.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);

            float dis = Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y), new Vector2(vitalRec.Center.X, vitalRec.Center.Y));

            // Wanders when not hostile, more than 1700 pixels away, or more than 550 pixels apart
            // vertically.
            if (hostile == false || dis > 1700 || verticalDistanceToTarget > 550)
            {
                if (knockedBack == false && enemyState != EnemyState.attacking)
                {
                    // Picks a new random behaviour only after the previous one has run out: 0
                    // stands, 1 drives right, 2 drives left, each for 10 to 199 ticks.
                    if (currentlyInMoveState == false)
                    {
                        moveState = Game1.randomNumberGen.Next(0, 3);
                        moveTimer = Game1.randomNumberGen.Next(10, 200);
                        moveFrame = 0;
                    }
                    if (moveState == 0)
                    {
                        if (movementSoundPlaying)
                        {
                            movementSoundPlaying = false;
                            PlaySound("cannon_move_stop");
                        }
                        {
                            enemyState = EnemyState.standing;
                            // Two idle frames that switch every 5 ticks.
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
                        }
                        currentlyInMoveState = true;
                        moveTimer--;
                    }
                    else if (moveState == 1)
                    {
                        enemyState = EnemyState.moving;
                        if (currentlyInMoveState == false)
                        {
                            moveFrame = 0;
                        }
                        // true lowers the wheel angle, the direction used for rightward travel in
                        // this branch.
                        UpdateWheelRotation(true);
                        currentlyInMoveState = true;
                        moveTimer--;
                        // Stops 6 pixels short of the map's right edge; past that it keeps its
                        // state but does not move.
                        if (position.X <= mapWidth - 6)
                        {
                            position.X += enemySpeed;
                        }
                    }
                    else if (moveState == 2)
                    {
                        enemyState = EnemyState.moving;
                        if (currentlyInMoveState == false)
                        {
                            moveFrame = 0;
                        }
                        UpdateWheelRotation(false);
                        currentlyInMoveState = true;
                        moveTimer--;
                        // Left-edge guard: the padded left side must stay at least 6 pixels from
                        // the map edge.
                        if (position.X + rectanglePaddingLeftRight - 20 >= 6)
                        {
                            position.X -= enemySpeed;
                        }
                    }
                    if (moveTimer <= 0)
                    {
                        currentlyInMoveState = false;
                    }
                    // Wandering replaces all combat logic for this tick.
                    return;
                }

            }

            if (hostile && dis <= 1700 && knockedBack == false)
            {
                // Outside 800 pixels it only drives closer and does not aim.
                if (dis > meleeRange && knockedBack == false)
                {
                    MoveTowardPlayer(mapWidth);
                }
                else if (knockedBack == false)
                {
                    UpdateCannonPosition();

                    // Example: with retreatRange 500, a player 400 pixels away makes it back off,
                    // while one at 650 makes it hold and refill moveDelay.
                    if (dis < retreatRange)
                    {
                        MoveAwayFromPlayer(mapWidth);
                    }
                    else
                    {
                        // Holding refills the delay, so the next approach or retreat starts 20
                        // ticks late and short hops between the zones are damped.
                        moveDelay = maxMoveDelay;
                        if (movementSoundPlaying)
                        {
                            movementSoundPlaying = false;
                            PlaySound("cannon_move_stop");
                        }
                    }

                    // Fires only once the cooldown has run out and it is not already firing;
                    // frameDelay is set to 5 so Attack's first frame lasts a full 5 ticks.
                    if (attackCooldown <= 0 && enemyState != EnemyState.attacking)
                    {
                        UpdateCannonPosition();
                        moveFrame = 0;
                        frameDelay = 5;
                        enemyState = EnemyState.attacking;

                        PlaySound("cannon_shoot");
                    }
                }
                // Once started, Attack runs every tick within 1700 pixels, even while driving or
                // retreating, until it resets the state itself.
                if (enemyState == EnemyState.attacking)
                {
                    Attack(explodeDamage, Vector2.Zero);
                }
            }
        }

        /// <summary>
        /// Each call either moves the cannon enemySpeed pixels toward the player's centre or spends
        /// one tick of moveDelay, and it re-aims the gun whenever it moves.
        /// </summary>
        public override void MoveTowardPlayer(int mapWidth)
        {
            if (moveDelay <= 0)
            {
                UpdateCannonPosition();

                // Player to the left: drive left, with the wheels turning the same way as in
                // rightward wander, then clamp to the left edge.
                if (player.VitalRec.Center.X < vitalRec.Center.X)
                {
                    if (currentlyInMoveState == false)
                    {
                        moveFrame = 0;
                    }

                    UpdateWheelRotation(true);

                    if (position.X + rectanglePaddingLeftRight - 20 >= 6)
                    {
                        position.X -= enemySpeed;
                    }
                }
                else
                {
                    if (currentlyInMoveState == false)
                    {
                        moveFrame = 0;
                    }

                    UpdateWheelRotation(false);

                    if (position.X <= mapWidth - 6)
                    {
                        position.X += enemySpeed;
                    }
                }
            }
            else
                moveDelay--;
        }

        /// <summary>
        /// Mirror of MoveTowardPlayer: it drives away from the side the player is on, with the same
        /// delay, aiming and edge limits.
        /// </summary>
        public void MoveAwayFromPlayer(int mapWidth)
        {
            if (moveDelay <= 0)
            {
                UpdateCannonPosition();

                // Player to the right, so the cannon backs off to the left.
                if (player.VitalRec.Center.X > vitalRec.Center.X)
                {
                    if (currentlyInMoveState == false)
                    {
                        moveFrame = 0;
                    }

                    UpdateWheelRotation(true);

                    if (position.X + rectanglePaddingLeftRight - 20 >= 6)
                    {
                        position.X -= enemySpeed;
                    }
                }
                else
                {
                    if (currentlyInMoveState == false)
                    {
                        moveFrame = 0;
                    }

                    UpdateWheelRotation(false);

                    if (position.X <= mapWidth - 6)
                    {
                        position.X += enemySpeed;
                    }
                }
            }
            else
                moveDelay--;
        }

        //fires from the gun
        public override void Attack(int damage, Vector2 kb)
        {
            // Runs once per tick while attacking and advances the firing animation. A single glob
            // leaves on frame 4, and the sequence ends once the frame reaches 7.
            base.Attack(damage, kb);

            enemyState = EnemyState.attacking;

            // Re-armed every tick during the attack, so the countdown in Update only starts after
            // the attack ends.
            attackCooldown = fullAttackCooldown;

            frameDelay--;

            // Each attack frame lasts 5 ticks, so frame 4 is reached after about 20 ticks and the
            // attack finishes after about 35.
            if (frameDelay == 0)
            {
                //if in firing frame
                attackFrame++;
                frameDelay = 5;
                if (attackFrame == 4)
                {
                    //get cannon/player distance
                    float dis = Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y), new Vector2(vitalRec.Center.X, vitalRec.Center.Y));
                    Vector2 gun = new Vector2(gunToPlayer.X, gunToPlayer.Y);
                    // Only the direction is kept; the launch speed comes from the per-type integer
                    // argument below.
                    gun.Normalize();

                    foreach (BouncingGlob g in globPool)
                    {
                        // Only the first dead glob is considered; every branch breaks, so at most
                        // one shot leaves per attack.
                        if (g.dead)
                        {
                            if (g is ExplodingGlob)
                            {
                                int randNum = Game1.randomNumberGen.Next(-25, 25);
                                // The horizontal gap divided by 15, kept in 30..46, then shifted
                                // by -2.5..2.4. Example: a 600-pixel gap gives 40, and randNum 12
                                // makes 41.2, passed as 41.
                                float randComponent = (float)horizontalDistanceToTarget / 15;
                                randComponent = HelperMethods.Clamp(randComponent, 30, 46);

                                randComponent += ((float)randNum / 10.0f);

                                g.SetGlob((int)gunPos.X, (int)(gunPos.Y - g.rec.Height / 2), 180, gun, gunRotation, explodeDamage,
                                    new Vector2(25, -10), (int)randComponent, level, 0);
                                break;
                            }

                            if (g is PoisonGlob)
                            {
                                // Grows with the straight-line distance; at 900 pixels the
                                // argument is 45.
                                float randComponent = dis / 20;
                                g.SetGlob((int)gunPos.X, (int)(gunPos.Y - g.rec.Height / 2), 180, gun, gunRotation, poisonShotDamage,
                                    new Vector2(5, -5), (int)randComponent, level, 300);
                                break;
                            }

                            if (g is FlashGlob)
                            {
                                // Flash shots use a fixed 18, so their range does not depend on
                                // how far away the player is.
                                g.SetGlob((int)gunPos.X, (int)(gunPos.Y - g.rec.Height / 2), 180, gun, gunRotation, flashShotDamage,
                                    new Vector2(5, -5), 18, level, 120);
                                break;
                            }

                            break;
                        }
                    }
                }
            }

            // End of the firing animation: it returns to standing and restarts the full cooldown.
            if (attackFrame >= 7)
            {
                attackFrame = 0;
                attackCooldown = fullAttackCooldown;
                enemyState = EnemyState.standing;
                attackRec = new Rectangle(0, 0, 0, 0);
                moveFrame = 0;
            }

            // Keeps the idle wander from choosing a new behaviour on the same tick the attack ran.
            currentlyInMoveState = true;
        }

        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
        }

        /// <summary>
        /// Interruption resets the animation and sets a cooldown of 120, shorter than the 200 set
        /// when an attack finishes normally, so the cannon can fire again sooner.
        /// </summary>
        public override void StopAttack()
        {
            base.StopAttack();
            attackFrame = 0;
            attackCooldown = 120;
            enemyState = EnemyState.standing;
            currentlyInMoveState = false;
            attackRec = new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Layers are drawn from the back forward, all centred on the body or gun rectangle and
        /// faded by alpha. Body layers spin with wheelRotation, converted from degrees.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            //outline
            s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(0, 0, 332, 332), Color.White * alpha, wheelRotation * (float)(Math.PI / 180), new Vector2(rec.Width / 2, rec.Height / 2),
                     1, SpriteEffects.None, 0);
            //fire glow
            s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(332, 0, 332, 332), shotColor * alpha, wheelRotation * (float)(Math.PI / 180), new Vector2(rec.Width / 2, rec.Height / 2),
                     1, SpriteEffects.None, 0);

            //wheels
            s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(664, 0, 332, 332), Color.White * alpha, wheelRotation * 0.75f * (float)(Math.PI / 180), new Vector2(rec.Width / 2, rec.Height / 2),
                    1, SpriteEffects.None, 0);
            // The second wheel layer turns at half the angle and the one above it at three
            // quarters, so the layers roll at different rates.
            s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(996, 0, 332, 332), Color.White * alpha, wheelRotation * 0.5f * (float)(Math.PI / 180), new Vector2(rec.Width / 2, rec.Height / 2),
                     1, SpriteEffects.None, 0);

            //gun
            s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(510 * attackFrame, 515, 510, 183), Color.White * alpha, gunRotation, new Vector2(gunRec.Width / 2, gunRec.Height / 2),
                     1, SpriteEffects.None, 0);
            //cap
            if (enemyState != EnemyState.attacking)
            {
                // Warning caps over the gun: the first takes the shot colour once the cooldown
                // falls below 66 ticks (a third of 200), the second below 10 ticks.
                s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(510, 332, 510, 183), attackCooldown < fullAttackCooldown * 0.33f ? shotColor * alpha : Color.White * alpha, gunRotation, new Vector2(gunRec.Width / 2, gunRec.Height / 2),
                        1, SpriteEffects.None, 0);
                s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(1020, 332, 510, 183), attackCooldown < fullAttackCooldown * 0.05f ? shotColor * alpha : Color.White * alpha, gunRotation, new Vector2(gunRec.Width / 2, gunRec.Height / 2),
                        1, SpriteEffects.None, 0);
            }

            //draw burn
            if (burnManager.finished == false)
            {
                // While burning, the layers are drawn again tinted by the burn colour and opacity,
                // and the burn manager draws its own effect last.
                s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(664, 0, 332, 332), burnManager.fireColor * alpha * burnManager.fireAlpha, 0f, new Vector2(rec.Width / 2, rec.Height / 2),
                     1, SpriteEffects.None, 0);

                //fire
                s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(0, 0, 332, 332), burnManager.fireColor * alpha * burnManager.fireAlpha, wheelRotation * (float)(Math.PI / 180), new Vector2(rec.Width / 2, rec.Height / 2),
                     1, SpriteEffects.None, 0);

                //wheels
                s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(332, 0, 332, 332), shotColor * alpha, wheelRotation * (float)(Math.PI / 180), new Vector2(rec.Width / 2, rec.Height / 2),
                    1, SpriteEffects.None, 0);

                //gun
                s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(510 * attackFrame, 515, 510, 183), Color.White * alpha, gunRotation, new Vector2(gunRec.Width / 2, gunRec.Height / 2),
                    1, SpriteEffects.None, 0);

                //gun fire
                s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(510 * attackFrame, 515, 510, 183), burnManager.fireColor * alpha * burnManager.fireAlpha,
                    gunRotation, new Vector2(gunRec.Width / 2, gunRec.Height / 2), 1, SpriteEffects.None, 0);

                //cap
                if (enemyState != EnemyState.attacking)
                {
                    s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(510, 332, 510, 183), attackCooldown < fullAttackCooldown * 0.33f ? shotColor * alpha : Color.White * alpha, gunRotation, new Vector2(gunRec.Width / 2, gunRec.Height / 2),
                            1, SpriteEffects.None, 0);
                    s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(1020, 332, 510, 183), attackCooldown < fullAttackCooldown * 0.05f ? shotColor * alpha : Color.White * alpha, gunRotation, new Vector2(gunRec.Width / 2, gunRec.Height / 2),
                            1, SpriteEffects.None, 0);
                }

                burnManager.Draw(s);
            }

            //live glob draw
            for (int i = 0; i < globPool.Count; i++)
            {
                // Each shot type uses its own texture; anything that is neither poison nor
                // exploding is drawn as a flash glob.
                if (globPool[i].dead == false)
                {
                    if (globPool[i] is PoisonGlob)
                        globPool[i].Draw(s, game.EnemySpriteSheets["spit"]);
                    else if (globPool[i] is ExplodingGlob)
                        globPool[i].Draw(s, game.EnemySpriteSheets["bomb pill"]);
                    else
                        globPool[i].Draw(s, game.EnemySpriteSheets["flash glob"]);
                }
            }

            // Hidden in theater mode and while the map's time is frozen.
            if (Game1.theaterMode == false && currentMap.timeFreeze <= 0)
                DrawHealthBar(s);

            DrawStun(s);
            DrawPoison(s);
        }

        /// <summary>
        /// Drawn only after the cannon has lost health, above the hit box with its name and level.
        /// The box is nudged 5 pixels toward the side it faces.
        /// </summary>
        public override void DrawHealthBar(SpriteBatch s)
        {
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 70;
                healthBarRec.Y = vitalRec.Y - 70 + 2;
                if (facingRight)
                {
                    healthBoxRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 + 5;
                    healthBarRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 + 5 + 2;
                }
                else
                {
                    healthBoxRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 - 5;
                    healthBarRec.X = vitalRec.X + vitalRec.Width / 2 - healthBack.Width / 2 - 5 + 2;
                }

                s.Draw(healthBack, healthBoxRec, Color.White);

                // Goes from green to yellow to red. At 7500 of 10000 health red is 0.25 and green
                // is 1; at 2500 red is 1 and green is 0.5.
                if (health > maxHealth / 2)
                {
                    greenColor = 1f;
                    redColor = 1f - ((float)health / (float)maxHealth);
                }
                else
                {
                    redColor = 1f;
                    greenColor = health / (maxHealth / 2f);
                }

                // The fill is cropped to healthBarRec's own width, so its length does not change
                // with health; only the colour does.
                s.Draw(healthFore, healthBarRec, new Rectangle?(new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height)),
                    new Color(redColor, greenColor, 0));

                //Making her transparent so you cant tell how much health
                s.Draw(healthFore, healthBarRec, new Rectangle?(new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height)),
                    Color.Gray * 0.4f);

                float nameAndLevelWidth2 = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - nameAndLevelWidth2 / 2f),
                    healthBoxRec.Y - 25 - 2, Color.Black, Color.White, 1);
            }
        }

        public override void CheckWalkCollisions(int damage, Vector2 knockback)
        {
            base.CheckWalkCollisions(damage, knockback);
        }

        /// <summary>
        /// Rolls for loot. A cannon still alive when this runs uses a fixed 15, which always gives
        /// steel plates and never the rare bone item.
        /// </summary>
        public override void DropItem()
        {
            base.DropItem();

            int rand;
            if (health <= 0)
                rand = Game1.randomNumberGen.Next(0, 101);
            else
                rand = 15;

            // Only basic cannons can drop one of three bone items, on a roll of 0, 1 or 2 out of
            // 0..100, and that rerolls the number used for plates.
            if (enemyLevel == EnemyLevel.basic)
                if (rand < 3)
                {
                    int rand2 = Game1.randomNumberGen.Next(3);

                    if (rand2 == 0)
                        currentMap.Drops.Add(new EnemyDrop(new MiscBone(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    else if (rand2 == 1)
                        currentMap.Drops.Add(new EnemyDrop(new Skeleton(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    else
                        currentMap.Drops.Add(new EnemyDrop(new BoneCream(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));

                    rand = Game1.randomNumberGen.Next(0, 101);
                }

            // A roll under 50 drops steel plates; the loop bound is drawn again on every check, so
            // one plate always drops and a second only if that later draw is 2.
            if (rand < 50)
            {
                for (int i = 0; i < Game1.randomNumberGen.Next(1, 3); i++)
                {
                    currentMap.Drops.Add(new EnemyDrop("Steel Plate", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
            }
        }
    }
}
