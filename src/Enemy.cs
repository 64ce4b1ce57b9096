/*
 * Base of every regular enemy: stats per EnemyLevel, the respawn fade-in, gravity on the map's
 * platforms, hit boxes, taking hits with knockback, stun, burn and poison, the health bar, contact
 * and attack hits on the players, and death with experience, money, health and loot drops.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Subclasses set their own stats and call Move, ChaseTarget, StartSwing and Swing from their
    /// Update. This base handles the status timers, gravity and death.
    /// </summary>
    public class Enemy : GameObject
    {
        public enum EnemyLevel
        {
            basic,
            medium,
            high,
            five,
            ten,
            fifteen,
            seventeen,
            eighteen,
            twenty,
            twentyFive,
            thirty,
            ch4Tier1,
            ch4Tier2,
            ch4Tier3
        }

        public enum EnemyState
        {
            standing,
            moving,
            attacking
        }

        public enum EnemyTag
        {
            flying
        }

        // Player level each EnemyLevel stands for, in enum order.
        static readonly int[] levelOfTier = { 3, 6, 10, 5, 10, 15, 17, 18, 20, 25, 30, 32, 34, 37 };

        /// <summary>
        /// The constructor fills level, health, tolerance, experienceGiven, maxHealthDrop and
        /// moneyToDrop through SetStatsForLevel. Subclasses may then override them with
        /// SetLevelStats, SetNaturalLevel or ScaleStats.
        /// </summary>
        public int health, maxHealth, level, tolerance, experienceGiven, maxHealthDrop, dropDiameter;
        public int moveFrame, attackFrame, frameDelay = 5, moveTimer, moveState;
        public int attackCooldown, maxAttackCooldown, passiveAttackCooldown, attackRecoveryTime, maxAttackRecoveryTime;
        public int fullAttackCooldown, movePauseTimer, movePauseTime;
        public int hitPauseTimer, hangInAirTime, stunTime;
        /// <summary>
        /// These three fields set where the feet sit inside rec and how close rec's sides may come
        /// to the map edge. The random offset, from 0 to 5 pixels, is fixed per enemy in the
        /// constructor.
        /// </summary>
        public int rectanglePaddingLeftRight, distanceFromFeetToBottomOfRectangle, distanceFromFeetToBottomOfRectangleRandomOffset;
        public int enemySpeed;
        public int poisonTime, poisonDamage;
        public float moneyToDrop, alpha, redColor, greenColor;
        public float horizontalDistanceToTarget, verticalDistanceToTarget, horizontalDistanceToPlayer, verticalDistanceToPlayer, horizontalDistanceToOtherPlayer;
        public bool hostile, facingRight, knockedBack, hangInAir, currentlyInMoveState, respawning, dead, isStunned;
        public bool canBeHit, canBeKnockbacked, canBeStunned;
        public Vector2 velocity, knockBackVec;
        public Rectangle attackRec, deathRec, healthBarRec, healthBoxRec;
        public Texture2D healthBack, healthFore;
        public string name, displayName, nameAndLevel;
        public EnemyState enemyState;
        public EnemyLevel enemyLevel;
        public List<EnemyTag> enemyTags;
        public Platform currentPlat, mainPlat;
        public BurnManager burnManager;
        public WwiseSoundObject soundObject;
        public GameObject objectToAttack;
        public Game1 game;
        public Player player;
        public MapClass currentMap;

        /// <summary>
        /// timeBeforeSpawn is counted down by UpdateRespawn before the enemy appears. spawnWithPoof
        /// chooses between appearing at once with a poof and fading in.
        /// </summary>
        protected bool spawnWithPoof;
        protected int timeBeforeSpawn;

        public int Health { get { return health; } set { health = value; } }
        public int MaxHealth { get { return maxHealth; } set { maxHealth = value; } }
        public bool Hostile { get { return hostile; } set { hostile = value; } }
        public bool FacingRight { get { return facingRight; } set { facingRight = value; } }
        public bool SpawnWithPoof { get { return spawnWithPoof; } set { spawnWithPoof = value; } }
        public bool Respawning { get { return respawning; } }
        public bool CanBeHit { get { return canBeHit; } set { canBeHit = value; } }
        public int TimeBeforeSpawn { get { return timeBeforeSpawn; } set { timeBeforeSpawn = value; } }
        public int HitPauseTimer { get { return hitPauseTimer; } set { hitPauseTimer = value; } }
        public string DisplayName { get { return displayName; } set { displayName = value; UpdateNameAndLevelString(); } }
        public Platform CurrentPlat { get { return currentPlat; } set { currentPlat = value; } }
        public float VelocityX { get { return velocity.X; } set { velocity.X = value; } }
        public float VelocityY { get { return velocity.Y; } set { velocity.Y = value; } }

        public Enemy(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
        {
            position = pos;
            name = type;
            game = g;
            player = play;
            currentMap = cur;
            enemyLevel = lv;
            burnManager = new BurnManager(this);
            enemyTags = new List<EnemyTag>();

            // Stats a subclass does not set for its level follow the level's tier.
            SetStatsForLevel(levelOfTier[(int)lv]);

            // The health box and bar textures are looked up by key in the game's enemy sheets. The
            // bar is 4 pixels narrower and shorter, leaving a 2-pixel frame.
            healthBack = game.EnemySpriteSheets["HealthBox"];
            healthFore = game.EnemySpriteSheets["HealthBar"];
            healthBoxRec = new Rectangle(0, 0, healthBack.Width, healthBack.Height);
            healthBarRec = new Rectangle(0, 0, healthBack.Width - 4, healthBack.Height - 4);

            canBeHit = true;
            canBeKnockbacked = true;
            canBeStunned = true;
            spawnWithPoof = true;
            respawning = true;
            alpha = 0;
            dropDiameter = 50;
            enemySpeed = 3;
            passiveAttackCooldown = 60;
            // Next(0, 6) gives 0 to 5. It lowers the feet by that many pixels so that enemies of
            // one kind do not stand on exactly the same line.
            distanceFromFeetToBottomOfRectangleRandomOffset = Game1.randomNumberGen.Next(0, 6);
            rec = new Rectangle((int)pos.X, (int)pos.Y, 100, 100);
            vitalRec = rec;
            deathRec = rec;
            UpdateNameAndLevelString();
        }

        /// <summary>
        /// At level 10: maxHealth = 30 + 2 * 10^2.5 = 662, tolerance = 100 / 3 = 33, experience = 5
        /// + 50 = 55, maxHealthDrop = 10 and money = 0.40. At level 3: 61 health, tolerance 3,
        /// experience 9, maxHealthDrop 6 and money 0.12.
        /// </summary>
        void SetStatsForLevel(int lvl)
        {
            level = lvl;
            maxHealth = health = (int)(30 + 2 * Math.Pow(level, 2.5));
            tolerance = level * level / 3;
            experienceGiven = 5 + level * level / 2;
            maxHealthDrop = 5 + level / 2;
            moneyToDrop = level * .04f;
        }

        /// <summary>
        /// For subclasses whose base constructor does not take the level.
        /// </summary>
        protected void SetLevelStats(EnemyLevel lv, int naturalLevel)
        {
            enemyLevel = lv;
            // A basic enemy gets the natural level it was given. Any other tier replaces that with
            // its fixed level from levelOfTier.
            SetStatsForLevel(lv == EnemyLevel.basic ? naturalLevel : levelOfTier[(int)lv]);
        }

        /// <summary>
        /// The level an enemy has at EnemyLevel.basic, the level it has where it normally lives.
        /// </summary>
        protected void SetNaturalLevel(int lvl)
        {
            // Only a basic enemy takes its natural level, so an enemy placed at a higher tier
            // keeps the stats of that tier.
            if (enemyLevel == EnemyLevel.basic)
            {
                SetStatsForLevel(lvl);
            }
        }

        /// <summary>
        /// Makes an enemy tougher or weaker than its level's tier: health, experience and money.
        /// </summary>
        protected void ScaleStats(float scale)
        {
            // Health, experience and money are scaled, but tolerance, the health drop and the
            // level are not. For example, 662 health times 1.5 gives 993.
            maxHealth = health = (int)(maxHealth * scale);
            experienceGiven = (int)(experienceGiven * scale);
            moneyToDrop *= scale;
        }

        /// <summary>
        /// A hit's damage at this enemy's level, times scale.
        /// </summary>
        protected int LevelDamage(float scale)
        {
            // Damage grows with the square of the level. At level 10 it is 10 + 100 * 0.45 = 55
            // times scale.
            return (int)((10 + level * level * .45f) * scale);
        }

        public void UpdateNameAndLevelString()
        {
            // The display name is used when set, otherwise the internal name. For example, "Goblin
            // Lv.10".
            nameAndLevel = (displayName ?? name) + " Lv." + level;
        }

        /// <summary>
        /// Per-tick bookkeeping; subclasses call Move themselves unless respawning, stunned or in
        /// hit pause.
        /// </summary>
        public virtual void Update(int mapWidth)
        {
            if (respawning)
            {
                // After the call, the rest of Update runs in the same tick, so gravity already
                // acts on an enemy that is still waiting or fading in.
                UpdateRespawn();
            }

            // The hit pause counts down first. While it is still above 0, gravity is skipped this
            // tick and the enemy holds still in the air.
            if (hitPauseTimer > 0)
            {
                hitPauseTimer--;
            }

            if (isStunned)
            {
                stunTime--;
                if (stunTime <= 0)
                {
                    stunTime = 0;
                    isStunned = false;
                }
            }

            burnManager.Update();

            // The timer is lowered before the test, so damage lands whenever the remaining time
            // reaches a multiple of 60. For example, Poison(180, 5) hits at 120, 60 and 0, three
            // times for 5.
            if (poisonTime > 0)
            {
                poisonTime--;
                if (poisonTime % 60 == 0)
                {
                    TakeOtherDamage(poisonDamage, DamageType.normal);
                }
            }

            if (hitPauseTimer <= 0)
            {
                ImplementGravity();
            }
            UpdateRectangles();

            // The bar width is recomputed only while the enemy is damaged, because DrawHealthBar
            // draws nothing at full health.
            if (health < maxHealth)
            {
                healthBarRec.Width = (int)((healthBack.Width - 4) * MathHelper.Clamp((float)health / maxHealth, 0, 1));
            }

            UpdateSoundObject();
        }

        public virtual void UpdateRectangles()
        {
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            // vitalRec is centred horizontally in rec, and its bottom sits
            // distanceFromFeetToBottomOfRectangle pixels above rec's bottom. deathRec copies it,
            // so the death poof in IsDead covers the body.
            vitalRec.X = rec.X + rec.Width / 2 - vitalRec.Width / 2;
            vitalRec.Y = rec.Y + rec.Height - vitalRec.Height - distanceFromFeetToBottomOfRectangle;
            deathRec = vitalRec;
        }

        /// <summary>
        /// Counts the spawn delay down, then appears (with a smoke poof if SpawnWithPoof) and fades
        /// in.
        /// </summary>
        public void UpdateRespawn()
        {
            if (timeBeforeSpawn > 0)
            {
                timeBeforeSpawn--;
                return;
            }

            // Alpha is still 0 only on the first tick after the delay, so the sound object, the
            // poof and PlaySoundOnSpawn happen once per spawn.
            if (alpha == 0)
            {
                if (soundObject == null)
                {
                    soundObject = Sound.AssignSoundObject(this);
                }
                if (spawnWithPoof)
                {
                    Chapter.effectsManager.AddSmokePoof(new Rectangle(vitalRec.Center.X - 75, vitalRec.Center.Y - 75, 150, 150), 2);
                    Sound.PlayRandomRegularPoof(soundObject);
                    // With the poof, alpha jumps to 1. The lines below then end the respawn on
                    // this same tick.
                    alpha = 1f;
                }
                PlaySoundOnSpawn();
            }

            // Without the poof, alpha starts at 0.05 here, so the block above does not run again.
            // The fade-in takes 20 ticks.
            alpha += .05f;
            if (alpha >= 1f)
            {
                alpha = 1f;
                respawning = false;
            }
        }

        public virtual void PlaySoundOnSpawn()
        {
        }

        public virtual void PlaySoundWhenHit()
        {
        }

        /// <summary>
        /// The player the enemy chases and hits; DarylDummy swaps in a decoy.
        /// </summary>
        public void SetTargetPlayer(Player p)
        {
            player = p;
        }

        /// <summary>
        /// objectToAttack takes priority when set. Otherwise the target is the player, so distances
        /// and facing follow the decoy while the Player* distances still measure the real player.
        /// </summary>
        GameObject Target { get { return objectToAttack ?? player; } }

        public virtual void Move(int mapWidth)
        {
            Rectangle target = Target.VitalRec;
            horizontalDistanceToTarget = Math.Abs(target.Center.X - vitalRec.Center.X);
            verticalDistanceToTarget = Math.Abs(target.Center.Y - vitalRec.Center.Y);
            horizontalDistanceToPlayer = Math.Abs(player.VitalRec.Center.X - vitalRec.Center.X);
            verticalDistanceToPlayer = Math.Abs(player.VitalRec.Center.Y - vitalRec.Center.Y);

            if (game.coOpMode)
            {
                // Only the horizontal distance to the second player is kept.
                horizontalDistanceToOtherPlayer = Math.Abs(game.Player2.VitalRec.Center.X - vitalRec.Center.X);
            }
        }

        /// <summary>
        /// Steps the walk cycle: one frame every delay ticks, back to 0 after lastFrame.
        /// </summary>
        protected void Animate(int lastFrame, int delay)
        {
            // Example: with delay 6, the frame advances every 6 ticks. After lastFrame it wraps to
            // 0, so 7 means eight frames.
            frameDelay--;
            if (frameDelay <= 0)
            {
                moveFrame++;
                frameDelay = delay;
            }
            if (moveFrame > lastFrame)
            {
                moveFrame = 0;
            }
        }

        /// <summary>
        /// Wandering while not hostile: stand or walk left or right for 10 to 199 ticks at a time.
        /// </summary>
        protected void MoveRandomly(int mapWidth, int walkFrames = 7)
        {
            if (!currentlyInMoveState)
            {
                // Next(0, 3) gives 0 to stand, 1 to walk right or 2 to walk left. Next(10, 200)
                // gives the number of ticks to keep doing it.
                moveState = Game1.randomNumberGen.Next(0, 3);
                moveTimer = Game1.randomNumberGen.Next(10, 200);
                moveFrame = 0;
                currentlyInMoveState = true;
            }

            if (moveState == 0)
            {
                enemyState = EnemyState.standing;
                Animate(walkFrames, 6);
            }
            else
            {
                facingRight = moveState == 1;
                enemyState = EnemyState.moving;
                Animate(walkFrames, 5);
                // Wandering moves at half speed plus one. The default enemySpeed of 3 gives 2
                // pixels per tick.
                Walk(mapWidth, enemySpeed / 2 + 1);
            }

            moveTimer--;
            if (moveTimer <= 0)
            {
                currentlyInMoveState = false;
            }
        }

        void Walk(int mapWidth, int speed)
        {
            if (facingRight)
            {
                // The step is taken only while the padded edge of rec stays at least 6 pixels
                // inside the map. At the edge the enemy stands still instead of turning.
                if (position.X + rec.Width - rectanglePaddingLeftRight <= mapWidth - 6)
                {
                    position.X += speed;
                }
            }
            else if (position.X + rectanglePaddingLeftRight >= 6)
            {
                position.X -= speed;
            }
        }

        /// <summary>
        /// Ground chase: wander while calm or while the target is out of reach, walk up to it
        /// otherwise, and return true once it is within range and the attack has cooled down.
        /// </summary>
        protected bool ChaseTarget(int mapWidth, int range, int sight = 1500)
        {
            // A knocked-back enemy neither wanders nor attacks until ImplementGravity clears
            // knockedBack on landing.
            if (knockedBack)
            {
                return false;
            }
            // A target more than sight pixels away horizontally or more than 350 pixels away
            // vertically counts as lost, and the enemy wanders as if calm.
            if (!hostile || horizontalDistanceToTarget > sight || verticalDistanceToTarget > 350)
            {
                MoveRandomly(mapWidth);
                return false;
            }
            if (horizontalDistanceToTarget > range)
            {
                MoveTowardPlayer(mapWidth);
                return false;
            }
            FacePlayer();
            if (attackCooldown <= 0)
            {
                return true;
            }
            // While in range and cooling down, the enemy faces the target and plays the standing
            // cycle.
            enemyState = EnemyState.standing;
            Animate(7, 6);
            return false;
        }

        /// <summary>
        /// Starts a melee swing: attackRec reaches reach pixels in front of the body.
        /// </summary>
        protected void StartSwing(int reach)
        {
            FacePlayer();
            enemyState = EnemyState.attacking;
            attackFrame = 0;
            frameDelay = 4;
            // For example, with reach 80 and a body centred at x 500, the box spans x 500 to 580
            // facing right or 420 to 500 facing left, at the body's height.
            attackRec = new Rectangle(facingRight ? vitalRec.Center.X : vitalRec.Center.X - reach, vitalRec.Y, reach, vitalRec.Height);
        }

        /// <summary>
        /// Plays a swing of lastFrame + 1 frames, 4 ticks each, hitting with attackRec from
        /// hitFrame on; at the end the attack cools down for maxAttackCooldown ticks.
        /// Returns true on the tick the swing ends.
        /// </summary>
        protected bool Swing(int damage, Vector2 kb, int lastFrame, int hitFrame)
        {
            // The base Attack only keeps currentlyInMoveState set. Subclasses may override it to
            // add their own effects each tick.
            Attack(damage, kb);
            frameDelay--;
            if (frameDelay <= 0)
            {
                attackFrame++;
                frameDelay = 4;
            }
            // Example: with lastFrame 5 and hitFrame 3, the swing lasts 24 ticks and can hit
            // during the last 12. StartSwing set frameDelay to 4, so the first frame also lasts 4
            // ticks.
            if (attackFrame >= hitFrame && attackFrame <= lastFrame)
            {
                // The knockback x is mirrored to the facing side. The hit pause is 3 and the shake
                // is 2 ticks at strength 3, stronger than a walk-into hit.
                CheckHitPlayer(attackRec, damage, level, new Vector2(facingRight ? kb.X : -kb.X, kb.Y), 3, 2, 3);
            }
            // Being knocked back cuts the swing short, with the same cooldown and cleared attack
            // box as a finished swing.
            if (attackFrame > lastFrame || knockedBack)
            {
                attackFrame = 0;
                attackCooldown = maxAttackCooldown;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fires a shot from the body centre toward the target at the given speed.
        /// </summary>
        protected Projectile Shoot(Projectile.ProjType type, int damage, int speed, int time = 180)
        {
            Vector2 direction = new Vector2(Target.VitalRec.Center.X - vitalRec.Center.X, Target.VitalRec.Center.Y - vitalRec.Center.Y);
            // Normalising a zero vector would give NaN, so a target exactly on the body centre
            // fires with zero direction instead.
            if (direction != Vector2.Zero)
            {
                direction.Normalize();
            }
            // The shot starts 25 pixels up and left of the body centre and is rotated to its
            // heading. Its knockback is fixed at (8, -5), and the enemy's level is passed along
            // with it.
            Projectile shot = new Projectile(vitalRec.Center.X - 25, vitalRec.Center.Y - 25, time, direction, (float)Math.Atan2(direction.Y, direction.X), damage, new Vector2(8, -5), 2, 2, speed, type, level);
            currentMap.Projectiles.Add(shot);
            return shot;
        }

        public virtual void MoveTowardPlayer(int mapWidth)
        {
            FacePlayer();
            enemyState = EnemyState.moving;
            Animate(7, 4);
            currentlyInMoveState = true;
            Walk(mapWidth, enemySpeed);
        }

        public void FacePlayer()
        {
            // Ties face right.
            facingRight = Target.VitalRec.Center.X >= vitalRec.Center.X;
        }

        public bool IsAbovePlayer(bool strict = false)
        {
            if (strict)
            {
                // Strict mode needs the whole body above the player's top. Otherwise comparing the
                // two centres is enough.
                return vitalRec.Bottom < player.VitalRec.Top;
            }
            return vitalRec.Center.Y < player.VitalRec.Center.Y;
        }

        public bool IsBelowPlayer(int margin = 0)
        {
            return vitalRec.Top - margin > player.VitalRec.Bottom;
        }

        public virtual void Attack(int damage, Vector2 kb)
        {
            currentlyInMoveState = true;
        }

        public virtual void StopAttack()
        {
            enemyState = EnemyState.standing;
            attackFrame = 0;
            InterruptSound();
        }

        public virtual void CutsceneStand()
        {
            enemyState = EnemyState.standing;
            Animate(7, 6);
        }

        public virtual void CheckWalkCollisions(int damage, Vector2 kb)
        {
            if (!respawning && !isStunned && alpha >= 1)
            {
                // The knockback pushes the player away from the enemy's centre, whatever sign kb.X
                // has.
                Vector2 knock = new Vector2(player.VitalRec.Center.X < vitalRec.Center.X ? -Math.Abs(kb.X) : Math.Abs(kb.X), kb.Y);
                CheckHitPlayer(vitalRec, damage, level, knock, 2, 2, 2);
            }
        }

        /// <summary>
        /// Hits the player (and in co-op the second player) when attackRec touches an unguarded
        /// body. Returns true on a hit.
        /// </summary>
        public bool CheckHitPlayer(Rectangle attackRec, int damage, int level, Vector2 kb, int hitPause = 2, int shakeTime = 2, int shakeMag = 2, int knockback = 25, float rumble = .3f, int stunChance = 0, int stunDuration = 0, int p12 = 0, int p13 = 0, int poisonChance = 0, int poisonDamage = 0)
        {
            bool hit = HitOnePlayer(player, attackRec, damage, level, kb, hitPause, shakeTime, shakeMag, knockback, rumble, stunChance, stunDuration, poisonChance, poisonDamage);
            // The second player is checked separately unless it is already the target player, so
            // no player is hit twice by one check. Either hit makes the result true.
            if (game.coOpMode && game.Player2 != player)
            {
                hit |= HitOnePlayer(game.Player2, attackRec, damage, level, kb, hitPause, shakeTime, shakeMag, knockback, rumble, stunChance, stunDuration, poisonChance, poisonDamage);
            }
            return hit;
        }

        bool HitOnePlayer(Player p, Rectangle attackRec, int damage, int level, Vector2 kb, int hitPause, int shakeTime, int shakeMag, int knockback, float rumble, int stunChance, int stunDuration, int poisonChance, int poisonDamage)
        {
            if (p.CheckIfHit(attackRec) && p.InvincibleTime <= 0)
            {
                p.TakeDamage(damage, level, DamageType.normal);
                // Spared for KnockPlayerBack's 45 ticks, as most of the enemies' own hit checks
                // give: the knockback argument (3 where an enemy gives it) is too short to outlast
                // the swing that hit.
                p.KnockPlayerBack(kb);
                p.HitPauseTimer = hitPause;
                // The enemy freezes for the same hit pause as the player it hit, through Update
                // skipping gravity.
                hitPauseTimer = hitPause;
                Game1.camera.ShakeCamera(shakeTime, shakeMag);
                MyGamePad.SetRumble(shakeTime, rumble);
                // The impact effect is drawn where the attack box overlaps the player's body.
                Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, p.VitalRec), facingRight, Skill.SkillEffectType.Impact);
                PlaySoundWhenHitPlayer();

                // A hit that can poison never stuns, because stunChance only applies when
                // poisonChance is 0.
                if (stunChance > 0 && poisonChance <= 0 && Game1.randomNumberGen.Next(0, 100) < stunChance)
                {
                    p.StunDaryl(stunDuration, false);
                }
                // Poison enemies pass the poison time in the stun duration slot.
                if (poisonChance > 0 && Game1.randomNumberGen.Next(0, 100) < poisonChance)
                {
                    p.PoisonPlayer(stunDuration, level, poisonDamage);
                }
                return true;
            }
            return false;
        }

        public virtual void PlaySoundWhenHitPlayer()
        {
        }

        public virtual void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            if (respawning || !canBeHit)
            {
                return;
            }

            // A falling enemy hit during a knockback stops falling, so chained hits can keep it in
            // the air.
            if (knockedBack && velocity.Y > 0)
            {
                velocity.Y = 0;
            }

            // A hit with 0 damage still knocks back and makes the enemy hostile. Any positive
            // damage deals at least 1 after defence.
            if (damage > 0)
            {
                damage = CalculateDamage(damage, skillType, meleeOrRanged, 250);
                if (damage <= 0)
                {
                    damage = 1;
                }
                health -= damage;
                AddDamageNum(damage, collision, crit);
            }

            PlaySoundWhenHit();

            if (canBeKnockbacked)
            {
                KnockBack(kbvel);
            }

            hostile = true;
        }

        /// <summary>
        /// Defence: damage is scaled by k / (k + tolerance), so a tolerance of 250 halves it.
        /// </summary>
        public int CalculateDamage(int damage, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, int k)
        {
            if (skillType == AttackType.AttackTypes.Fire && immuneToFire)
            {
                return 0;
            }
            // Example: with tolerance 33 and k = 250, a 100 hit becomes 100 * 250 / 283 = 88. A
            // negative tolerance counts as 0.
            return (int)(damage * (float)k / (k + Math.Max(0, tolerance)));
        }

        public void AddDamageNum(int damage, Rectangle collision, bool crit, DamageType type = DamageType.normal)
        {
            damageNumbers.Add(new DamageNumber(damage, collision, crit, type));
        }

        /// <summary>
        /// A number that rises from where a hit landed and fades out.
        /// </summary>
        public class DamageNumber
        {
            public string text;
            public Vector2 position;
            public Color color;
            public int timer = 60;

            public DamageNumber(int damage, Rectangle collision, bool crit, DamageType type)
            {
                text = crit ? damage + "!" : damage.ToString();
                position = new Vector2(collision.Center.X + Game1.randomNumberGen.Next(-20, 21), collision.Center.Y - 20);
                // Fire colours the number orange-red before crits are considered, so a fire crit
                // shows "N!" in orange-red.
                color = type == DamageType.fire ? Color.OrangeRed : crit ? Color.Gold : Color.White;
            }
        }

        /// <summary>
        /// Damage dealt to enemies and bosses on the current map; the map draws them once a frame.
        /// </summary>
        public static List<DamageNumber> damageNumbers = new List<DamageNumber>();

        public static void DrawDamageNumbers(SpriteBatch s)
        {
            // Drawing also ages each number. It rises 1.5 pixels and loses 1 of its 60 ticks per
            // call, fading over the last 20, so calling this more than once a frame speeds numbers
            // up.
            for (int i = damageNumbers.Count - 1; i >= 0; i--)
            {
                DamageNumber d = damageNumbers[i];
                d.timer--;
                d.position.Y -= 1.5f;
                float fade = Math.Min(1f, d.timer / 20f);
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, d.text, 1, d.position.X, d.position.Y, Color.Black * fade, d.color * fade);
                if (d.timer <= 0)
                {
                    damageNumbers.RemoveAt(i);
                }
            }
        }

        public void KnockBack(Vector2 kb)
        {
            // A zero vector changes nothing, so a hit without knockback does not interrupt
            // movement.
            if (kb == Vector2.Zero)
            {
                return;
            }
            knockedBack = true;
            knockBackVec = kb;
            velocity = kb;
            // Dropping currentPlat releases the edge clamp at the end of ImplementGravity, so the
            // enemy can be pushed off its platform.
            currentPlat = null;
            // Only a strong upward launch, faster than 10 pixels per tick, earns the 10-tick hang
            // at the top of the arc.
            if (kb.Y < -10)
            {
                hangInAir = true;
                hangInAirTime = 0;
            }
        }

        public void Stun(int ticks)
        {
            // Both the canBeStunned flag and the virtual CheckCanBeStunned must allow the stun. A
            // new stun replaces the remaining time rather than adding to it.
            if (canBeStunned && CheckCanBeStunned())
            {
                isStunned = true;
                stunTime = ticks;
                velocity.X = 0;
                if (enemyState == EnemyState.attacking)
                {
                    StopAttack();
                }
            }
        }

        public virtual bool CheckCanBeStunned()
        {
            return true;
        }

        /// <summary>
        /// Poison from skills: damagePerTick every 60 ticks for time ticks.
        /// </summary>
        public void Poison(int time, int damagePerTick)
        {
            if (!immuneToPoison)
            {
                // A new poison replaces the time and damage of any poison already running.
                poisonTime = time;
                poisonDamage = damagePerTick;
            }
        }

        /// <summary>
        /// Burn and poison ticks: damage without knockback.
        /// </summary>
        public void TakeOtherDamage(int damage, DamageType type)
        {
            if (respawning || dead)
            {
                return;
            }
            // Every tick deals at least 1. Unlike TakeHit, canBeHit is not checked and no defence
            // is applied.
            damage = Math.Max(1, damage);
            health -= damage;
            AddDamageNum(damage, vitalRec, false, type);
            hostile = true;
        }

        public virtual bool IsDead()
        {
            if (health <= 0)
            {
                // Experience, loot and money are withheld only in the arena while the
                // dwarves-and-druids challenge is in training. Health drops, heals and the bio
                // unlock still happen there.
                if (game.CurrentChapter.state != Chapter.GameState.arena || game.dwarvesDruidsChallengeManager.state != DDChallengeManager.State.training)
                {
                    GrantExperience();
                    DropItem();
                    DropMoney();
                }

                if (player.CheckHasPassive("Life in Death"))
                {
                    ((player.GetOwnedPassive("Life in Death")) as LifeInDeath).ActivateHeal();
                }
                if (player.CheckHasPassive("Life in Death Plus"))
                {
                    ((LifeInDeath)player.GetOwnedPassive("Life in Death Plus")).ActivateHeal();
                }

                DropHealth();
                StopSound();
                Chapter.effectsManager.AddSmokePoof(deathRec);
                Sound.PlayRandomRegularPoof(soundObject);
                // The bio is unlocked when it is missing from the player's bios or still marked
                // false.
                if (!Game1.g.Player.AllMonsterBios.ContainsKey(name) || !Game1.g.Player.AllMonsterBios[name])
                {
                    Game1.g.Player.UnlockEnemyBio(name, displayName, false);
                }

                dead = true;
                return true;
            }
            return false;
        }

        public void GrantExperience()
        {
            // experienceGiven itself is raised here, so the label and both experience totals use
            // the boosted value. Example: 55 with a modifier of 0.2 becomes 66. Mad Skills then
            // gives 82 skill experience, while Experience gets 66.
            experienceGiven += (int)(experienceGiven * player.experienceModifier);
            experienceGiven += (int)player.extraExperiencePerKill;
            player.SkillExperience += player.CheckHasPassive("Mad Skills") ? (int)(experienceGiven * 1.25f) : experienceGiven;
            Chapter.effectsManager.AddExpNums(experienceGiven, rec, vitalRec.Y);
            Game1.g.Player.Experience += experienceGiven;
        }

        /// <summary>
        /// Common loot; subclasses add their own drops after calling it.
        /// </summary>
        public virtual void DropItem()
        {
        }

        /// <summary>
        /// moneyToDrop is in dollars: it is split into up to five coins of whole cents.
        /// </summary>
        public void DropMoney()
        {
            // Example: 0.40 dollars is 40 cents. Times a roll of 80 to 120 percent, for instance
            // 107 percent, that gives 43 cents, and Good Fortune adds a quarter.
            int cents = (int)Math.Round(moneyToDrop * 100 * (Game1.randomNumberGen.Next(80, 121) / 100f) * (player.CheckHasPassive("Good Fortune") ? 1.25f : 1f));
            if (cents <= 0)
            {
                return;
            }
            int coins = Math.Min(5, cents);
            for (int i = 0; i < coins; i++)
            {
                // The cents are spread evenly and the remainder goes to the first coins. 43 cents
                // over 5 coins gives 9, 9, 9, 8 and 8.
                int amount = cents / coins + (i < cents % coins ? 1 : 0);
                currentMap.MoneyDrops.Add(new MoneyDrop(vitalRec.Center.X, vitalRec.Center.Y, amount / 100f));
            }
        }

        /// <summary>
        /// Half the time a health drop worth up to maxHealthDrop appears.
        /// </summary>
        public void DropHealth()
        {
            if (maxHealthDrop > 0 && Game1.randomNumberGen.Next(0, 2) == 0)
            {
                // The amount is drawn from the upper half of maxHealthDrop. For maxHealthDrop 10
                // it is 6 to 10.
                currentMap.HealthDrops.Add(new HealthDrop(vitalRec.Center.X, vitalRec.Center.Y, Game1.randomNumberGen.Next(maxHealthDrop / 2 + 1, maxHealthDrop + 1)));
            }
        }

        /// <summary>
        /// Gravity, landing on the first platform touched (mainPlat), walls and ceilings, the hang
        /// after a strong upward knockback, and keeping the feet on the platform.
        /// </summary>
        public virtual void ImplementGravity()
        {
            // While hanging, a vertical speed near 0 at the top of the arc is held at 0 for 10
            // ticks before gravity resumes.
            if (VelocityY < 1 && VelocityY > -1 && hangInAir)
            {
                hangInAirTime++;
                velocity.Y = 0;
                if (hangInAirTime >= 10)
                {
                    hangInAirTime = 0;
                    hangInAir = false;
                }
            }
            else
            {
                // Gravity adds 0.8 per tick up to 20. Without the hang, a launch of -16 reaches
                // its peak in 20 ticks.
                velocity.Y += .8f;
            }

            if (velocity.Y > 20)
            {
                velocity.Y = 20;
            }

            if (knockedBack)
            {
                // A knockback slows in the air as on the ground, so a chained skill's next hit
                // still reaches the enemy it launched.
                velocity.X *= .85f;
                // Example: 10 becomes 8.5, then 7.2 and so on. Below 0.5 it snaps to 0, which lets
                // a landing end the knockback.
                if (Math.Abs(velocity.X) < .5f)
                {
                    velocity.X = 0;
                }
            }
            position += velocity;

            // The probe boxes follow the vital body, not rec. The feet box is a 20-pixel strip at
            // the feet, and the side boxes reach 25 pixels out.
            int feetOffsetX = vitalRec.X - rec.X;
            Rectangle feetRec = new Rectangle((int)position.X + feetOffsetX, (int)position.Y + rec.Height - 20 - distanceFromFeetToBottomOfRectangle - distanceFromFeetToBottomOfRectangleRandomOffset, vitalRec.Width, 20);
            Rectangle topRec = new Rectangle((int)position.X + feetOffsetX + 5, vitalRec.Y, vitalRec.Width - 5, 10);
            Rectangle rightRec = new Rectangle((int)position.X + feetOffsetX + vitalRec.Width, vitalRec.Y + 5, 25, vitalRec.Height - 25);
            Rectangle leftRec = new Rectangle((int)position.X + feetOffsetX - 25, vitalRec.Y + 5, 25, vitalRec.Height - 25);

            foreach (Platform platform in currentMap.Platforms)
            {
                if (!platform.Exists)
                {
                    continue;
                }

                // A platform moving up has its top box grown upward by its speed, so feet that it
                // would pass this tick are still caught.
                Rectangle platformTop = new Rectangle(platform.Rec.X, platform.Rec.Y - (platform.Velocity.Y < 0 ? (int)Math.Abs(platform.Velocity.Y) : 0), platform.Rec.Width, 20 + (platform.Velocity.Y < 0 ? (int)Math.Abs(platform.Velocity.Y) : 0));
                Rectangle platformLeft = new Rectangle(platform.Rec.X, platform.Rec.Y + 5, 20, platform.Rec.Height - 3);
                Rectangle platformRight = new Rectangle(platform.Rec.Right - 20, platform.Rec.Y + 5, 20, platform.Rec.Height - 3);
                Rectangle platformBottom = new Rectangle(platform.Rec.X + 5, platform.Rec.Bottom - 10, platform.Rec.Width - 5, 10);

                // Only solid platforms block sideways movement and upward movement. A passable
                // platform can only be landed on.
                if (!platform.Passable)
                {
                    if (rightRec.Intersects(platformLeft))
                    {
                        // The enemy is pushed back so that its 25-pixel side probe just meets the
                        // wall, and only speed toward the wall is cancelled.
                        position.X = platform.Rec.X - feetOffsetX - vitalRec.Width - 25;
                        if (velocity.X > 0)
                        {
                            velocity.X = 0;
                        }
                    }
                    if (leftRec.Intersects(platformRight))
                    {
                        position.X = platform.Rec.Right - feetOffsetX + 25;
                        if (velocity.X < 0)
                        {
                            velocity.X = 0;
                        }
                    }
                    if (velocity.Y < 0 && topRec.Intersects(platformBottom))
                    {
                        velocity.Y = .8f;
                    }
                }

                // The feet box is stretched down by the fall speed, so a 20-pixel-per-tick fall
                // cannot skip through a thin platform top.
                if (velocity.Y > 0 && new Rectangle(feetRec.X, feetRec.Y, feetRec.Width, feetRec.Height + (int)velocity.Y).Intersects(platformTop))
                {
                    // The first platform landed on becomes mainPlat for good. Only that platform
                    // lands the enemy afterwards, so it falls through every other top.
                    if (mainPlat == null)
                    {
                        mainPlat = platform;
                    }
                    if (platform == mainPlat)
                    {
                        currentPlat = platform;
                        // The feet are placed on the platform's top, including the per-enemy
                        // random offset that the feet box also uses.
                        position.Y = platform.Rec.Y - rec.Height + distanceFromFeetToBottomOfRectangle + distanceFromFeetToBottomOfRectangleRandomOffset;
                        velocity.Y = 0;
                        if (knockedBack)
                        {
                            moveTimer = 0;
                            currentlyInMoveState = false;
                        }
                        // Knockback ends only once the sideways slide has stopped. A landing while
                        // still sliding keeps knockedBack on until a later tick.
                        if (velocity.X == 0)
                        {
                            knockedBack = false;
                        }
                        LandOnPlatform();
                    }
                }
            }

            if (currentPlat != null)
            {
                // Standing on a platform, the body is clamped to its ends, so walking or a slide
                // with a platform underfoot cannot carry the enemy off the edge.
                if (position.X + feetOffsetX < currentPlat.Rec.X)
                {
                    velocity.X = 0;
                    position.X = currentPlat.Rec.X - feetOffsetX;
                }
                if (position.X + feetOffsetX + vitalRec.Width > currentPlat.Rec.Right)
                {
                    velocity.X = 0;
                    position.X = currentPlat.Rec.Right - vitalRec.Width - feetOffsetX;
                }
            }
        }

        public virtual void LandOnPlatform()
        {
        }

        public virtual Rectangle GetSourceRectangle(int frame)
        {
            // Sheet rows are moving 0, standing 1, attacking 2 and hurt 3, with cells the size of
            // rec. Attacks use attackFrame instead of the frame passed in.
            int row = enemyState == EnemyState.moving ? 0 : enemyState == EnemyState.standing ? 1 : 2;
            if (enemyState == EnemyState.attacking)
            {
                frame = attackFrame;
            }
            if (knockedBack || isStunned)
            {
                // Knocked-back and stunned enemies show the first cell of row 3, whatever state
                // they are in.
                return new Rectangle(0, rec.Height * 3, rec.Width, rec.Height);
            }
            return new Rectangle(frame * rec.Width, row * rec.Height, rec.Width, rec.Height);
        }

        public virtual void Draw(SpriteBatch s)
        {
            SpriteEffects flip = facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            Texture2D sheet = game.EnemySpriteSheets[name];
            s.Draw(sheet, rec, GetSourceRectangle(moveFrame), Color.White * alpha, 0, Vector2.Zero, flip, 0);

            if (!burnManager.finished)
            {
                // The burn draws the same sprite a second time, tinted with the fire colour and
                // its alpha, over the normal one.
                s.Draw(sheet, rec, GetSourceRectangle(moveFrame), burnManager.fireColor * alpha * burnManager.fireAlpha, 0, Vector2.Zero, flip, 0);
                burnManager.Draw(s);
            }

            // The health bar is hidden in theatre mode and while the map's time freeze is running.
            // Stun and poison marks still show.
            if (!Game1.theaterMode && currentMap.timeFreeze <= 0)
            {
                DrawHealthBar(s);
            }
            DrawStun(s);
            DrawPoison(s);
        }

        public virtual void DrawForegroundEffect(SpriteBatch s)
        {
        }

        public virtual void DrawHealthBar(SpriteBatch s)
        {
            if (health < maxHealth && !respawning)
            {
                // The bar sits 20 pixels above the body and is nudged 5 pixels toward the side the
                // enemy faces.
                int side = facingRight ? 5 : -5;
                healthBoxRec.X = vitalRec.Center.X - healthBack.Width / 2 + side;
                healthBoxRec.Y = vitalRec.Y - 20;
                healthBarRec.X = healthBoxRec.X + 2;
                healthBarRec.Y = healthBoxRec.Y + 2;
                s.Draw(healthBack, healthBoxRec, Color.White);

                // Above half health, green stays full and red rises as health falls. At half and
                // below, red is full and green falls. At 75 percent the colour is (0.25, 1, 0),
                // and at 25 percent it is (1, 0.5, 0).
                if (health > maxHealth / 2)
                {
                    greenColor = 1f;
                    redColor = 1f - ((float)health / maxHealth);
                }
                else
                {
                    redColor = 1f;
                    greenColor = (float)health / (maxHealth / 2f);
                }
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));
                // A grey veil at 40 percent is laid over the coloured bar.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * .4f);

                float nameWidth = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - nameWidth / 2), healthBoxRec.Y - 27, Color.Black, Color.White);
            }
        }

        /// <summary>
        /// Stars circling above the head while stunned.
        /// </summary>
        public void DrawStun(SpriteBatch s)
        {
            if (isStunned)
            {
                for (int i = 0; i < 3; i++)
                {
                    // The three stars sit 120 degrees apart on an ellipse 30 pixels wide and 8
                    // tall. The angle follows stunTime, so they circle as the stun runs out.
                    double angle = stunTime * .1 + i * MathHelper.TwoPi / 3;
                    Vector2 star = new Vector2(vitalRec.Center.X + (float)Math.Cos(angle) * 30 - 6, vitalRec.Y - 20 + (float)Math.Sin(angle) * 8);
                    s.Draw(Game1.whiteFilter, new Rectangle((int)star.X, (int)star.Y, 12, 12), Color.Yellow * alpha);
                }
            }
        }

        /// <summary>
        /// A green tint over the body while poisoned.
        /// </summary>
        public void DrawPoison(SpriteBatch s)
        {
            if (poisonTime > 0)
            {
                s.Draw(Game1.whiteFilter, vitalRec, Color.LimeGreen * .25f * alpha);
            }
        }

        public virtual void UpdateSoundObject()
        {
            // A sound object is assigned once the enemy has appeared, if none exists. Its position
            // follows the body centre every tick.
            if (soundObject == null && !respawning)
            {
                soundObject = Sound.AssignSoundObject(this);
            }
            Sound.UpdateSoundObjectPosition(soundObject, vitalRec.Center.X, vitalRec.Center.Y);
        }

        public void PlaySound(string wwiseEvent)
        {
            // A sound played before any object exists gets one assigned here first.
            if (soundObject == null)
            {
                soundObject = Sound.AssignSoundObject(this);
            }
            Sound.PlaySoundEvent(soundObject, wwiseEvent);
        }

        public void InterruptSound()
        {
            Sound.PlaySoundEvent(soundObject, "Stop_All");
        }

        public override void StopSound()
        {
            InterruptSound();
            Sound.UnassignSoundObject(soundObject);
        }

        /// <summary>
        /// Takes the enemy out of play before a map drops the reference, so nothing of it stays
        /// active: sounds freed, status cleared, health restored, and out of its map's enemy list
        /// (the Stone Fort maps empty their lists by resetting the first enemy until none is left).
        /// </summary>
        public void ResetEnemy()
        {
            StopSound();
            burnManager.StopBurning();
            poisonTime = 0;
            isStunned = false;
            stunTime = 0;
            knockedBack = false;
            velocity = Vector2.Zero;
            hitPauseTimer = 0;
            enemyState = EnemyState.standing;
            attackFrame = 0;
            moveFrame = 0;
            attackRec = new Rectangle();
            // Restoring health and clearing hostile go together with dead = true, so code that
            // checks dead passes over the enemy.
            health = maxHealth;
            hostile = false;
            dead = true;
            if (currentMap != null)
                currentMap.EnemiesInMap.Remove(this);
        }
    }
}
