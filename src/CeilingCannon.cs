/*
 * Runs a fixed ceiling enemy that turns its gun toward the player, fires pooled globs of one kind
 * and draws itself in layered sprite parts. The constructor sets stats by tier, turns a random
 * shot kind into one of three, and fills a pool of five globs, plus five puddles for poison. Each
 * Update counts the cooldown down and calls Move, which aims through UpdateCannonPosition and
 * starts or continues Attack. Attack launches a dead glob on frame 4 and resets the cooldown after
 * frame 7. Update then advances live globs, turns landed poison globs into puddles and recycles
 * finished ones, while Draw reads attackFrame and attackCooldown to pick the gun frame and glow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class CeilingCannon : Enemy
    {
        /// <summary>
        /// Distance between vital rec centers at or below which the cannon stops calling
        /// MoveTowardPlayer and fires instead; set from the constructor's range argument.
        /// </summary>
        int meleeRange;
        int explodeDamage;
        int flinchNum;
        int poisonShotDamage;
        int flashShotDamage;
        /// <summary>
        /// Angle in radians from Math.Atan2 in UpdateCannonPosition; used both as the gun sprite
        /// rotation and as the launch angle handed to each glob.
        /// </summary>
        float gunRotation;
        /// <summary>
        /// Set once from the constructor's rot argument. UpdateRectangles uses it as a raw pixel
        /// shift of the gun, while Draw multiplies it by 0.01745329f to get the body's rotation.
        /// </summary>
        float wheelRotation;
        Vector2 gunPos;
        Vector2 gunToPlayer;
        /// <summary>
        /// Reusable shots, all of the one type chosen in the constructor. A glob with dead set is
        /// free to fire, and Attack never creates new ones, so at most five can be in flight.
        /// </summary>
        List<BouncingGlob> globPool;
        /// <summary>
        /// Filled only for poison cannons; stays empty for the other shot types, so no puddles can
        /// appear for them.
        /// </summary>
        List<PoisonPuddle> poisonPuddlePool;
        /// <summary>
        /// Destination area of the 510x183 gun sprite, placed relative to rec in UpdateRectangles.
        /// </summary>
        Rectangle gunRec;
        /// <summary>
        /// random is only meaningful as a constructor argument; the constructor replaces it with
        /// one of the other three, so Attack and Draw never see it.
        /// </summary>
        public enum ShotType { poison, flash, exploding, random};
        public ShotType shotType;
        /// <summary>
        /// Tint for the colored band on the body, the ready glow on the gun and every
        /// shot-type-specific overlay in Draw.
        /// </summary>
        Color shotColor;
        /// <summary>
        /// Tier stats come from enemyLevel, and the shot type decides which glob class fills the
        /// pool. The base constructor always receives EnemyLevel.ten, and the enemyLevel argument
        /// is stored afterwards.
        /// </summary>
        public CeilingCannon(Vector2 pos, String name, Game1 g, ref Player play, MapClass cur, int range = 800, EnemyLevel enemyLevel = EnemyLevel.basic, ShotType shotType = ShotType.random, float rot = 0)
            : base(pos, name, g, ref play, cur, EnemyLevel.ten)
        {
            displayName = "Ceiling Defense System";
            this.enemyLevel = enemyLevel;
            // Only these five tiers set health, rewards and damage here, and each damage value is
            // passed on later to the glob or puddle it belongs to.
            switch (enemyLevel)
            {
                
                case EnemyLevel.basic:
                    
                    health = 7000;
                    maxHealth = health;
                    level = 27;
                    experienceGiven = 1200;
                    tolerance = 300;
                    maxHealthDrop = 33;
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
                    moneyToDrop = 0.39f;
                    explodeDamage = 575;
                    poisonShotDamage = 100;
                    flashShotDamage = 250;
                    break;
                case EnemyLevel.ch4Tier1:
                    health = 10000;
                    maxHealth = health;
                    level = 32;
                    experienceGiven = 1300;
                    tolerance = 300;
                    maxHealthDrop = 50;
                    moneyToDrop = 1.3f;
                    explodeDamage = 850;
                    poisonShotDamage = 300;
                    flashShotDamage = 450;
                    break;
                case EnemyLevel.ch4Tier2:
                    health = 15000;
                    maxHealth = health;
                    level = 34;
                    experienceGiven = 1700;
                    tolerance = 370;
                    maxHealthDrop = 55;
                    moneyToDrop = 1.3f;
                    explodeDamage = 1070;
                    poisonShotDamage = 400;
                    flashShotDamage = 536;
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
            if (this.shotType == ShotType.random)
            {
                // Next(3) returns 0, 1 or 2, which cast to poison, flash or exploding in
                // declaration order, so a random cannon never stays random.
                this.shotType = (ShotType)Game1.randomNumberGen.Next(3);                
            }
            shotColor = Color.White;
            wheelRotation = rot;
            // No case for random is needed here, because the value was already resolved above.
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
            // 342x178 matches the body source rectangles used in Draw.
            rec = new Rectangle((int)position.X, (int)position.Y, 342, 178);//set the size of the enemy
            //set the vital rec
            currentlyInMoveState = false;
            // Only the size of this rectangle lasts; UpdateRectangles overwrites X and Y with
            // rec's position on every call.
            vitalRec = new Rectangle(197, 84, rec.Width, rec.Height);
            enemySpeed = 4;
            //update the healthbars and stuff
            distanceFromFeetToBottomOfRectangle = 0;
            UpdateNameAndLevelString();
            rectanglePaddingLeftRight = 0;
            hostile = true;

            globPool = new List<BouncingGlob>();
            poisonPuddlePool = new List<PoisonPuddle>();

            //only ranged
            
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
            // With the default range of 800, a player between 800 and 1700 pixels away triggers
            // MoveTowardPlayer, and a player at 800 or closer gets shot at.
            meleeRange = range;
            // Cooldown restored after each finished attack. Draw also uses it as the base for its
            // glow thresholds: 66 frames (200 * 0.33) and 10 frames (200 * 0.05).
            fullAttackCooldown = 200;
            canBeKnockbacked = false;

            gunRec = new Rectangle(0, 0, 510, 183);
        }
        /// <summary>
        /// Draw chooses its own fixed source rectangles and never calls this, so an empty rectangle
        /// is returned.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Update(int mapwidth)
        {
            //if its dead turn it off, update the animation frame, and update its rectangle
            base.Update(mapwidth);
            // While respawning or stunned, the cooldown freezes and no aiming or attacking
            // happens, but the glob loop below still runs.
            if (!respawning && !isStunned)
            {
                // The countdown keeps going below zero; Move tests attackCooldown <= 0, so a
                // negative value still counts as ready.
                attackCooldown--;
                if (attackCooldown == 0)
                {
                    // The equality test makes the ready sound play once per cooldown, on the
                    // single frame the count passes through zero.
                    PlaySound("cannon_ready");
                }

                if (hitPauseTimer <= 0)//only can update if not in hit pause
                    Move(mapwidth);
            }
            // A glob that is dead but still active has just finished, so it is handled once here
            // and then Reset, which makes it available to Attack again.
            for (int i = 0; i < globPool.Count; i++)
            {
                if (globPool[i].dead && globPool[i].active)
                {
                    if (globPool[i] is PoisonGlob)
                    {
                        // Only a poison glob that ended on a platform leaves a puddle; one that
                        // ended some other way is simply reset.
                        if (globPool[i].hitGround)
                        {
                            for (int j = 0; j < poisonPuddlePool.Count; j++)
                            {
                                if (poisonPuddlePool[j].dead)
                                {
                                    // The puddle takes the glob's X and sits 115 pixels above the
                                    // top of the platform the glob touched, and it deals
                                    // poisonShotDamage at the cannon's level.
                                    poisonPuddlePool[j].Setup(globPool[i].rec.X, globPool[i].collidingPlatrec.Y - 115, 600, game.EnemySpriteSheets["poison puddle"], 120, poisonShotDamage, level, false);
                                    // Added to the map's projectile list so the map handles it
                                    // from here on; the break means only the first free puddle is
                                    // used, and if none is free the landing leaves no puddle.
                                    currentMap.Projectiles.Add(poisonPuddlePool[j]);
                                    break;
                                }
                            }
                        }
                    }
                    globPool[i].Reset();
                }
                else if (!globPool[i].dead)
                {
                    // Live globs move and collide against the current map's platforms here, so
                    // they travel even while the cannon itself is stunned.
                    globPool[i].Update(currentMap.Platforms);
                }
            }
        }

        public override void UpdateRectangles()
        {
            // The base update runs first so that rec is current before the vital, death and gun
            // rectangles are derived from it.
            base.UpdateRectangles();//call the parent rectangle update, then alter the vital rec to be the correct postition

            if (facingRight)
            {
                vitalRec.X = rec.X;
            }
            else
            {
                vitalRec.X = rec.X;
            }
            vitalRec.Y = rec.Y;
            deathRec = vitalRec;
            // Example with wheelRotation 0 and rec at (1000, 200): gunRec is at (917, 126), its
            // center (1172, 217) sits one pixel right of and 72 pixels above the body center
            // (1171, 289). A nonzero wheelRotation moves it right and up by that many pixels.
            gunRec.X = rec.X - 83 + (int)wheelRotation;
            gunRec.Y = rec.Y - 74 - (int)wheelRotation;
        }

        /// <summary>
        /// Called every frame that the player is within meleeRange, so the aim follows the player
        /// until the shot is released on attack frame 4.
        /// </summary>
        public void UpdateCannonPosition()
        {
            
            //if not poison shot, check the player center for the aim
            gunPos = new Vector2(rec.Center.X, rec.Center.Y);
            if (shotType == ShotType.poison)
            {
                // Poison shots aim 50 pixels above the top of the player's vital rec, so the glob
                // arcs down onto them; other shots aim at its center.
                gunToPlayer = new Vector2(player.VitalRec.Center.X, player.VitalRec.Y - 50) - gunPos;
            }
            else
            {
                gunToPlayer = new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y) - gunPos;
            }
            // Example: a target 300 pixels right of and 400 pixels below gunPos gives Atan2(400,
            // 300), about 0.927 radians. Y grows downward, so positive angles point below the gun.
            gunRotation = (float)Math.Atan2(gunToPlayer.Y, gunToPlayer.X);
        }

        /// <summary>
        /// Called from Update only outside hit pause. Beyond 1700 pixels, or when not hostile,
        /// nothing here happens and an attack in progress does not advance.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            //if player is far away move towards him
            float dist = Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y), new Vector2(vitalRec.Center.X, vitalRec.Center.Y));
            // Inside 1700 pixels the cannon either approaches or aims, and an attack already
            // started keeps running through Attack below.
            if (hostile && dist <= 1700)
            {
                
                // If the player steps out of meleeRange during an attack, MoveTowardPlayer runs
                // and the attack finishes with the last aim computed.
                if (dist > meleeRange && !knockedBack)
                {
                    //rotate towards player
                    MoveTowardPlayer(mapWidth);
                    
                }
                //if he is in range do attack
                else if (!knockedBack)
                {
                    UpdateCannonPosition();
                    // An attack starts only once the cooldown has run out and no attack is already
                    // in progress, so each cooldown yields one shot.
                    if (attackCooldown <= 0 && enemyState != EnemyState.attacking)
                    {
                        UpdateCannonPosition();
                        moveFrame = 0;
                        // Attack is called in this same frame and decrements this, so the first
                        // frame advance comes after five calls.
                        frameDelay = 5;
                        enemyState = EnemyState.attacking;
                        PlaySound("cannon_shoot");
                        
                    }
                    
                }
                //make an attack
                if (enemyState == EnemyState.attacking)
                {
                    // Runs on every Move call while attacking, which drives the frame timer;
                    // explodeDamage and Vector2.Zero go only to the base attack logic, and each
                    // glob receives its own damage.
                    Attack(explodeDamage, Vector2.Zero);
                }

            }
        }

        /// <summary>
        /// Advances attackFrame every fifth call. Firing on frame 4 falls on the 20th call, and the
        /// reset after frame 7 on the 35th, so Draw shows gun frames 0 to 6.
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

                //for attack frame of specified hit frame, create then hitbox that extends a little in front of the hitbox
                if (attackFrame == 4)
                {
                    // The straight-line distance between centers is used only for the poison
                    // glob's speed.
                    float dist = Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y), new Vector2(vitalRec.Center.X, vitalRec.Center.Y));

                    //use unit vector to get direction to the player and then multiply by proper speed for each bomb with the gravity
                    Vector2 angleToPlayer = new Vector2(gunToPlayer.X, gunToPlayer.Y);
                    // Turning the aim into a unit vector keeps direction separate from speed; each
                    // glob type then applies its own speed.
                    angleToPlayer.Normalize();
                    // The first dead glob is launched and the loop breaks, so one shot is fired
                    // per attack; if all five are still live, this attack fires nothing.
                    for(int i = 0; i < globPool.Count; i++)
                    {
                        if (globPool[i].dead)
                        {
                            
                            if(globPool[i] is ExplodingGlob)
                            {
                                
                                // Next(-25, 25) returns -25 to 24, so after dividing by 10 the
                                // speed varies by -2.5 to +2.4.
                                float randVariance = Game1.randomNumberGen.Next(-25, 25);
                                // Example: 600 pixels of horizontal distance gives 40, which is
                                // inside the clamp of 30 to 46, so the final speed is 37.5 to 42.4
                                // before it is cast to int.
                                float glideSpeed = horizontalDistanceToTarget / 15f;
                                glideSpeed = HelperMethods.Clamp(glideSpeed, 30, 46);
                                glideSpeed += randVariance / 10f;
                                globPool[i].SetGlob((int)gunPos.X - globPool[i].rec.Width / 2, (int)gunPos.Y - globPool[i].rec.Height / 2, 180, angleToPlayer, gunRotation, explodeDamage, new Vector2(25, -10), (int)glideSpeed, level, 0);
                                break;
                            }else if(globPool[i] is PoisonGlob)
                            {
                                
                                // Poison speed grows with straight-line distance, for example 600
                                // pixels gives 20, with no clamp.
                                float speedBasedOnDistance = dist / 30f;
                                globPool[i].SetGlob((int)gunPos.X - globPool[i].rec.Width / 2, (int)gunPos.Y - globPool[i].rec.Height / 2, 180, angleToPlayer, gunRotation, poisonShotDamage, new Vector2(5, -5), (int)speedBasedOnDistance, level, 900);
                                break;
                            }else if(globPool[i] is FlashGlob)
                            {
                                // Flash shots always travel at speed 18, whatever the distance.
                                globPool[i].SetGlob((int)gunPos.X - globPool[i].rec.Width / 2, (int)gunPos.Y - globPool[i].rec.Height / 2, 180, angleToPlayer, gunRotation, flashShotDamage, new Vector2(5, -5), 18, level, 120);
                                break;
                            }

                        }
                    }                   
                }
            }
            //after the last attack frame, return to normal state
            if (attackFrame >= 7)
            {
                attackFrame = 0;
                attackCooldown = fullAttackCooldown;
                enemyState = EnemyState.standing;
                attackRec = new Rectangle(0, 0, 0, 0);
                moveFrame = 0;
            }
            currentlyInMoveState = true;//for animation
        }

        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
        }

        public override void StopAttack()
        {
            base.StopAttack();
            attackFrame = 0;
            // An interrupted attack waits 120 frames instead of the fullAttackCooldown value of 200 that a
            // finished attack uses.
            attackCooldown = 120;
            enemyState = EnemyState.standing;
            currentlyInMoveState = false;
            attackRec = new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// The body is empty, so calls to ImplementGravity apply nothing to this enemy.
        /// </summary>
        public override void ImplementGravity()
        {

        }

        

        /// <summary>
        /// Layers are drawn in order, each over the last: body, tinted band, gun frame, ready glow,
        /// burn overlays, globs, then the health bar, stun and poison effects. Body layers rotate
        /// by wheelRotation times 0.01745329f, and gun layers by gunRotation, each about its own
        /// center.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            //draw the sprite where its base is on the ground
            s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(1328, 0, 342, 178), Color.White * alpha,
                        wheelRotation*0.01745329f, new Vector2(rec.Width / (float)2, rec.Height / (float)2), 1, SpriteEffects.None, 0);
            s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(1669, 0, 342, 178), shotColor * alpha,
                        wheelRotation * 0.01745329f, new Vector2(rec.Width / (float)2, rec.Height / (float)2), 1, SpriteEffects.None, 0);
            // The gun frame is taken from the row at y 515, with column 510 * attackFrame, so the
            // barrel animates with the attack frames.
            s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(510*attackFrame, 515, 510, 183), Color.White * alpha,
                        gunRotation, new Vector2(gunRec.Width / (float)2, gunRec.Height / (float)2), 1, SpriteEffects.None, 0);
            // While idle, two glow parts take on shotColor as the cooldown runs down, the first
            // below 66 and the second below 10. Since the cooldown goes negative after zero, both
            // stay lit until the next attack starts.
            if (enemyState != EnemyState.attacking)
            {
                
                s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(510, 332, 510, 183), (attackCooldown < fullAttackCooldown*.33f)?shotColor * alpha:Color.White * alpha,
                        gunRotation, new Vector2(gunRec.Width / (float)2, gunRec.Height / (float)2), 1, SpriteEffects.None, 0);
                s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(1020, 332, 510, 183), (attackCooldown < fullAttackCooldown * .05f) ? shotColor * alpha : Color.White * alpha,
                        gunRotation, new Vector2(gunRec.Width / (float)2, gunRec.Height / (float)2), 1, SpriteEffects.None, 0);
            }

            // While burning, a fire-tinted copy of the body is drawn, then the band and gun are
            // redrawn over it, so they keep their own colors under the gun's fire tint.
            if (!burnManager.finished)
            {
                s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(1328, 0, 342, 178), burnManager.fireColor * alpha * burnManager.fireAlpha,
                        wheelRotation * 0.01745329f, new Vector2(rec.Width / (float)2, rec.Height / (float)2), 1, SpriteEffects.None, 0);
                s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), new Rectangle(1669, 0, 342, 178), shotColor * alpha,
                        wheelRotation * 0.01745329f, new Vector2(rec.Width / (float)2, rec.Height / (float)2), 1, SpriteEffects.None, 0);
                s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(510 * attackFrame, 515, 510, 183), Color.White * alpha,
                            gunRotation, new Vector2(gunRec.Width / (float)2, gunRec.Height / (float)2), 1, SpriteEffects.None, 0);
                s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(510 * attackFrame, 515, 510, 183), burnManager.fireColor * alpha*burnManager.fireAlpha,
                            gunRotation, new Vector2(gunRec.Width / (float)2, gunRec.Height / (float)2), 1, SpriteEffects.None, 0);

                if (enemyState != EnemyState.attacking)
                {
                    s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(510, 332, 510, 183), (attackCooldown < fullAttackCooldown * .33f) ? shotColor * alpha : Color.White * alpha,
                            gunRotation, new Vector2(gunRec.Width / (float)2, gunRec.Height / (float)2), 1, SpriteEffects.None, 0);
                    s.Draw(game.EnemySpriteSheets[name], new Vector2(gunRec.X + gunRec.Width / 2, gunRec.Y + gunRec.Height / 2), new Rectangle(1020, 332, 510, 183), (attackCooldown < fullAttackCooldown * .05f) ? shotColor * alpha : Color.White * alpha,
                            gunRotation, new Vector2(gunRec.Width / (float)2, gunRec.Height / (float)2), 1, SpriteEffects.None, 0);
                }
                burnManager.Draw(s);
            }
            // Only live globs are drawn, each with the sheet for its class; anything that is not
            // poison or exploding uses the flash sheet.
            for (int i = 0; i < globPool.Count; i++)
            {
                if (!globPool[i].dead)
                {
                    if (globPool[i] is PoisonGlob)
                    {
                        globPool[i].Draw(s, game.EnemySpriteSheets["spit"]);
                    }
                    else if (globPool[i] is ExplodingGlob)
                    {
                        globPool[i].Draw(s, game.EnemySpriteSheets["bomb pill"]);
                    }
                    else
                    {
                        globPool[i].Draw(s, game.EnemySpriteSheets["flash glob"]);
                    }
                }
            }

            // The health bar is hidden in theater mode and while the map's time freeze is running,
            // but the stun and poison effects are still drawn.
            if (!Game1.theaterMode && currentMap.timeFreeze <= 0)
            {
                DrawHealthBar(s);
            }
            DrawStun(s);
            DrawPoison(s);
        }

        public override void DrawHealthBar(SpriteBatch s)
        {
            // The bar appears only once the cannon has taken damage.
            if (health < maxHealth)
            {
                // The bar sits 40 pixels below the vital rec, and the fill is offset 2 pixels into
                // the box.
                healthBoxRec.Y = vitalRec.Y + vitalRec.Height + 40;//first set the y of the healthbar
                healthBarRec.Y = vitalRec.Y + vitalRec.Height + 40 + 2;//then set the y of the health fill
                
    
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

                //set the color of the fill, if below 1/2 health change the color from green to red
                if (health > maxHealth / 2)
                {
                    greenColor = 1;
                    redColor = 1 - (float)health / (float)maxHealth;
                }
                else
                {
                    redColor = 1;
                    greenColor = health / (((float)maxHealth / 2f));
                }
                
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));

                // A translucent gray layer over the same area darkens the colored fill.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * .4f);
                
                
                Vector2 levelStringDistance = Game1.CalibriBold_Small.MeasureString(nameAndLevel);
                // The name and level text is centered on the box and drawn 27 pixels above it.
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - levelStringDistance.X / 2), healthBoxRec.Y - 25 - 2, Color.Black, Color.White);
            }
        }
        
        public override void DropItem()
        {
            base.DropItem();
            // While the cannon still has health, the roll is fixed at 15, which skips the bone
            // drop and always gives steel plates; once it is dead, the roll is 0 to 100.
            int random = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 100 + 1);
            // Only the basic tier can drop bone items, on a roll of 0 to 2 (3 in 101). One of the
            // three items is chosen evenly, and then the plate roll is taken again.
            if (enemyLevel == EnemyLevel.basic && random < 3)
            {
                int ran = Game1.randomNumberGen.Next(3);
                if (ran == 0)
                {
                    currentMap.Drops.Add(new EnemyDrop(new MiscBone(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (ran == 1)
                {
                    currentMap.Drops.Add(new EnemyDrop(new Skeleton(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else
                {
                    currentMap.Drops.Add(new EnemyDrop(new BoneCream(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));

                }
                random = Game1.randomNumberGen.Next(0, 100 + 1);
            }
            if (random < 50)
            {
                // Next(1,3) is drawn again on each pass: the first pass always runs and a second
                // runs only on a 2, so one or two plates drop with equal chance.
                for(int i = 0; i < Game1.randomNumberGen.Next(1,3); i++)
                {
                    currentMap.Drops.Add(new EnemyDrop("Steel Plate", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                
            }
        }
    }
}
