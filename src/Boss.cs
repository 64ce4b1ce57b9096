/*
 * Base of every boss: shared fight stats, gravity on the arena's platforms, hits that only land
 * while canBeHurt, stun, burn and poison, and the boss HUD at the bottom of the screen (a health
 * bar that grows in at the start of the fight and shakes on hits, an optional shield bar, the
 * portrait and the name), including the upper slot and small faces when two bosses fight at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Boss : GameObject
    {
        public enum BossState
        {
            standing,
            moving,
            attacking
        }

        // HUD layout on the 1280x720 screen; the second boss of a dual fight sits one slot higher.
        // addToHealthWidth lengthens a boss's bar to the left.
        const int hudX = 548, hudY = 640, hudWidth = 600, hudHeight = 40, secondBossOffset = 80;

        /// <summary>
        /// Tolerance reduces hit damage in CalculateDamage. GrantExperience boosts experienceGiven
        /// when it pays it out.
        /// </summary>
        public int health, maxHealth, level, tolerance, experienceGiven;
        public int moveFrame, attackFrame, frameDelay = 5, moveTimer, attackCooldown, fullAttackCooldown, moveSpeed;
        public int hitPauseTimer, hangInAirTime, stunTime, rectanglePaddingLeftRight, distanceFromBottomRecToFeet;
        /// <summary>
        /// The shield bar is drawn only when maxShield is above zero. addToHealthWidth widens the
        /// health frame to the left. hudRecY follows bossHUDRec.Y so the name text can sit above
        /// the bar.
        /// </summary>
        public int shield, maxShield, addToHealthWidth, hudRecY;
        /// <summary>
        /// poisonTime counts down in each Update and deals poisonDamage whenever it reaches a
        /// multiple of 60.
        /// </summary>
        public int poisonTime, poisonDamage;
        public float alpha = 1f, distanceFromPlayer, horizontalDistanceToPlayer;
        /// <summary>
        /// canBeStunned and canBeKnockbacked let a boss ignore stuns or knockback. knockedBack
        /// stays set until the ground slide in ImplementGravity stops.
        /// </summary>
        public bool facingRight, currentlyInMoveState, knockedBack, hangInAir, isStunned, canBeStunned = true, canBeKnockbacked = true;
        /// <summary>
        /// canBeHurt gates both TakeHit and TakeOtherDamage. hasBeenHit ends the intro grow-in, so
        /// from then on the bar snaps to the current health.
        /// </summary>
        public bool canBeHurt, hasBeenHit, drawHUDName, bossHudEnabled = true;
        public bool dualHud, isSecondBoss;
        public Vector2 velocity;
        public Rectangle healthBarRec, bossHUDRec, bossShieldRec, shieldBarRec;
        public Texture2D faceTexture;
        public string name, displayName;
        public BossState bossState;
        /// <summary>
        /// The walls found in the constructor: a left and a right wall when there are more than two
        /// candidates, otherwise whatever the map had, possibly none.
        /// </summary>
        public List<Platform> boundaries;
        public Platform currentPlat;
        public BurnManager burnManager;
        public WwiseSoundObject soundObject;
        public Game1 game;
        public Player player;
        public MapClass currentMap;

        /// <summary>
        /// Ticks of bar shake left. Each shaking tick picks a new random offset from -3 to 3 pixels
        /// on both axes.
        /// </summary>
        int healthShakeTime, shieldShakeTime;
        Vector2 healthShake, shieldShake;

        /// <summary>
        /// Damage numbers are shared with the enemies; the map draws them.
        /// </summary>
        public static List<Enemy.DamageNumber> damageNumbers { get { return Enemy.damageNumbers; } }

        public int Health { get { return health; } set { health = value; } }
        public int MaxHealth { get { return maxHealth; } set { maxHealth = value; } }
        public bool FacingRight { get { return facingRight; } set { facingRight = value; } }
        public bool CanBeHurt { get { return canBeHurt; } set { canBeHurt = value; } }
        public int HitPauseTimer { get { return hitPauseTimer; } set { hitPauseTimer = value; } }
        public float VelocityX { get { return velocity.X; } set { velocity.X = value; } }
        public float VelocityY { get { return velocity.Y; } set { velocity.Y = value; } }
        public MapClass CurrentMap { get { return currentMap; } set { currentMap = value; } }

        public Boss(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur)
        {
            position = pos;
            name = type;
            game = g;
            player = play;
            currentMap = cur;
            burnManager = new BurnManager(this);
            canBeHurt = true;

            // The HUD starts in the single-boss slot with an empty health bar so it can grow in.
            // UpdateHud repositions it each frame. The 8-pixel inset keeps the frame border
            // visible, which is why the bar widths are 16 less than the frame.
            bossHUDRec = new Rectangle(hudX, hudY, hudWidth, hudHeight);
            healthBarRec = new Rectangle(hudX + 8, hudY + 8, 0, hudHeight - 16);
            bossShieldRec = new Rectangle(hudX, hudY - 22, hudWidth, 20);
            shieldBarRec = new Rectangle(hudX + 8, hudY - 18, hudWidth - 16, 12);
            hudRecY = hudY;

            // The arena's walls, left then right: the solid platforms taller than they are wide,
            // the nearest on either side of the boss (a ring's ropes, not the map's edges).
            boundaries = cur.Platforms.Where(p => !p.Passable && p.Rec.Height > p.Rec.Width).OrderBy(p => p.Rec.X).ToList();
            // When the map has more than two walls, only the pair around pos is kept. On the left
            // it takes the last wall ending at or before pos, or else the leftmost; on the right
            // the first wall starting at or after pos, or else the rightmost. For example, with
            // thin walls at X 0, 1000 and 2000 and a boss at 1200, the walls at 1000 and 2000 are
            // kept.
            if (boundaries.Count > 2)
            {
                boundaries = new List<Platform>() { boundaries.LastOrDefault(p => p.Rec.Right <= pos.X) ?? boundaries.First(),
                    boundaries.FirstOrDefault(p => p.Rec.X >= pos.X) ?? boundaries.Last() };
            }
        }

        /// <summary>
        /// The full bar width in pixels: 600 - 16 = 584, plus any extension.
        /// </summary>
        int MaxBarWidth { get { return hudWidth + addToHealthWidth - 16; } }

        public virtual void Update(int mapWidth)
        {
            // Gravity is skipped while the hit pause runs, but stun, burn, poison and the HUD
            // still tick.
            if (hitPauseTimer > 0)
            {
                hitPauseTimer--;
            }

            UpdateStun();
            burnManager.Update();

            if (poisonTime > 0)
            {
                poisonTime--;
                // Damage lands when the remaining time reaches a multiple of 60. Poison lasting
                // 180 ticks therefore hits at 120, 60 and 0, three times in all.
                if (poisonTime % 60 == 0)
                {
                    TakeOtherDamage(poisonDamage, DamageType.normal);
                }
            }

            if (hitPauseTimer <= 0)
            {
                ImplementGravity();
            }

            UpdateHud();
            UpdateSoundObject();
        }

        /// <summary>
        /// The bar grows in at the start of the fight until the boss is first hit, then
        /// follows health; shakes count down.
        /// </summary>
        void UpdateHud()
        {
            // The second boss's HUD sits 80 pixels higher, so with hudY at 640 its frame is at
            // 560.
            int slot = isSecondBoss ? -secondBossOffset : 0;
            bossHUDRec.Y = hudY + slot;
            hudRecY = bossHUDRec.Y;
            bossShieldRec.Y = hudY - 22 + slot;

            bossHUDRec.Width = hudWidth + addToHealthWidth;
            bossHUDRec.X = hudX - addToHealthWidth;
            // The width the bar should show. At 300 of 1000 health this is 584 * 0.3 = 175. The
            // clamp keeps health above the maximum, or below zero, inside the frame.
            int target = (int)(MaxBarWidth * MathHelper.Clamp((float)health / maxHealth, 0, 1));
            // Before the first hit the bar only grows toward its target. Once the boss has been
            // hit, or the bar has reached the target, it tracks health directly.
            if (!hasBeenHit && healthBarRec.Width < target)
            {
                HealthBarGrow();
            }
            else
            {
                healthBarRec.Width = target;
            }

            if (maxShield > 0)
            {
                // The shield bar scales the same way against its fixed 584-pixel width.
                // addToHealthWidth does not change it.
                shieldBarRec.Width = (int)((hudWidth - 16) * MathHelper.Clamp((float)shield / maxShield, 0, 1));
            }

            healthShake = Vector2.Zero;
            if (healthShakeTime > 0)
            {
                healthShakeTime--;
                healthShake = new Vector2(Game1.randomNumberGen.Next(-3, 4), Game1.randomNumberGen.Next(-3, 4));
            }
            shieldShake = Vector2.Zero;
            if (shieldShakeTime > 0)
            {
                shieldShakeTime--;
                shieldShake = new Vector2(Game1.randomNumberGen.Next(-3, 4), Game1.randomNumberGen.Next(-3, 4));
            }

            // Each bar follows its frame with the inset plus this frame's shake offset.
            healthBarRec.X = bossHUDRec.X + 8 + (int)healthShake.X;
            healthBarRec.Y = bossHUDRec.Y + 8 + (int)healthShake.Y;
            shieldBarRec.X = bossShieldRec.X + 8 + (int)shieldShake.X;
            shieldBarRec.Y = bossShieldRec.Y + 4 + (int)shieldShake.Y;
        }

        /// <summary>
        /// One step of the bar filling up at the start of a fight; intro cutscenes call it every
        /// frame.
        /// </summary>
        public void HealthBarGrow()
        {
            int target = (int)(MaxBarWidth * MathHelper.Clamp((float)health / maxHealth, 0, 1));
            // Each call grows the bar by 1/200 of the full width, at least one pixel, and never
            // past the target. With 584 / 200 = 2, filling the whole bar takes 292 calls.
            healthBarRec.Width = Math.Min(target, healthBarRec.Width + Math.Max(1, MaxBarWidth / 200));
        }

        /// <summary>
        /// Fills the boss: health to its maximum and the bar full.
        /// </summary>
        public void SetHealthBarAtMax()
        {
            health = maxHealth;
            // Setting the width directly skips the grow-in.
            healthBarRec.Width = MaxBarWidth;
        }

        /// <summary>
        /// Two bosses at once: both bars use the dual HUD art and small faces.
        /// </summary>
        public void SetHealthBarAtMax_Dual()
        {
            dualHud = true;
            SetHealthBarAtMax();
        }

        /// <summary>
        /// Moves this boss's HUD to the upper slot for a two-boss fight.
        /// </summary>
        public void MakeSecondBoss()
        {
            isSecondBoss = true;
            dualHud = true;
            // UpdateHud runs at once so the rectangles move to the upper slot before the next
            // Update.
            UpdateHud();
        }

        public void SetShieldAtMax()
        {
            shield = maxShield;
            shieldBarRec.Width = hudWidth - 16;
        }

        public void ShakeHealthBar()
        {
            healthShakeTime = 10;
        }

        public void StopShakeHealthBar()
        {
            healthShakeTime = 0;
        }

        public void ShakeShieldBar()
        {
            shieldShakeTime = 10;
        }

        public Rectangle GetHealthSourceRectangle()
        {
            Texture2D bar = game.EnemySpriteSheets[dualHud ? "DualBossHealthBar" : "BossHealthBar"];
            // The bar texture is cropped to the same fraction as the on-screen width, so the art
            // is cut off rather than squashed. A half-width bar shows the left half of the
            // texture.
            return new Rectangle(0, 0, (int)(bar.Width * (float)healthBarRec.Width / MaxBarWidth), bar.Height);
        }

        public Rectangle GetShieldSourceRectangle()
        {
            Texture2D bar = game.EnemySpriteSheets["BossShieldBar"];
            return new Rectangle(0, 0, (int)(bar.Width * (float)shieldBarRec.Width / (hudWidth - 16)), bar.Height);
        }

        public virtual void UpdateRectangles()
        {
            UpdatePosition();
        }

        public virtual void Move(int mapWidth)
        {
            // Both fields hold the same absolute horizontal gap between the body centers.
            distanceFromPlayer = Math.Abs(player.VitalRec.Center.X - vitalRec.Center.X);
            horizontalDistanceToPlayer = distanceFromPlayer;
        }

        public void FacePlayer()
        {
            // When the centers are level the boss faces right.
            facingRight = player.VitalRec.Center.X >= vitalRec.Center.X;
        }

        public virtual void UpdateStun()
        {
            if (isStunned)
            {
                stunTime--;
                // A stun of n ticks clears on the nth Update.
                if (stunTime <= 0)
                {
                    stunTime = 0;
                    isStunned = false;
                }
            }
        }

        public void Stun(int ticks)
        {
            // Both the canBeStunned flag and the overridable check must allow the stun. A new stun
            // replaces the remaining time rather than adding to it.
            if (canBeStunned && CheckCanBeStunned())
            {
                isStunned = true;
                stunTime = ticks;
            }
        }

        public virtual bool CheckCanBeStunned()
        {
            return true;
        }

        public void Poison(int time, int damagePerTick)
        {
            // A new poison replaces the time and damage of any poison already running.
            if (!immuneToPoison)
            {
                poisonTime = time;
                poisonDamage = damagePerTick;
            }
        }

        public void KnockBack(Vector2 kb)
        {
            knockedBack = true;
            velocity = kb;
            // Clearing currentPlat keeps the horizontal knockback speed undamped until
            // ImplementGravity lands the boss again, because the slide slows down only on a
            // platform.
            currentPlat = null;
            // Only a knockback more upward than -10 triggers the short hang at the top of the arc.
            if (kb.Y < -10)
            {
                hangInAir = true;
                hangInAirTime = 0;
            }
        }

        /// <summary>
        /// The hit is ignored entirely while canBeHurt is false: no damage, shake, knockback or
        /// number.
        /// </summary>
        public virtual void TakeHit(int damage, Vector2 kbvel, Rectangle collision, bool crit = false)
        {
            if (canBeHurt)
            {
                hasBeenHit = true;
                ShakeHealthBar();
                // Damage is scaled by 250 / (250 + tolerance), so 100 damage at tolerance 250
                // becomes 50. Any hit still deals at least 1.
                damage = CalculateDamage(damage, 250);
                if (damage <= 0)
                {
                    damage = 1;
                }
                health -= damage;
                if (canBeKnockbacked)
                {
                    KnockBack(kbvel);
                }
                AddDamageNum(damage, collision, crit);
            }
        }

        public int CalculateDamage(int damage, int k = 250)
        {
            // Negative tolerance counts as zero, so it never raises damage. The int cast truncates
            // the result.
            return (int)(damage * (float)k / (k + Math.Max(0, tolerance)));
        }

        public void TakeOtherDamage(int damage, DamageType type)
        {
            // Unlike TakeHit, this requires health above zero and applies no tolerance or
            // knockback. Poison deals its damage through this method.
            if (canBeHurt && health > 0)
            {
                hasBeenHit = true;
                damage = Math.Max(1, damage);
                health -= damage;
                AddDamageNum(damage, vitalRec, false, type);
            }
        }

        public void AddDamageNum(int damage, Rectangle collision, bool crit, DamageType type = DamageType.normal)
        {
            damageNumbers.Add(new Enemy.DamageNumber(damage, collision, crit, type));
        }

        /// <summary>
        /// Health at or below zero counts as dead. Health can go negative because hits are not
        /// capped.
        /// </summary>
        public bool IsDead()
        {
            return health <= 0;
        }

        public void GrantExperience()
        {
            // experienceGiven is boosted in place before it is paid to both the skill pool and the
            // player. For example, 100 experience with a modifier of .5 and 10 extra per kill
            // gives 160.
            experienceGiven += (int)(experienceGiven * player.experienceModifier);
            experienceGiven += (int)player.extraExperiencePerKill;
            player.SkillExperience += experienceGiven;
            Chapter.effectsManager.AddExpNums(experienceGiven, rec, vitalRec.Y);
            Game1.g.Player.Experience += experienceGiven;
        }

        /// <summary>
        /// Same contract as Enemy.CheckHitPlayer: hits each player whose body touches attackRec.
        /// </summary>
        public bool CheckHitPlayer(Rectangle attackRec, int damage, int level, Vector2 kb, int hitPause = 2, int shakeTime = 2, int shakeMag = 2, int knockback = 25, float rumble = .3f, int stunChance = 0, int stunDuration = 0, int p12 = 0, int p13 = 0, int poisonChance = 0, int poisonDamage = 0)
        {
            bool hit = false;
            // In co-op both players are tested against the same attackRec, and each player hit
            // takes the full damage and knockback.
            foreach (Player p in game.coOpMode ? new[] { player, game.Player2 } : new[] { player })
            {
                // A player with invincibility time left is skipped.
                if (p.CheckIfHit(attackRec) && p.InvincibleTime <= 0)
                {
                    p.TakeDamage(damage, level, DamageType.normal);
                    p.KnockPlayerBack(kb, knockback);
                    p.HitPauseTimer = hitPause;
                    hitPauseTimer = hitPause;
                    Game1.camera.ShakeCamera(shakeTime, shakeMag);
                    MyGamePad.SetRumble(shakeTime, rumble);
                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, p.VitalRec), facingRight, Skill.SkillEffectType.Impact);
                    // The stun roll happens only when the attack has no poison chance. Rolls run
                    // from 0 to 99, so a chance of 30 succeeds 30 times in 100.
                    if (stunChance > 0 && poisonChance <= 0 && Game1.randomNumberGen.Next(0, 100) < stunChance)
                    {
                        p.StunDaryl(stunDuration, false);
                    }
                    if (poisonChance > 0 && Game1.randomNumberGen.Next(0, 100) < poisonChance)
                    {
                        p.PoisonPlayer(stunDuration, level, poisonDamage);
                    }
                    hit = true;
                }
            }
            return hit;
        }

        /// <summary>
        /// Gravity and landing on any existing platform, with walls and the hang after a strong
        /// upward knockback.
        /// </summary>
        public virtual void ImplementGravity()
        {
            // At the top of a strong knockback arc, a vertical speed near zero holds the boss
            // still for 10 ticks before gravity resumes.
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
                velocity.Y += .8f;
            }
            // The boss falls no faster than 20 per tick, which also bounds how far the landing
            // probe below is stretched.
            if (velocity.Y > 20)
            {
                velocity.Y = 20;
            }
            // The knockback slide slows only on the ground, keeping 85% of its speed each tick
            // until it drops under .5. At that point the boss stops and knockback ends; from 20
            // this takes 23 ticks.
            if (knockedBack && currentPlat != null)
            {
                velocity.X *= .85f;
                if (Math.Abs(velocity.X) < .5f)
                {
                    velocity.X = 0;
                    knockedBack = false;
                }
            }
            position += velocity;

            // The probes are built from the new position and aligned with vitalRec's horizontal
            // offset inside rec: a 20-pixel strip at the feet and 25-pixel strips on either side.
            int feetOffsetX = vitalRec.X - rec.X;
            Rectangle feetRec = new Rectangle((int)position.X + feetOffsetX, (int)position.Y + rec.Height - 20 - distanceFromBottomRecToFeet, vitalRec.Width, 20);
            Rectangle rightRec = new Rectangle((int)position.X + feetOffsetX + vitalRec.Width, vitalRec.Y + 5, 25, vitalRec.Height - 25);
            Rectangle leftRec = new Rectangle((int)position.X + feetOffsetX - 25, vitalRec.Y + 5, 25, vitalRec.Height - 25);

            bool landed = false;
            foreach (Platform platform in currentMap.Platforms)
            {
                if (!platform.Exists)
                {
                    continue;
                }
                if (!platform.Passable)
                {
                    // Solid walls only stop movement toward them, tested against their 20-pixel
                    // edges, so a boss touching a wall can still move away from it.
                    if (rightRec.Intersects(new Rectangle(platform.Rec.X, platform.Rec.Y + 5, 20, platform.Rec.Height - 3)) && velocity.X > 0)
                    {
                        velocity.X = 0;
                    }
                    if (leftRec.Intersects(new Rectangle(platform.Rec.Right - 20, platform.Rec.Y + 5, 20, platform.Rec.Height - 3)) && velocity.X < 0)
                    {
                        velocity.X = 0;
                    }
                }
                // The feet strip is stretched by this tick's fall speed so a fast fall cannot skip
                // past the 20-pixel top of a platform. Passable platforms count here too.
                if (velocity.Y >= 0 && new Rectangle(feetRec.X, feetRec.Y, feetRec.Width, feetRec.Height + (int)velocity.Y).Intersects(new Rectangle(platform.Rec.X, platform.Rec.Y, platform.Rec.Width, 20)))
                {
                    // The feet snap onto the platform top, and the search stops at the first
                    // platform found. LandOnPlatformLogic fires only when the platform changes,
                    // not on every frame spent standing on it.
                    position.Y = platform.Rec.Y - rec.Height + distanceFromBottomRecToFeet;
                    velocity.Y = 0;
                    landed = true;
                    if (currentPlat != platform)
                    {
                        currentPlat = platform;
                        LandOnPlatformLogic();
                    }
                    break;
                }
            }
            if (!landed)
            {
                currentPlat = null;
            }
            UpdatePosition();
        }

        public virtual void LandOnPlatformLogic()
        {
        }

        /// <summary>
        /// Each boss draws its own body; one that doesn't (the Time Knight's chariot, which its map
        /// draws) shows only its burn.
        /// </summary>
        public virtual void Draw(SpriteBatch s)
        {
            // The base draws only the burn effect while it is running. Subclasses draw their
            // bodies themselves.
            if (!burnManager.finished)
            {
                burnManager.Draw(s);
            }
        }

        public virtual void DrawHud(SpriteBatch s)
        {
            // The HUD is hidden in theater mode or when a boss turns it off.
            if (bossHudEnabled && !Game1.theaterMode)
            {
                s.Draw(game.EnemySpriteSheets[dualHud ? "DualBossHUD" : "BossHUD"], bossHUDRec, Color.White);
                s.Draw(game.EnemySpriteSheets[dualHud ? "DualBossHealthBar" : "BossHealthBar"], healthBarRec, GetHealthSourceRectangle(), Color.White);

                if (maxShield > 0)
                {
                    s.Draw(game.EnemySpriteSheets["BossShieldHUD"], bossShieldRec, Color.White);
                    s.Draw(game.EnemySpriteSheets["BossShieldBar"], shieldBarRec, GetShieldSourceRectangle(), Color.White);
                }

                if (dualHud)
                {
                    DrawDualBossFace(s);
                }
                else if (faceTexture != null)
                {
                    // The single-boss portrait sits at the bottom-right corner, pushed 30 pixels
                    // past the right edge of the screen.
                    s.Draw(faceTexture, new Rectangle(1280 - faceTexture.Width + 30, (int)(Game1.virtualResolution.Y - faceTexture.Height), faceTexture.Width, faceTexture.Height), Color.White);
                }

                if (drawHUDName)
                {
                    // displayName overrides the internal name when it is set.
                    string hudName = displayName ?? name;
                    // The name is right-aligned so that at 0.8 scale it ends at x 1148, 17 pixels
                    // above the frame.
                    Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, hudName, 1, (int)(1118 - Game1.TWCondensedExtraBold_Small.MeasureString(hudName).X * 0.8f) + 30, hudRecY - 17, Color.Black, Color.White, 0.8f);
                }
            }
        }

        /// <summary>
        /// The small portrait at the right end of this boss's bar in a two-boss fight.
        /// </summary>
        public virtual void DrawDualBossFace(SpriteBatch s)
        {
            if (faceTexture != null)
            {
                // In a two-boss fight the 70x70 face sits 10 pixels right of the bar, centered on
                // it vertically.
                s.Draw(faceTexture, new Rectangle(bossHUDRec.Right + 10, bossHUDRec.Center.Y - 35, 70, 70), Color.White);
            }
        }

        public virtual void UpdateSoundObject()
        {
            // The sound object is created on first use. PlaySound does the same, so a sound can
            // play before the first Update.
            if (soundObject == null)
            {
                soundObject = Sound.AssignSoundObject(this);
            }
            Sound.UpdateSoundObjectPosition(soundObject, vitalRec.Center.X, vitalRec.Center.Y);
        }

        public void PlaySound(string wwiseEvent)
        {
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
        }
    }
}
