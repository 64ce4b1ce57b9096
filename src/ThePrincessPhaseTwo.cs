/*
 * Runs the second phase of the princess boss fight as a per-tick state machine. Update drives
 * Move, which counts down idle time, asks ChooseIntent for a weighted attack, turns that intention
 * into an AttackState and then calls Attack each tick. The attack routine keeps running until it
 * resets itself to idle and calls ChooseIntent again. Every routine shares attackFrame, frameDelay
 * and moveFrame as its animation clock, and Draw maps those same counters onto sprite sheet names,
 * so frame numbers in the logic and the artwork must stay in step. Health thresholds reshape the
 * attack weights, add platform lightning above half health and add orbs and lightning storms below
 * 35 percent. Once TakeHit has held health at 1, Move switches to the strangle sequence run by
 * UpdateStrangle, where kicks lower strangleHealth and ShouldTeleport decides how often she
 * relocates with the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Steamworks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// All timing values in this class are counted in Update calls (ticks), not seconds. Position,
    /// health, hit helpers such as CheckHitPlayer and the base Update come from Boss.
    /// </summary>
    class ThePrincessPhaseTwo : Boss
    {
		/// <summary>
		/// Cooldown bounds in ticks. Each attack draws its next cooldown with Random.Next(min, max)
		/// when it ends, so the upper bound is exclusive. The min fields for orbs, teleport ax,
		/// hammer and dash are never assigned in this class and keep 0, so a finished hammer, for
		/// example, gets a cooldown of 0 to 299.
		/// </summary>
		private int maxHomingMissleCooldown = 300;
		private int minlaserSpamCooldown = 500;
		private int maxlaserSpamCooldown = 1000;
		private int maxTeleportAxCooldown = 300;
		private int maxHammerCooldown = 300;
		private int maxPianoCooldown = 600;
		private int minPianoCooldown = 300;
		private int maxDashCooldown = 300;
		/// <summary>
		/// ChooseIntent sets idleTime to maxIdleTime when it picks idling. When that idle time runs
		/// out, Move sets idleCooldown to maxIdleCooldown, which keeps idle out of the weighted
		/// choice for 600 ticks.
		/// </summary>
		private int maxIdleTime = 120;
		private int minIdleTime = 60;
		private int maxIdleCooldown = 600;

		/// <summary>
		/// These are only starting values: the constructor overwrites them and Update rewrites them
		/// by health tier. ChooseIntent compares one roll in 0..100 against their running sums, so
		/// their total decides how often a roll misses every option.
		/// </summary>
		private int homingMissleWeight = 30;
		private int laserSpamWeight = 5;
		private int hammerWeight = 20;
		private int teleportAxWeight = 25;
		private int pianoWeight = 20;
		/// <summary>
		/// Last wind-up frame marker for the piano attack: the fall happens on frame pianoDropFrame
		/// + 5. The constructor raises it to 10, which makes the fall frame 15.
		/// </summary>
		private int pianoDropFrame = 5;
		/// <summary>
		/// Percent chance of chaining another dash, tested as Next(101) &lt;= value. Each chain
		/// lowers it by 25, and the end of the dash attack restores maxChanceToDashAgain. At 100
		/// the first chain always happens; after that come 75, 50 and 25, and at 0 only a roll of
		/// exactly 0 chains.
		/// </summary>
		private int chanceToDashAgain = 100;
		private int maxChanceToDashAgain = 100;
		/// <summary>
		/// The constructor lowers this to 30, so a hammer spin lasts 31 ticks before it slows down.
		/// </summary>
		private int maxHammerSpinTime = 120;
		/// <summary>
		/// Countdown to the next platform lightning burst. It only runs while health is above half.
		/// It starts at 1200 and later resets to a random value in 600..1199.
		/// </summary>
		private int platformSpamCooldown = 1200;
		private int minPlatformSpamCooldown = 600;
		private int maxPlatformSpamCooldown = 1200;

		/// <summary>
		/// The constructor replaces all of these with values from 1545 to 2000. laserDamage is also
		/// used for the bolts of the wave and platform lightning.
		/// </summary>
		private int missleDamage = 1;
		private int laserDamage = 4;
		private int hammerDamage = 5;
		private int axDamage = 3;
		private int pianoDamage = 5;
		private int dashDamage = 4;
		/// <summary>
		/// Number of kicks the player must land during the strangle. Each kick lowers it by one,
		/// and ShouldTeleport treats the values 13, 11, 8, 7, 5, 4 and 0 as teleport milestones.
		/// </summary>
		public int strangleHealth = 13;

		/// <summary>
		/// Hit flashes created by TakeHit, capped at three live entries. They are updated and
		/// pruned in Update and UpdateStrangle and drawn by Draw.
		/// </summary>
		private List<PrincessDamageEffect> damageEffects;
		private int homingMissleCooldown;
		private int minHomingMissleCooldown;
		/// <summary>
		/// Four fixed arena points placed relative to the map's vertical offset. The orb attack,
		/// GoIdle and TeleportSpam all pick from them with Next(4), so the list must keep at least
		/// four entries.
		/// </summary>
		private List<Vector2> homingMissleLocations;
		private int laserSpamCooldown;
		/// <summary>
		/// Horizontal cursor shared by LaserWave and the wave mode of SummonLightning. Both move it
		/// by 200 per bolt pair, so if both run at once they advance one cursor together.
		/// </summary>
		private int lightningWavePos;
		private int laserSpamTime;
		/// <summary>
		/// Every live lightning bolt, whatever its source; finished bolts are removed during Update
		/// or UpdateStrangle.
		/// </summary>
		private List<PrincessLaser> lightning;
		private int teleportAxCooldown;
		private int minTeleportAxCooldown;
		/// <summary>
		/// Index of the current swing in the three-hit ax combo, from 0 to 2; reaching 3 ends the
		/// combo.
		/// </summary>
		private int axAttackState;
		private int hammerCooldown;
		private int minHammerCooldown;
		/// <summary>
		/// Percent chance to chain another hammer spin. It stays 0 until health drops to half,
		/// becomes 50 there and 80 at a quarter.
		/// </summary>
		private int chanceOfMultipleHammers;
		private int hammerAttackChainAmount;
		private int pianoCooldown;
		private int dashCooldown;
		private int minDashCooldown;
		/// <summary>
		/// Timers for TeleportSpam. teleportSpamTimer counts down once per call of that routine.
		/// The cooldown counts down in UpdateCooldowns once health is at or below half.
		/// </summary>
		private int teleportSpamTimer;
		private int teleportSpamCooldown;
		private int minTeleportSpamCooldown;
		private int maxTeleportSpamCooldown;
		private int idleTime;
		private int idleCooldown;
		private int timeSinceLastIdle;
		private int dashWeight;
		private int idleWeight;
		/// <summary>
		/// Counts chained dashes in DashAttack; MissleAttack reuses it to count the orbs it fires.
		/// </summary>
		private int dashAmount;
		/// <summary>
		/// Recovery tick counter for DashAttack. PianoAttack reuses it to count falling ticks,
		/// which ImplementGravity reads to ignore platforms during the first five ticks of the
		/// drop.
		/// </summary>
		private int dashRecoveryTime;
		private int dashDistanceGained;
		private int hammerSpinTime;
		/// <summary>
		/// Recovery ticks after a hammer spin; MissleAttack reuses it as its elapsed-tick timer.
		/// </summary>
		private int hammerRecoveryTime;
		private int platformSpamTime;
		private int platformSpamNum;
		/// <summary>
		/// Set when a dash or a hammer spin will chain into another. The slowdown then jumps toward
		/// the exit frames and the attack restarts from frame 0.
		/// </summary>
		private bool dashAgain;

		/// <summary>
		/// Per-tick deceleration, set to velocity / 15 for the dash and velocity / 25 for the
		/// hammer when the move ends. Speed therefore falls close to zero in about 15 or 25 ticks.
		/// </summary>
		private Vector2 velocitySlowDownAmount;

		/// <summary>
		/// Last melee hitbox passed to CheckHitPlayer; ax swings and the orb attack clear it to an
		/// empty rectangle.
		/// </summary>
		private Rectangle attackRec;

		/// <summary>
		/// movementState selects the top-level behaviour in Move and Draw. attackState names the
		/// attack that is running. intentions holds a pending choice that Move consumes on the tick
		/// it is seen.
		/// </summary>
		public Movestate movementState = Movestate.idle;
        public Deathstate deathState = Deathstate.falling;
        public AttackState attackState = AttackState.none;
        public Intentions intentions = Intentions.none;

		public enum Movestate
        {
            idle,
            teleport,
            attacking,
            dying,
            retreating,
			strangle,
        }

        public enum Deathstate
        {
            falling,
            landing
        }



        public enum AttackState
        {
            none,
            missle,
            laser,
            hammer,
            ax,
            piano,
            dash,
            
        }

        /// <summary>
        /// Mirrors AttackState plus strangle. Move turns strangle into a change of movementState
        /// instead of starting an attack.
        /// </summary>
        public enum Intentions
        {
            none,
            missle,
            laser,
            hammer,
            ax,
            piano,
            dash,
            strangle
        }

		/// <summary>
		/// Phase of the strangle sequence run by UpdateStrangle; Move sets it back to grab each
		/// time the strangle begins.
		/// </summary>
		public StrangleState strangleState = StrangleState.grab;

		public enum StrangleState
        {
            grab,
            teleportOut,
            teleportIn,
            strangle,
            kick,
        }

		/// <summary>
		/// Target box for the next relocation. Attacks fill it and copy its corner into the
		/// position right away; Teleport reads it on moveFrame 4.
		/// </summary>
		private Rectangle teleportRec;

		/// <summary>
		/// Ticks of knockback left; UpdateCooldowns ends the knockback and clears velocity when
		/// this reaches 0.
		/// </summary>
		private int knockbackTime = 0;

        /// <summary>
        /// Running total of relocations during the strangle. ShouldTeleport compares it with a
        /// milestone for the current strangleHealth, and nothing in this class resets it.
        /// </summary>
        public int timesTeleported;
        /// <summary>
        /// Ticks left before kicking is enabled in the strangle state; canKick stays true until a
        /// kick sends her teleporting again.
        /// </summary>
        public int timeBeforeCanKick;
        public bool canKick; 

        /// <summary>
        /// Sets the boss stats and replaces the field defaults for damage, spin time, piano drop
        /// frame and attack weights. The seven starting weights (six at 15, laser at 10) sum to
        /// 100, so only an intent roll of 100 misses every option.
        /// </summary>
        public ThePrincessPhaseTwo(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur) : base(pos, type, g, ref play, cur)
        {
            health = 0;
            maxHealth = 150000;
            level = 45;
            tolerance = 500;


            missleDamage = 1600;
            laserDamage = 1800;
            hammerDamage = 2000;
            axDamage = 1545;
            pianoDamage = 1950;
            dashDamage = 1678;
            // The 516 by 388 box is used for drawing and collisions. The 100 by 170 vital box is
            // re-centred on it every tick in Update.
            rec = new Rectangle((int)position.X, (int)position.Y, 516, 388);
            currentlyInMoveState = false;
            vitalRec = new Rectangle((int)position.X, (int)position.Y, 100, 170);
            moveSpeed = 7;

            experienceGiven = 0;
            distanceFromBottomRecToFeet = 0;
            healthBarRec.Width = 0;

            drawHUDName = true;
            rectanglePaddingLeftRight = 366;
            canBeStunned = false;
            immuneToFire = true;
            immuneToPoison = true;
            maxHammerSpinTime = 30;
            pianoDropFrame = 10;
            // Each y value is offset by mapRec.Y, so these points follow the map's vertical
            // placement.
            homingMissleLocations = new List<Vector2>()
            {
                new Vector2(2443, currentMap.mapRec.Y + 1186),
                new Vector2(3633, currentMap.mapRec.Y + 1186),
                new Vector2(1528, currentMap.mapRec.Y + 1093),
                new Vector2(5105, currentMap.mapRec.Y + 1043),

            };
            damageEffects = new List<PrincessDamageEffect>();
            lightning = new List<PrincessLaser>();
            teleportRec = new Rectangle(0, 0, rec.Width, rec.Height);
            homingMissleWeight = 15;
            laserSpamWeight = 10;
            hammerWeight = 15;
            teleportAxWeight = 15;
            pianoWeight = 15;
            dashWeight = 15;
            idleWeight = 15;
        }


        /// <summary>
        /// While hitPauseTimer is positive the whole boss freezes and the timer counts down
        /// instead. Otherwise the steps run in this order: base update, Move (which may run an
        /// attack and move her), rectangle refresh, vital box re-centring, cooldowns, then hazards
        /// and effects. Hazards and effects therefore use this tick's position.
        /// </summary>
        public override void Update(int mapwidth)
        {
            if (hitPauseTimer <= 0)
            {
                base.Update(mapwidth);

                Move(currentMap.MapWidth);

                UpdateRectangles();

                vitalRec.X = rec.Center.X - vitalRec.Width / 2;
                vitalRec.Y = rec.Center.Y - vitalRec.Height / 2;

                UpdateCooldowns();
                // Below 35 percent health (52500 of 150000) but above 2000, tolerance rises. The
                // orb and lightning hazards then run every tick alongside whatever attack is
                // active.
                if ((float)health / (float)maxHealth < 0.35f && health > 2000)
                {
                    tolerance = 600;
                    SummonExplosions();
                    SummonLightning();

                }

                // A finished bolt is removed and the index stepped back so the next entry is not
                // skipped; live bolts update. The damageEffects loop below follows the same
                // pattern.
                for (int a = 0; a < lightning.Count; a++)
                {
                    if (lightning[a].finished)
                    {
                        lightning.RemoveAt(a);
                        a--;
                    }
                    else
                    {
                        lightning[a].Update();

                    }
                }
                for (int a = 0; a < damageEffects.Count; a++)
                {
                    if (damageEffects[a].finished)
                    {
                        damageEffects.RemoveAt(a);
                        a--;
                    }
                    else
                    {
                        damageEffects[a].Update();

                    }
                }
                // Tiers are checked from lowest health upward, so only one applies: at or below
                // 37500, 75000 or 112500 health. Above 75 percent the constructor weights remain.
                // In the quarter tier the weights sum to 100 without orbs or idle. For example, a
                // roll of 50 falls in the hammer band (43 to 67, after ax 25 and piano 18) if
                // hammer is off cooldown.
                if (health <= maxHealth * 0.25f)
                {
                    chanceOfMultipleHammers = 80;
                    homingMissleWeight = 0;          
                    laserSpamWeight = 7;
                    hammerWeight = 25;
                    teleportAxWeight = 25;
                    pianoWeight = 18;
                    dashWeight = 25;
                    idleWeight = 0;
                }
                else if (health <= maxHealth * 0.50f)
                {
                    chanceOfMultipleHammers = 50;
                    homingMissleWeight = 0;
                    laserSpamWeight = 13;
                    hammerWeight = 20;
                    teleportAxWeight = 20;
                    pianoWeight = 17;
                    dashWeight = 20;
                    idleWeight = 0;
                }
                else if (health <= maxHealth * 0.75f)
                {
                    homingMissleWeight = 15;
                    laserSpamWeight = 10;
                    hammerWeight = 15;
                    teleportAxWeight = 20;
                    pianoWeight = 20;
                    dashWeight = 20;
                    idleWeight = 0;
                }

            }
            else
                hitPauseTimer--;
        }

        /// <summary>
        /// Picks the next intention, or starts an idle teleport, and stores the result in
        /// intentions for Move to act on.
        /// </summary>
        public void ChooseIntent()
        {
            // TakeHit never lets health fall below 1, so health of 1 means she has been beaten and
            // the strangle is chosen instead of an attack.
            if (health <= 1)
            {
                intentions = Intentions.strangle;
                return;
            }
            // The loop repeats only while nothing was chosen and no idle time was set. The fifth
            // try always takes the idle branch, so the loop always ends. Every shown caller sets
            // intentions to none first; a leftover value would end the loop after one try.
            int tries = 0;
            do
            {
                tries++;
                // Each try rolls 0..100 and walks the weights as running sums. If the band's
                // attack is still cooling down, the roll can fall through to a later band. With
                // the constructor weights, a roll of 20 is in the piano band (15 to 29); if piano
                // is cooling down, 20 < 45 also passes the hammer test, so hammer is taken. Orbs
                // and lasers also need a positive weight, because a zero weight would otherwise
                // still catch such fall-throughs.
                int intent = Game1.randomNumberGen.Next(101);
                if (intent < teleportAxWeight && teleportAxCooldown <= 0)
                    intentions = Intentions.ax;
                else if (intent < teleportAxWeight + pianoWeight && pianoCooldown <= 0)
                    intentions = Intentions.piano;
                else if (intent < teleportAxWeight + pianoWeight + hammerWeight && hammerCooldown <= 0)
                    intentions = Intentions.hammer;
                else if (intent < teleportAxWeight + pianoWeight + hammerWeight + dashWeight && dashCooldown <= 0)
                    intentions = Intentions.dash;
                else if ((intent < teleportAxWeight + pianoWeight + hammerWeight + dashWeight + homingMissleWeight && homingMissleCooldown <= 0 && homingMissleWeight > 0))
                    intentions = Intentions.missle;

                else if (intent < teleportAxWeight + pianoWeight + hammerWeight + dashWeight + homingMissleWeight + laserSpamWeight && laserSpamCooldown <= 0 && laserSpamWeight > 0)
                    intentions = Intentions.laser;
                else if ((intent < teleportAxWeight + pianoWeight + hammerWeight + dashWeight + homingMissleWeight + laserSpamWeight + idleWeight && idleCooldown <= 0) || tries >= 5)
                {
                    // The idle choice sets 120 ticks of idle time, which ends the loop. GoIdle
                    // then teleports her to a fixed point.
                    intentions = Intentions.none;
                    idleTime = maxIdleTime;
                    GoIdle();
                }
            }
            while (intentions == Intentions.none && idleTime <= 0);
        }

        /// <summary>
        /// Counts every attack cooldown down by one per tick, never below 0. An attack is eligible
        /// in ChooseIntent once its cooldown is 0.
        /// </summary>
        public void UpdateCooldowns()
        {
            if (knockbackTime > 0)
            {
                knockbackTime--;
                if (knockbackTime == 0)
                {
                    knockedBack = false;
                    velocity = new Vector2();
                }
            }
            if (attackCooldown > 0)
            {
                attackCooldown--;
            }
            if (homingMissleCooldown > 0)
                homingMissleCooldown--;
            if (laserSpamCooldown > 0)
                laserSpamCooldown--;
            if (hammerCooldown > 0)
                hammerCooldown--;
            if (teleportAxCooldown > 0)
                teleportAxCooldown--;
            if (pianoCooldown > 0)
                pianoCooldown--;
            if (dashCooldown > 0)
                dashCooldown--;
            // Above half health (75000) the platform lightning cycle runs. When the countdown
            // reaches 0 a new platform is chosen, and on later ticks LaserSpamPlatform fires until
            // it restores the countdown. At half health or below this cycle stops and
            // teleportSpamCooldown counts down instead, with no floor.
            if (health > MaxHealth / 2)
            {
                if (platformSpamCooldown > 0)
                {
                    platformSpamCooldown--;
                    if (platformSpamCooldown <= 0)
                    {
                        int num;
                        // Rerolls until the index differs from the previous burst, so two bursts
                        // in a row never target the same platform. Platforms must hold at least
                        // five entries.
                        do
                        {
                            num = Game1.randomNumberGen.Next(5);
                        }
                        while (num == platformSpamNum);
                        platformSpamNum = num;
                    }

                }
                else
                {
                    LaserSpamPlatform();
                }
            }
            else
                teleportSpamCooldown--;
            // Move also decrements idleTime while she idles, so on those ticks it drops by two.
            if (idleTime > 0)
                idleTime--;
            if (idleCooldown > 0)
                idleCooldown--;
        }

        /// <summary>
        /// Runs one tick of the current attack. On finishing, each routine resets the state to
        /// idle, draws its cooldown and calls ChooseIntent itself.
        /// </summary>
        public void Attack()
        {
            switch (attackState)
            {
                case AttackState.ax:
                    QuickAttack();
                    break;
                case AttackState.piano:
                    PianoAttack();
                    break;
                case AttackState.hammer:
                    HammerAttack();
                    break;
                case AttackState.dash:
                    DashAttack();
                    break;
                case AttackState.missle:
                    attackRec = new Rectangle(0, 0, 0, 0);
                    MissleAttack();
                    break;

                case AttackState.laser:
                    LaserWave();
                    break;

            }




        }

        /// <summary>
        /// Fires one bolt every 10 ticks. Each lands at a random x from 250 left of the chosen
        /// platform's left edge to 150 short of its right edge and falls from the map's top. After
        /// 300 ticks (30 bolts) it resets and draws the next countdown in 600..1199, which returns
        /// control to the countdown branch in UpdateCooldowns.
        /// </summary>
        public void LaserSpamPlatform()
        {
            platformSpamTime += 1;
            if (platformSpamTime % 10 == 0)
                lightning.Add(new PrincessLaser(Game1.randomNumberGen.Next(CurrentMap.Platforms[platformSpamNum].RecX - 250, CurrentMap.Platforms[platformSpamNum].RecX + CurrentMap.Platforms[platformSpamNum].RecWidth - 150), currentMap.mapRec.Y, game, false, laserDamage));

            if (platformSpamTime > 300)
            {
                platformSpamTime = 0;
                platformSpamCooldown = Game1.randomNumberGen.Next(minPlatformSpamCooldown, maxPlatformSpamCooldown);
            }
        }

        /// <summary>
        /// attackFrame advances every 4 ticks through three parts. Frames 0 to 6 teleport her to a
        /// fixed arena point and play the laugh wind-up, frames 7 to 10 loop while the bolt wave
        /// runs, and frames 11 to 13 play the exit. As in most attacks, the teleport happens on the
        /// second call: Move leaves frameDelay at 5, the first call only lowers it to 4, and the
        /// next call matches frame 0 with delay 4.
        /// </summary>
        public void LaserWave()
        {
            if (attackFrame == 0 && frameDelay == 4)
            {
                teleportRec.Location = new Point(3429, currentMap.mapRec.Y + 1186);
                lightningWavePos = 1800;
                frameDelay--;
                PlaySound("princess_teleport_enter");
                PositionX = teleportRec.X;
                PositionY = teleportRec.Y;

                return;

            }
            frameDelay--;
            if (frameDelay <= 0)
            {
                attackFrame += 1;
                frameDelay = 4;
                // Reaching frame 11 loops back to 7, so the laugh repeats until the wave sets
                // frame 11 itself. Frame 14 finishes the attack and sets lightningWavePos to 1800
                // for next time. The arrival teleport also sets it to 1800.
                if (attackFrame == 5)
                    PlaySound("princess_laugh_start");
                else if (attackFrame == 11)
                    attackFrame = 7;
                else if (attackFrame == 14)
                {
                    PlaySound("princess_laugh_stop");
                    moveFrame = -1;
                    attackFrame = 0;
                    frameDelay = 5;
                    intentions = Intentions.none;
                    attackState = AttackState.none;
                    movementState = Movestate.idle;
                    laserSpamCooldown = Game1.randomNumberGen.Next(minlaserSpamCooldown, maxlaserSpamCooldown);
                    ChooseIntent();
                    lightningWavePos = 1800;
                    laserSpamTime = 0;
                }
            }


            // Every 15 ticks one bolt lands at lightningWavePos and a mirrored one at MapWidth -
            // pos - 400, then the cursor moves 200, so the pairs close in from both edges. On a
            // 7000-wide map starting at 1800 the pairs fall at 1800 and 4800, then 2000 and 4600,
            // and so on. The cursor reaches 3600, past the middle at 3500, after nine pairs.
            if (attackFrame >= 7 && attackFrame < 11)
            {
                laserSpamTime += 1;
                int size = 200;
                if (laserSpamTime % 15 == 0)
                {
                    lightning.Add(new PrincessLaser(lightningWavePos, currentMap.mapRec.Y, game, false, laserDamage));
                    lightning.Add(new PrincessLaser(currentMap.MapWidth - lightningWavePos - size - 200, currentMap.mapRec.Y, game, false, laserDamage));



                    lightningWavePos += size;
                }
                if (lightningWavePos >= currentMap.MapWidth / 2)
                {
                    attackFrame = 11;
                    PlaySound("princess_teleport_out");
                }
            }
        }
        /// <summary>
        /// Teleports 600 to one side of the player with a random height offset of -200..199 and
        /// faces them, then winds up through frame 11. She then dashes at 37 per tick, hitting
        /// through a 200-square box, until more than 1000 distance is covered (28 ticks, 1036).
        /// After that she slows down and either chains another dash from frame 0 or recovers for 90
        /// ticks before ending.
        /// </summary>
        public void DashAttack()
        {
            if (attackFrame == 0 && frameDelay == 4)
            {
                int heightAdjust = Game1.randomNumberGen.Next(-200, 200);
                if (Game1.randomNumberGen.Next(2) == 0)
                {
                    teleportRec = new Rectangle(player.VitalRec.Center.X - rec.Width / 2 - 600, player.VitalRec.Center.Y - rec.Height / 2 + heightAdjust, rec.Width, rec.Height);
                    facingRight = true;

                }
                else
                {
                    teleportRec = new Rectangle(player.VitalRec.Center.X - rec.Width / 2 + 600, player.VitalRec.Center.Y - rec.Height / 2 + heightAdjust, rec.Width, rec.Height);
                    facingRight = false;

                }

                PlaySound("princess_teleport_enter");
                PositionX = teleportRec.X;
                PositionY = teleportRec.Y;
                frameDelay--;
                return;
            }
            
            if (attackFrame < 11)
            {
                frameDelay--;
                if (frameDelay <= 0)
                {
                    attackFrame += 1;
                    frameDelay = 4;


                    if (attackFrame == 5)
                        PlaySound("princess_dash_wind_up");
                    else if (attackFrame == 11)
                        PlaySound("princess_dash_start");

                }
            }
            else
            {
                // Math.Abs makes the limit work for leftward dashes, where dashDistanceGained
                // falls by 37 each tick.
                if (Math.Abs(dashDistanceGained) > 1000)
                {
                    // Runs once when the dash ends: it switches to the slowdown frames and rolls
                    // the chain.
                    if (attackFrame < 18)
                    {
                        frameDelay = 5;
                        attackFrame = 18;
                        velocitySlowDownAmount = velocity / 15;
                        if (Game1.randomNumberGen.Next(101) <= chanceToDashAgain)
                        {
                            chanceToDashAgain -= 25;
                            dashRecoveryTime = 0;
                            dashAgain = true;
                            PlaySound("princess_dash_end_fast");
                        }
                        else
                            PlaySound("princess_dash_end_normal");

                    }
                    // Removing one fifteenth of the end velocity each tick brings 37 down to about
                    // 0 in 15 ticks; any magnitude under 1 snaps to 0.
                    if (Math.Abs(velocity.X) < 1)
                        velocity.X = 0;
                    else
                        velocity.X += -velocitySlowDownAmount.X;
                    if (Math.Abs(velocity.Y) < 1)
                        velocity.Y = 0;
                    else
                        velocity.Y += -velocitySlowDownAmount.Y;


                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        attackFrame += 1;
                        // A chained dash jumps from frame 20 to 23 and heads straight into the
                        // exit frames. Past frame 24 the attack restarts at frame 0 with
                        // frameDelay 5, which repeats the teleport next to the player.
                        if (dashAgain)
                            if (attackFrame == 20)
                                attackFrame = 23;
                        frameDelay = 4;

                    }
                    if (dashAgain)
                    {
                        if (attackFrame > 24)
                        {
                            attackFrame = 0;
                            frameDelay = 5;
                            velocity = Vector2.Zero;
                            dashAmount++;
                            dashDistanceGained = 0;
                            dashAgain = false;
                        }

                    }
                    if (!dashAgain)
                    {
                        // Without a chain she hovers for 90 ticks, switching between frames 20 and
                        // 21 every 10 ticks. The teleport-out sound plays on tick 91, then frames
                        // run past 24 and every dash counter is reset.
                        if (attackFrame >= 20)
                        {
                            dashRecoveryTime++;
                            if (dashRecoveryTime == 91)
                            {
                                
                                PlaySound("princess_teleport_out");
                            }

                            if (dashRecoveryTime > 90)
                            {
                                if (attackFrame > 24)
                                {
                                    moveFrame = 0;
                                    attackFrame = 0;
                                    frameDelay = 5;
                                    intentions = Intentions.none;
                                    attackState = AttackState.none;
                                    movementState = Movestate.idle;
                                    dashCooldown = Game1.randomNumberGen.Next(minDashCooldown, maxDashCooldown);
                                    dashDistanceGained = 0;
                                    dashAmount = 0;
                                    chanceToDashAgain = maxChanceToDashAgain;
                                    moveFrame = -1;
                                    dashRecoveryTime = 0;
                                    ChooseIntent();
                                }
                            }
                            else
                            {
                                if (dashRecoveryTime % 20 < 10)
                                    attackFrame = 21;
                                else
                                    attackFrame = 20;
                            }
                        }


                    }

                }
                else
                {
                    // VelocityX is reassigned every tick, so the dash keeps a constant 37 while
                    // frames 16 and 17 loop.
                    Vector2 knockbackVector;
                    if (facingRight)
                    {
                        VelocityX = 37;
                        knockbackVector = new Vector2(35, -10);

                    }
                    else
                    {
                        VelocityX = -37;
                        knockbackVector = new Vector2(-35, -10);


                    }
                    dashDistanceGained += (int)VelocityX;
                    attackRec = new Rectangle(rec.Center.X - 100, rec.Center.Y - 100, 200, 200);
                    CheckHitPlayer(attackRec, dashDamage, level, knockbackVector, 5, 5, 3);
                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        attackFrame += 1;
                        frameDelay = 4;
                        if (attackFrame > 17)
                            attackFrame = 16;
                    }
                }
            }
        }
        /// <summary>
        /// Teleports to one of the four fixed points, preferring one within 850 of the player, and
        /// summons orbs. hammerRecoveryTime counts every tick of the attack. While it is under 200,
        /// frame 19 loops back to 8, and each arrival at frame 8 launches a PrincessOrb. Frame 8
        /// comes round about every 44 ticks, so one run fires about four orbs. Frame 19 plays the
        /// exit sound and frame 22 ends the attack.
        /// </summary>
        public void MissleAttack()
        {
            if (attackFrame == 0 && frameDelay == 4)
            {
                int tries = 0;
                Vector2 location;
                Point c;
                Vector2 v;
                // Tries up to ten picks; if none is within 850 of the player, the last pick is
                // used anyway. c first holds the target's centre only to fill v, then the player's
                // centre for the distance test.
                do
                {
                    tries++;
                    location = homingMissleLocations[Game1.randomNumberGen.Next(4)];

                    teleportRec.Location = location.ToPoint();
                    c = teleportRec.Center;
                    v = c.ToVector2();
                    c = player.VitalRec.Center;
                }

                while (Vector2.Distance(v, c.ToVector2()) > 850 && tries < 10);
                frameDelay--;
                PlaySound("princess_teleport_enter");
                PositionX = teleportRec.X;
                PositionY = teleportRec.Y;
                // Turns toward the player after arriving.
                if (player.VitalRec.Center.X < vitalRec.Center.X)
                    facingRight = false;
                else
                    facingRight = true;

                return;
            }
            frameDelay--;
            hammerRecoveryTime++;
            if (frameDelay <= 0)
            {
                attackFrame += 1;
                frameDelay = 4;
                if (attackFrame > 18 && hammerRecoveryTime < 200)
                    attackFrame = 8;
                if (attackFrame == 8)
                {
                    // The orb spawns 230 above the vital box centre, 20 or 200 left of it
                    // depending on facing, and deals bombDamage.
                    currentMap.Projectiles.Add(new PrincessOrb(VitalRec.Center.X + (facingRight ? -20 : -200), vitalRec.Center.Y - 230, 120, new Vector2(0, -5), 10, bombDamage,
new Vector2(5, -5), 1, 0, 15, Projectile.ProjType.pharaohOrb, level, player));
                    dashAmount += 1;
                }
                if (attackFrame == 19)
                    PlaySound("princess_teleport_out");
                else if (attackFrame == 5)
                {
                    PlaySound("princess_summon_start");
                }
            }
            if (attackFrame >= 22)
            {
                // Clears both reused counters so the next orb attack starts its 200-tick window
                // and orb count from zero.
                dashAmount = 0;
                hammerRecoveryTime = 0;
                canBeHurt = true;
                moveFrame = -1;
                attackFrame = 0;
                frameDelay = 5;
                intentions = Intentions.none;
                attackState = AttackState.none;
                movementState = Movestate.idle;
                axAttackState = 0;
                homingMissleCooldown = Game1.randomNumberGen.Next(minHomingMissleCooldown, maxHomingMissleCooldown);
                ChooseIntent();

            }
        }
        /// <summary>
        /// Teleports 500 to one side of the player and 400 above the top of their vital box, then
        /// winds up with frames every 5 ticks until frame 16. She then spins diagonally downward
        /// through a 560-square hitbox. After the spin she slows down and either chains another
        /// spin, using dashAgain as the flag, or recovers for 90 ticks before ending.
        /// </summary>
        public void HammerAttack()
        {
            if (attackFrame == 0 && frameDelay == 4)
            {
                if (Game1.randomNumberGen.Next(2) == 0)
                {
                    teleportRec = new Rectangle(player.VitalRec.Center.X - rec.Width / 2 - 500, player.VitalRec.Y - 400, rec.Width, rec.Height);
                    facingRight = true;

                }
                else
                {
                    teleportRec = new Rectangle(player.VitalRec.Center.X - rec.Width / 2 + 500, player.VitalRec.Y - 400, rec.Width, rec.Height);
                    facingRight = false;
                }

                PlaySound("princess_teleport_enter");
                PositionX = teleportRec.X;
                PositionY = teleportRec.Y;


                frameDelay--;
                return;
            }
            if (attackFrame < 16)
            {
                frameDelay--;
                if (frameDelay <= 0)
                {
                    attackFrame += 1;
                    frameDelay = 5;
                    if (attackFrame == 5)
                        PlaySound("princess_hammer_wind_up");
                    else if (attackFrame == 16)
                        PlaySound("princess_hammer_start");

                }
            }
            else
            {
                // maxHammerSpinTime is 30, so the spin ends after 31 ticks; at 28 per tick that
                // covers about 868 distance.
                if (hammerSpinTime > maxHammerSpinTime)
                {
                    if (attackFrame < 20)
                    {
                        frameDelay = 5;
                        attackFrame = 20;
                        velocitySlowDownAmount = velocity / 25;
                        // While chanceOfMultipleHammers is 0 the test Next(101) < 0 never passes.
                        // Below half health it chains 50 or 80 percent of the time, at most three
                        // times per attack, because hammerAttackChainAmount only resets when the
                        // whole attack ends.
                        if (Game1.randomNumberGen.Next(101) < chanceOfMultipleHammers && hammerAttackChainAmount < 3)
                        {
                            hammerAttackChainAmount += 1;
                            dashAgain = true;
                            PlaySound("princess_hammer_end_fast");
                        }
                        else
                            PlaySound("princess_hammer_end_normal");
                    }
                    if (Math.Abs(velocity.X) < 1)
                        velocity.X = 0;
                    else
                        velocity.X += -velocitySlowDownAmount.X;
                    if (Math.Abs(velocity.Y) < 1)
                        velocity.Y = 0;
                    else
                        velocity.Y += -velocitySlowDownAmount.Y;

                    

                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        attackFrame += 1;
                        frameDelay = 4;
                        if (dashAgain)
                            if (attackFrame == 21)
                                attackFrame = 24;

                    }
                    // A chained spin restarts from frame 0 with cleared spin and recovery
                    // counters, which repeats the teleport next to the player.
                    if (dashAgain)
                        if (attackFrame > 27)
                        {
                            dashAgain = false;
                            attackFrame = 0;
                            frameDelay = 5;

                            velocity = Vector2.Zero;
                            hammerSpinTime = 0;
                            hammerRecoveryTime = 0;
                    }
                    if (!dashAgain)
                    {
                        // From frame 22 she stops and hovers, switching between frames 22 and 23
                        // every 10 ticks for 90 ticks. She then plays the exit frames past 27 and
                        // resets.
                        if (attackFrame >= 22)
                        {
                            velocity = Vector2.Zero;
                            hammerRecoveryTime++;
                            if (hammerRecoveryTime == 91)
                            {

                                PlaySound("princess_teleport_out");
                            }
                            if (hammerRecoveryTime > 90)
                            {
                                if (attackFrame > 27)
                                {
                                    moveFrame = 0;
                                    attackFrame = 0;
                                    frameDelay = 5;
                                    intentions = Intentions.none;
                                    attackState = AttackState.none;
                                    movementState = Movestate.idle;
                                    hammerCooldown = Game1.randomNumberGen.Next(minHammerCooldown, maxHammerCooldown);
                                    hammerSpinTime = 0;
                                    hammerRecoveryTime = 0;
                                    hammerAttackChainAmount = 0;
                                    ChooseIntent();
                                }
                            }
                            else
                            {
                                if (hammerRecoveryTime % 20 < 10)
                                    attackFrame = 23;
                                else
                                    attackFrame = 22;
                            }
                        }
                    }
                }
                else
                {
                    // The vector (±18, 7) is normalized and scaled to 28, giving a fixed-speed
                    // diagonal that leans downward on the side she faces. The knockback pushes the
                    // player along that same side.
                    hammerSpinTime += 1;
                    Vector2 knockbackVector;
                    if (facingRight)
                    {
                        VelocityY = 7;
                        VelocityX = 18;
                        velocity.Normalize();
                        velocity *= 28;

                        knockbackVector = new Vector2(45, 10);
                    }
                    else
                    {
                        VelocityY = 7;
                        VelocityX = -18;
                        velocity.Normalize();
                        velocity *= 28;

                        knockbackVector = new Vector2(-45, 10);
                    }
                    attackRec = new Rectangle(rec.Center.X - 280, rec.Center.Y - 280, 560, 560);
                    CheckHitPlayer(attackRec, hammerDamage, level, knockbackVector, 10, 10, 6);


                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        attackFrame += 1;
                        // Spin frames 16 to 19 advance every 3 ticks and loop until the spin time
                        // runs out.
                        frameDelay = 3;
                        if (attackFrame > 19)
                            attackFrame = 16;
                    }
                }
            }
        }

        /// <summary>
        /// Teleports right above the player, 500 over the top of their vital box, and winds up
        /// until frame pianoDropFrame + 5. She then falls at 35 per tick with a 200-square hitbox.
        /// ImplementGravity ends the fall on the first platform met and moves on to the next frame.
        /// The remaining frames play at 5 ticks each.
        /// </summary>
        public void PianoAttack()
        {
            // She ignores hits only while on frame pianoDropFrame (10).
            if (attackFrame == pianoDropFrame)
                canBeHurt = false;
            else
                canBeHurt = true;
            if (attackFrame == 0 && frameDelay == 4)
            {
                teleportRec = new Rectangle(player.VitalRec.Center.X - rec.Width / 2, player.VitalRec.Y - 500, rec.Width, rec.Height);
                frameDelay--;
                // Faces the direction she travelled: if her old position is right of the target
                // she faces left.
                if (PositionX > teleportRec.X)
                    facingRight = false;
                else
                    facingRight = true;


                PlaySound("princess_teleport_enter");
                PositionX = teleportRec.X;
                PositionY = teleportRec.Y;

                return;

            }
            if (attackFrame < pianoDropFrame + 5)
            {
                frameDelay--;
                if (frameDelay <= 0)
                {
                    attackFrame += 1;
                    frameDelay = 4;
                    if (attackFrame == 5)
                        PlaySound("princess_piano_wind_up");
                    else if (attackFrame == pianoDropFrame + 5)
                    {
                        PlaySound("princess_piano_fall_start");
                    }
                }

            }
            else
            {
                // Ends the attack once rec.Y exceeds 300 or the frame reaches 26. This check runs
                // before the fall logic on every tick after the wind-up, including the drop frame
                // itself.
                if (rec.Y > 300 || attackFrame >= 26)
                {
                    moveFrame = -1;
                    attackFrame = 0;
                    frameDelay = 5;
                    intentions = Intentions.none;
                    attackState = AttackState.none;
                    movementState = Movestate.idle;
                    pianoCooldown = Game1.randomNumberGen.Next(minPianoCooldown, maxPianoCooldown);
                    velocity.Y = 0;
                    dashRecoveryTime = 0;
                    ChooseIntent();
                }
                // dashRecoveryTime counts falling ticks here. ImplementGravity only lands her
                // after more than five of them, so she falls through any platform met in the first
                // five ticks.
                if (attackFrame == pianoDropFrame + 5)
                {
                    VelocityY = 35;
                    dashRecoveryTime++;
                    attackRec = new Rectangle(rec.Center.X - 100, rec.Center.Y - 100, 200, 200);
                    Vector2 knockbackVector;
                    if (player.VitalRec.Center.X < attackRec.Center.X)
                        knockbackVector = new Vector2(-15, -8);
                    else
                        knockbackVector = new Vector2(15, -8);
                    // Damage is applied directly here, and only when the player is not invincible.
                    // The knockback points away from the hitbox centre, and both sides get a
                    // 3-tick hit pause.
                    if (player.CheckIfHit(attackRec) && player.InvincibleTime <= 0)
                    {
                        player.TakeDamage(pianoDamage, level, GameObject.DamageType.normal);
                        player.KnockPlayerBack(knockbackVector, 45);
                        hitPauseTimer = 3;
                        player.HitPauseTimer = 3;

                        game.Camera.ShakeCamera(4, 4.0f);
                        game.Camera.ZoomCameraDuringHits(10);
                        Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, player.VitalRec), facingRight, Skill.SkillEffectType.Impact);

                    }
                }
                else if (attackFrame > pianoDropFrame + 5)
                {
                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        attackFrame += 1;
                        frameDelay = 5;
                        if (attackFrame == 23)
                            PlaySound("princess_teleport_out");

                    }
                }
            }
        }

        /// <summary>
        /// Three teleporting ax swings, with timings chosen by axAttackState. The hitbox is live on
        /// frame 11 of the first swing, frame 10 of the second and frames 11 to 12 of the third.
        /// The swings end at frames 19, 17 and 20, after which attackFrame returns to 0 and the
        /// next swing teleports again. She cannot be hurt before frame 8 of any swing. After the
        /// third swing the combo resets and the ax cooldown is drawn.
        /// </summary>
        public void QuickAttack()
        {
            if (attackFrame < 8)
                canBeHurt = false;
            else
                canBeHurt = true;

            if (axAttackState < 3)
            {
                // This test uses frameDelay 5, so the teleport happens on the first call. After
                // each swing attackFrame is zeroed just after frameDelay was set to 5, which
                // triggers the test again.
                if (attackFrame == 0 && frameDelay == 5)
                {

                    // With roll 0 and room on the left (player centre - 300 - 258 >= 6), or roll 1
                    // with no room on the right, the box's left edge goes 120 to 300 plus half its
                    // width left of the player's centre. Otherwise, when there is room on the
                    // right, the left edge goes 40 to 200 left of the player's centre. If neither
                    // test passes, teleportRec keeps its previous value.
                    int randomPosition = Game1.randomNumberGen.Next(0, 2);
                    if ((randomPosition == 0 && player.VitalRec.Center.X - 300 - rec.Width / 2 >= 6) || (randomPosition == 1 && player.VitalRec.Center.X - 40 + rec.Width - rectanglePaddingLeftRight > currentMap.mapRec.Width - 6))
                        teleportRec = new Rectangle(player.VitalRec.Center.X - Game1.randomNumberGen.Next(120, 301) - rec.Width / 2, player.VitalRecY - rec.Height / 2 + 50, rec.Width, rec.Height);
                    else if (player.VitalRec.Center.X - 40 + rec.Width - rectanglePaddingLeftRight <= currentMap.mapRec.Width - 6)
                        teleportRec = new Rectangle(player.VitalRec.Center.X + Game1.randomNumberGen.Next(-200, -39), player.VitalRecY - rec.Height / 2 + 50, rec.Width, rec.Height);


                    // For a ducking player the box top goes 100 above the top of their vital box
                    // instead of being centred on it.
                    if (player.Ducking)
                        teleportRec.Y = player.VitalRecY - 100;
                    PlaySound("princess_teleport_enter");
                    PositionX = teleportRec.X;
                    PositionY = teleportRec.Y;

                    frameDelay--;
                    return;

                }
                else
                {
                    velocity.Y = 0;
                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        attackFrame += 1;
                        frameDelay = 5;

                        // The third swing holds frame 15 for 120 ticks; during that hold Draw
                        // switches between two frames every 5 ticks.
                        if (axAttackState == 2 && attackFrame == 15)
                            frameDelay = 120;
                        // Facing is fixed on frame 6, just before the swing, so the player can
                        // still dodge to the other side during the wind-up.
                        if (attackFrame == 6)
                        {
                            if (player.VitalRec.Center.X < vitalRec.Center.X)
                                facingRight = false;
                            else
                                facingRight = true;
                        }
                        if (attackFrame == 5)
                            PlaySound("princess_ax_attack_" + (axAttackState + 1));
                        // Each swing plays the exit sound a few frames before it ends: frame 15,
                        // 13 or 16 depending on the swing.
                        if ((attackFrame == 15 && axAttackState == 0) || (attackFrame == 13 && axAttackState == 1) || (attackFrame == 16 && axAttackState == 2))
                            PlaySound("princess_teleport_out");
                        else if ((attackFrame >= 19 && axAttackState == 0) || (attackFrame >= 17 && axAttackState == 1) || (attackFrame >= 20 && axAttackState == 2))
                        {
                            attackRec = new Rectangle(0, 0, 0, 0);
                            axAttackState++;
                            attackFrame = 0;

                        }
                    }
                    // Hit windows are tested every tick, after the frame bookkeeping. While a hit
                    // is live she also slides forward: 3 per tick on the first two swings, and 20
                    // - attackFrame (9, then 8) on the third.
                    if ((attackFrame > 10 && attackFrame < 12) && axAttackState == 0 || ((attackFrame > 9 && attackFrame < 11) && axAttackState == 1) || ((attackFrame > 10 && attackFrame < 13) && axAttackState == 2))
                    {
                        if (facingRight)
                        {
                            attackRec = new Rectangle(VitalRec.Center.X + 60, VitalRecY, 330, 175);
                            if (axAttackState == 2)
                                PositionX += 20 - attackFrame;
                            else
                                PositionX += 3;

                        }
                        else
                        {
                            attackRec = new Rectangle(VitalRec.Center.X - 390, VitalRecY, 330, 175);
                            if (axAttackState == 2)
                                PositionX -= 20 - attackFrame;
                            else
                                PositionX -= (3);

                        }
                        Vector2 knockbackVector = Vector2.Zero;
                        switch (axAttackState)
                        {
                            case 0:
                                if (facingRight)
                                    knockbackVector = new Vector2(25, -8);
                                else
                                    knockbackVector = new Vector2(-25, -8);
                                break;
                            case 1:
                                // The second swing's box reaches 50 higher and is 50 taller, and
                                // its knockback points downward.
                                attackRec.Y -= 50;
                                attackRec.Height += 50;
                                if (facingRight)
                                    knockbackVector = new Vector2(10, 20);
                                else
                                    knockbackVector = new Vector2(-10, 20);
                                break;
                            case 2:
                                if (facingRight)
                                    knockbackVector = new Vector2(30, -8);
                                else
                                    knockbackVector = new Vector2(-30, -8);
                                break;
                        }
                        CheckHitPlayer(attackRec, axDamage, level, knockbackVector, 10, 10, 6);
                    }
                }
            }
            else
            {
                // Combo finished: restores vulnerability, hides the sprite for the tick with
                // moveFrame -1 and starts the next choice.
                canBeHurt = true;
                moveFrame = -1;
                attackFrame = 0;
                frameDelay = 5;
                intentions = Intentions.none;
                attackState = AttackState.none;
                movementState = Movestate.idle;
                axAttackState = 0;
                teleportAxCooldown = Game1.randomNumberGen.Next(minTeleportAxCooldown, maxTeleportAxCooldown);
                ChooseIntent();

            }

        }



        /// <summary>
        /// Starts a teleport to a random fixed point. Move hands control to Teleport while
        /// movementState is teleport, and the idle countdown set by ChooseIntent runs after she
        /// lands.
        /// </summary>
        public void GoIdle()
        {
            moveFrame = 0;
            frameDelay = 5;
            movementState = Movestate.teleport;
            teleportRec.Location = homingMissleLocations[Game1.randomNumberGen.Next(4)].ToPoint();

        }

        /// <summary>
        /// Repeated relocation. Each pass moves to teleportRec when moveFrame is 0 and frameDelay
        /// is 4, and turns toward the player on moveFrame 2. At moveFrame 10 it either picks
        /// another fixed point and starts over or, once teleportSpamTimer has run out, returns to
        /// idle and draws a new cooldown. The timer drops every call, so its starting value sets
        /// how long the spam lasts.
        /// </summary>
        public void TeleportSpam()
        {
            if (moveFrame == 0 && frameDelay == 4)
            {
                PositionX = teleportRec.X;
                PositionY = teleportRec.Y;
                PlaySound("teleport_in");
            }
            frameDelay--;
            teleportSpamTimer--;
            if (frameDelay <= 0)
            {
                moveFrame += 1;
                if (moveFrame == 2)
                {
                    if (player.VitalRec.Center.X < vitalRec.Center.X)
                        facingRight = false;
                    else
                        facingRight = true;
                }
                frameDelay = 5;
                if (moveFrame == 10)
                {
                    if (teleportSpamTimer <= 0)
                    {
                        canBeHurt = true;
                        moveFrame = 0;
                        attackFrame = 0;
                        frameDelay = 5;
                        intentions = Intentions.none;
                        attackState = AttackState.none;
                        movementState = Movestate.idle;
                        teleportSpamCooldown = Game1.randomNumberGen.Next(minTeleportSpamCooldown, maxTeleportSpamCooldown);
                        teleportSpamTimer = 0;
                        ChooseIntent();
                    }
                    else
                    {
                        teleportRec.Location = homingMissleLocations[Game1.randomNumberGen.Next(4)].ToPoint();
                        moveFrame = 0;
                    }
                }
            }
        }

		/// <summary>
		/// Teleports beside the player using the same placement rules as the ax attack, then plays
		/// the grab with frames every 5 ticks. Frame 8 grabs the player with an unlimited hold.
		/// Frame 9 hands over to teleportOut with 120 ticks before kicking, stops the player's
		/// skills, clears every projectile on the map and faces her right. moveFrame is forced to 0
		/// on every call so Draw keeps showing her.
		/// </summary>
		public void StartStrangle()
		{
			moveFrame = 0;
			if (attackFrame == 0 && frameDelay == 5)
			{
                int randomPosition = Game1.randomNumberGen.Next(0, 2);
                if ((randomPosition == 0 && player.VitalRec.Center.X - 300 - rec.Width / 2 >= 6) || (randomPosition == 1 && player.VitalRec.Center.X - 40 + rec.Width - rectanglePaddingLeftRight > currentMap.mapRec.Width - 6))
                    teleportRec = new Rectangle(player.VitalRec.Center.X - Game1.randomNumberGen.Next(120, 301) - rec.Width / 2, player.VitalRecY - rec.Height / 2 + 50, rec.Width, rec.Height);
                else if (player.VitalRec.Center.X - 40 + rec.Width - rectanglePaddingLeftRight <= currentMap.mapRec.Width - 6)
                    teleportRec = new Rectangle(player.VitalRec.Center.X + Game1.randomNumberGen.Next(-200, -39), player.VitalRecY - rec.Height / 2 + 50, rec.Width, rec.Height);


                // For a ducking player she lands 75 above the top of their vital box.
                if (player.Ducking)
                    teleportRec.Y = player.VitalRecY - 75;
                PlaySound("princess_teleport_enter");
                PositionX = teleportRec.X;
				PositionY = teleportRec.Y;

				frameDelay--;
				return;

			}
			else
			{
				velocity.Y = 0;
				frameDelay--;
				if (frameDelay <= 0)
				{
					attackFrame += 1;
					if (attackFrame < 5)
						frameDelay = 5;
					else
					{
						frameDelay = 5;
					}

					if (attackFrame == 8)
						player.GetGrabbedByEnemy(int.MaxValue);
                    if (attackFrame == 9)
                    {
                        strangleState = StrangleState.teleportOut;
                        attackFrame = 0;
                        frameDelay = 5;
                        timeBeforeCanKick = 120;
                        player.StopSkills(true);
                        currentMap.Projectiles.Clear();
                        facingRight = true;
                    }
				}
			}
		}

		/// <summary>
		/// Replaces Move while she strangles. Effects and bolts still update, the strangleState
		/// machine runs, and then position and rectangles are refreshed. After the grab the player
		/// is held 100 to her facing side and 20 up every tick.
		/// </summary>
		public void UpdateStrangle()
		{

            for (int a = 0; a < lightning.Count; a++)
            {
                if (lightning[a].finished)
                {
                    lightning.RemoveAt(a);
                    a--;
                }
                else
                {
                    lightning[a].Update();

                }
            }
            for (int a = 0; a < damageEffects.Count; a++)
            {
                if (damageEffects[a].finished)
                {
                    damageEffects.RemoveAt(a);
                    a--;
                }
                else
                {
                    damageEffects[a].Update();

                }
            }
            // Each state sets attackFrame to 0 and frameDelay to 5 on entry, because teleportIn
            // starts by matching exactly those values.
            switch (strangleState)
			{
				case StrangleState.grab:
					StartStrangle();
					break;

				case StrangleState.teleportOut:
					// Frames take 5 ticks, or 2 once strangleHealth is 0, which speeds up the
					// final run of teleports. When HelperMethods.UpdateAnimation returns true for
					// this strip, she moves on to teleportIn.
					if (HelperMethods.UpdateAnimation(ref frameDelay, (strangleHealth > 0) ? 5 : 2, ref attackFrame, 3))
					{
						strangleState = StrangleState.teleportIn;
						attackFrame = 0;
						frameDelay = 5;
					}
					break;

				case StrangleState.teleportIn:
					if (attackFrame == 0 && frameDelay == 5)
					{
						// Picks a random point with x in 1860..5519 and y 884..2337 below the
						// map's top, and carries the player there with her.
						teleportRec.Location = new Point(Game1.randomNumberGen.Next(1860, 5520), Game1.randomNumberGen.Next(currentMap.mapRec.Y + 884, currentMap.mapRec.Y + 2338));

                        Sound.PlayGlobalSoundEvent("princess_teleport_enter");
						PositionX = teleportRec.X;
						PositionY = teleportRec.Y;
						player.Position = position;
                        player.UpdatePosition();
						frameDelay--;
						facingRight = Game1.randomNumberGen.Next(2) == 0;

					}
					else
					{
						velocity.Y = 0;
						frameDelay--;
						if (frameDelay <= 0)
						{
							attackFrame += 1;
							frameDelay = (strangleHealth > 0) ? 5 : 2;

							// On frame 2 ShouldTeleport decides between another relocation and
							// settling into the strangle. Settling allows kicking after 90 ticks
							// while more than 7 kicks remain, otherwise after 20.
							if (attackFrame == 2)
							{
								if (!ShouldTeleport())
								{
									strangleState = StrangleState.strangle;
									attackFrame = 0;
									frameDelay = 5;

									if (strangleHealth > 7)
										timeBeforeCanKick = 90;
									else
										timeBeforeCanKick = 20;
								}
								else
								{
                                    Sound.PlayGlobalSoundEvent("princess_teleport_out");
                                    strangleState = StrangleState.teleportOut;
									attackFrame = 0;
									frameDelay = 5;
								}
							}
						}
					}

					break;

				case StrangleState.strangle:
					// The grab is renewed every tick so the player stays held.
					player.GetGrabbedByEnemy(int.MaxValue);

					HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 1);

					if (!canKick)
					{
						timeBeforeCanKick--;
						if (timeBeforeCanKick <= 0)
						{
							// If the countdown ends while strangleHealth is 13 and timesTeleported
							// is 0, she relocates with a heavy camera shake instead of allowing
							// kicks.
							if (strangleHealth == 13 && timesTeleported == 0)
							{
								game.Camera.ShakeCamera(10, 8.0f);
                                Sound.PlayGlobalSoundEvent("princess_teleport_out");
                                strangleState = StrangleState.teleportOut;
								attackFrame = 0;
								frameDelay = 5;
							}
							else
							{
								canKick = true;
							}
						}
					}

					if (canKick)
					{
						// The input is tested as held, not freshly pressed. Keeping it down starts
						// another kick as soon as she returns to strangle with canKick still set.
						if (HelperMethods.KeyDown(Controls.firstSkill.key) || MyGamePad.AHeld())
						{
							strangleState = StrangleState.kick;
						}
					}

					break;

				case StrangleState.kick:
					// The kick lands once, on the tick where attackFrame is 4 and frameDelay is 4,
					// and lowers strangleHealth by one.
					if (attackFrame == 4 && frameDelay == 4)
					{
						game.Camera.ShakeCamera(10, 10.0f);
                        Sound.PlayGlobalSoundEvent("princess_kicked");
                        strangleHealth--;
					}

					if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 5))
					{
						// Example: a kick that takes strangleHealth from 12 to 11 with
						// timesTeleported at 3 makes ShouldTeleport return true twice (3 to 4,
						// then 4 to 5) before returning false. She relocates twice and then
						// resumes the strangle. Values with no milestone, such as 12, return false
						// at once.
						if (!ShouldTeleport())
						{
							strangleState = StrangleState.strangle;
							attackFrame = 0;
							frameDelay = 5;
						}
						else
						{
                            Sound.PlayGlobalSoundEvent("princess_teleport_out");
                            strangleState = StrangleState.teleportOut;
							attackFrame = 0;
							frameDelay = 5;
							// Clearing canKick makes the next strangle wait for timeBeforeCanKick
							// again.
							canKick = false;

						}
					}

					break;
			}

			UpdatePosition();
			UpdateRectangles();

			vitalRec.X = this.rec.Center.X - vitalRec.Width / 2;
			vitalRec.Y = this.rec.Center.Y - vitalRec.Height / 2;

			// During the grab the player is left in place, because StartStrangle is still playing
			// the approach.
			if (strangleState != StrangleState.grab)
			{
				if (facingRight)
					player.Position = new Vector2(position.X + 100, position.Y - 20);
				else
					player.Position = new Vector2(position.X - 100, position.Y - 20);
                player.UpdatePosition();
			}
		}

		/// <summary>
		/// Loops the laugh for cutscenes. Setting the laser attack makes Draw use "laugh" +
		/// moveFrame while the chapter is in cutscene state, and moveFrame cycles 2 to 5 every 5
		/// ticks.
		/// </summary>
		public void CutsceneLaugh()
		{
			if (attackState != AttackState.laser)
			{
				attackState = AttackState.laser;
				movementState = Movestate.attacking;
                Sound.PlayGlobalSoundEvent("princess_laugh_start");
            }
			frameDelay--;
			if (frameDelay <= 0)
			{
				frameDelay = 5;
				moveFrame += 1;

				if (moveFrame > 5)
					moveFrame = 2;
			}
		}

		/// <summary>
		/// Plays laugh frames 6 to 9, with the stop sound on 8. Once past 9 it resets to idle,
		/// chooses the next intent and returns true; until then it returns false, so the caller
		/// keeps calling it.
		/// </summary>
		public bool EndCutsceneLaugh()
		{
			frameDelay--;
			if (frameDelay <= 0)
			{
				frameDelay = 5;
				moveFrame += 1;

				if (moveFrame == 8)
                    Sound.PlayGlobalSoundEvent("princess_laugh_stop");

				if (moveFrame > 9)
				{
					canBeHurt = true;
					moveFrame = -1;
					attackFrame = 0;
					frameDelay = 5;
					intentions = Intentions.none;
					attackState = AttackState.none;
					movementState = Movestate.idle;
					axAttackState = 0;
					ChooseIntent();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps the current kick count to a milestone for the running total of teleports. While
		/// timesTeleported is below it, the call adds one teleport and returns true. Values of
		/// strangleHealth not listed give a milestone of 0 and never teleport. The totals grow from
		/// 3 at the start and 5 at 11 kicks left up to 40 when none remain.
		/// </summary>
		public bool ShouldTeleport()
		{
			int timesBeforeTeleport = 0;

			// Clamped so kicks past zero still find the final case.
			if (strangleHealth < 0)
				strangleHealth = 0;

			switch (strangleHealth)
			{
				case 13:
					timesBeforeTeleport = 3;
					break;

				case 11:
					timesBeforeTeleport = 5;
					break;

				case 8:
					timesBeforeTeleport = 6;
					break;

				case 7:
					timesBeforeTeleport = 7;
					break;

				case 5:
					timesBeforeTeleport = 8;
					break;

				case 4:
					timesBeforeTeleport = 11;
					break;

				case 0:
					timesBeforeTeleport = 40;
					break;
			}

			if (timesTeleported < timesBeforeTeleport)
			{
				timesTeleported++;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Damage only lands while canBeHurt is set, and not during frames 2 to 6 of a teleport or
		/// retreat. Health never goes below 1, which is the signal ChooseIntent uses to start the
		/// strangle, so damage alone never takes her health to 0.
		/// </summary>
		public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, bool crit = false)
		{

            if (canBeHurt)
            {
                if (!(movementState == Movestate.retreating || movementState == Movestate.teleport) || !(moveFrame >= 2 && moveFrame <= 6))
                {
                    ShakeHealthBar();
                    // The result of CalculateDamage is raised to at least 1, so every accepted hit
                    // registers.
                    damage = CalculateDamage(damage, 250);
                    if (damage <= 0)
                        damage = 1;
                    health -= damage;
                    if (health < 1)
                        health = 1;

                    hasBeenHit = true;
                    // Strong upward knockback (Y below -10) starts a hang in the air, which
                    // ImplementGravity holds for 10 ticks.
                    if (kbvel.Y < -10f)
                        hangInAir = true;
                    if (hangInAir)
                        hangInAirTime = 0;
                    // At most three hit flashes exist at once; each one faces according to which
                    // side the player is on.
                    if (damageEffects.Count < 3)
                    {
                        damageEffects.Add(new PrincessDamageEffect(collision.Location.ToVector2(), player.VitalRec.Center.X <= vitalRec.Center.X));
                    }
                    AddDamageNum(damage, collision, crit);
                    
                }
            }
			}

        /// <summary>
        /// Plays a 6-frame teleport at 5 ticks per frame. Frame 1 triggers the room distortion,
        /// frame 4 moves her to teleportRec, frame 5 turns her toward the player, and frame 6
        /// shakes the camera and returns her to idle. TakeHit ignores damage during frames 2 to 6.
        /// </summary>
        public void Teleport()
        {
            movementState = Movestate.teleport;
            
            
            frameDelay--;
            if (frameDelay <= 0)
            {
                moveFrame += 1;
                frameDelay = 5;

				if ((moveFrame == 1 || moveFrame == 6))
				{
					TeleportEffect(moveFrame == 1);
				}

				if (moveFrame == 4)
                {
                    PositionX = teleportRec.X;
                    PositionY = teleportRec.Y;
                    PlaySound("teleport_in");
                }
				if (moveFrame == 5)
				{
					if (player.VitalRec.Center.X < vitalRec.Center.X)
						facingRight = false;
					else
						facingRight = true;
				}
				if (moveFrame == 6)
                {
                    movementState = Movestate.idle;
                    moveFrame = 0;
                    attackFrame = 0;
                    teleportRec.Location = new Point(0, 0);
                }
            }

        }

		/// <summary>
		/// Always shakes the camera. The room distortion runs only on the departure call
		/// (playEffect true) and only in the two map types that provide it.
		/// </summary>
		public void TeleportEffect(bool playEffect = false)
		{
			game.Camera.ShakeCamera(7, 2.0f);


			if (game.CurrentChapter.CurrentMap is HauntedBedroom && playEffect)
			{
				var room = (game.CurrentChapter.CurrentMap as HauntedBedroom);
				room.TeleportDistortRoom();
			}
			if (game.CurrentChapter.CurrentMap is AxisOfLiterature && playEffect)
			{
				var room = (game.CurrentChapter.CurrentMap as AxisOfLiterature);
				room.TeleportDistortRoom();
			}

		}

        /// <summary>
        /// Like Teleport, but with a target supplied by the caller and a 9-frame timeline. She
        /// moves on frame 5, and rec and vitalRec are updated at once (vital box offset 370, 165
        /// from the box corner), so the facing test on frame 6 uses the new spot. She returns to
        /// idle on frame 9.
        /// </summary>
        public void CutsceneTeleport(Rectangle teleRec)
        {
            // Only the first call plays the exit sound and resets the counters; later calls skip
            // this because the state is already teleport.
            if (movementState != Movestate.teleport)
            {
                moveFrame = 0;
                frameDelay = 5;

                movementState = Movestate.teleport;

                PlaySound("teleport_out");
            }
            
            
            frameDelay--;
            if (frameDelay <= 0)
            {
                moveFrame += 1;
                frameDelay = 5;


                if ((moveFrame == 1 || moveFrame == 6))
                    TeleportEffect(moveFrame == 1);

                if (moveFrame == 5)
                {
                    PositionX = teleRec.X;
                    PositionY = teleRec.Y;
                    rec.X= (int)position.X;
                    rec.Y = (int)position.Y;
                    vitalRec.X = rec.X + 370;
                    vitalRec.Y = rec.Y + 165;
                    PlaySound("teleport_in");
                }

                if (moveFrame == 6)
                {

                    if (player.VitalRec.Center.X < vitalRec.Center.X)
                        facingRight = false;
                    else
                        facingRight = true;
                }
                if (moveFrame == 9)
                {
                    movementState = Movestate.idle;
                    moveFrame = 0;
                    teleportRec = new Rectangle(0, 0, 0, 0);
                }
            }

        }

		/// <summary>
		/// Holds her in the idle state and runs the idle animation for cutscenes, with no movement
		/// or decisions.
		/// </summary>
		public void CutsceneFloat()
		{
            movementState = Movestate.idle;
            HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 10);
        }

		/// <summary>
		/// Drops any running attack and pending intention and restores vulnerability. movementState
		/// is left as it is, so the caller decides what happens next.
		/// </summary>
		public void CancelAttackAndMovement()
		{
			if (movementState == Movestate.attacking)
				switch (attackState)
				{
					case AttackState.ax:
						axAttackState = 0;
						break;
				}
			canBeHurt = true;
			attackFrame = 0;
			moveFrame = 0;
			frameDelay = 5;
			attackState = AttackState.none;
			teleportRec = new Rectangle(0, 0, 0, 0);
			intentions = Intentions.none;

		}

        /// <summary>
        /// Only animates once she stands on a platform. moveFrame is nudged from 0 to 1 and the
        /// helper advances it toward frame 4 at 10 ticks per frame.
        /// </summary>
        public void Die()
        {
            if (currentPlat != null)
            {
                if (moveFrame == 0)
                    moveFrame = 1;
                if (moveFrame < 4)
                    HelperMethods.UpdateAnimation(ref frameDelay, moveFrame < 4 ? 10 : 5, ref moveFrame, 4);
            }
            
            
        }

        /// <summary>
        /// Distances to the player are refreshed first. A pending strangle waits, hidden with
        /// moveFrame -1, until the player stands on a platform, then switches the chapter into the
        /// defeat cutscene. Otherwise a teleport runs Teleport, and an idle boss with no intention
        /// either picks one or plays idle frames. A pending intention becomes an attack on the same
        /// tick, and an attacking boss runs one tick of Attack. Knockback stops new actions from
        /// starting.
        /// </summary>
        public override void Move(int mapWidth)
        {
            distanceFromPlayer = Vector2.Distance(new Vector2(VitalRec.Center.X, vitalRec.Center.Y), new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y));
            horizontalDistanceToPlayer = Math.Abs(Vector2.Distance(new Vector2(player.VitalRec.Center.X, 0), new Vector2(vitalRec.Center.X, 0)));
            if (intentions == Intentions.strangle)
            {
                if (player.CurrentPlat != null)
                {
                    game.CurrentChapter.state = Chapter.GameState.Cutscene;
                    game.ChapterFive.chapterFiveScenes = ChapterFive.ChapterFiveScenes.PrincessDefeated;
                    movementState = Movestate.strangle;
                    strangleState = StrangleState.grab;
                    attackFrame = 0;
                    frameDelay = 5;
                    intentions = Intentions.none;
                    moveFrame = -1;
                }
                else
                    moveFrame = -1;

            }
            else
            {
                if (movementState != Movestate.teleport)
                {
                    if (!knockedBack && movementState != Movestate.attacking)
                    {
                        if (movementState == Movestate.idle && intentions == Intentions.none)
                        {

                            if (idleTime <= 0)
                                ChooseIntent();


                            else
                            {

                                // Idle frames play while the idle countdown runs. When it ends,
                                // idleCooldown keeps idle out of ChooseIntent for 600 ticks.
                                HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 10);
                                idleTime--;
                                if (idleTime <= 0)
                                    idleCooldown = maxIdleCooldown;

                            }
                        }
                        // Each intention starts its attack from frame 0 with frameDelay 5 and
                        // clears itself; Attack runs from the next tick.
                        switch (intentions)
                        {
                            case Intentions.ax:
                                movementState = Movestate.attacking;
                                attackState = AttackState.ax;
                                attackFrame = 0;
                                frameDelay = 5;
                                intentions = Intentions.none;
                                moveFrame = 0;
                                break;
                            case Intentions.piano:
                                movementState = Movestate.attacking;
                                attackState = AttackState.piano;
                                attackFrame = 0;
                                frameDelay = 5;
                                intentions = Intentions.none;
                                moveFrame = 0;
                                break;
                            case Intentions.hammer:
                                movementState = Movestate.attacking;
                                attackState = AttackState.hammer;
                                attackFrame = 0;
                                frameDelay = 5;
                                intentions = Intentions.none;
                                moveFrame = 0;
                                break;
                            case Intentions.dash:
                                movementState = Movestate.attacking;
                                attackState = AttackState.dash;
                                attackFrame = 0;
                                frameDelay = 5;
                                intentions = Intentions.none;
                                moveFrame = 0;
                                break;
                            case Intentions.missle:
                                movementState = Movestate.attacking;
                                attackState = AttackState.missle;
                                attackFrame = 0;
                                frameDelay = 5;
                                intentions = Intentions.none;
                                moveFrame = 0;
                                break;
                            case Intentions.laser:
                                movementState = Movestate.attacking;
                                attackState = AttackState.laser;
                                attackFrame = 0;
                                frameDelay = 5;
                                intentions = Intentions.none;
                                moveFrame = 0;
                                break;
                            case Intentions.strangle:
                                movementState = Movestate.strangle;
                                strangleState = StrangleState.grab;
                                attackFrame = 0;
                                frameDelay = 5;
                                intentions = Intentions.none;
                                moveFrame = -1;
                                break;
                        }
                    }
                    else if (movementState == Movestate.attacking)
                    {
                        Attack();
                    }
                }
                else
                {
                    Teleport();
                }


            }

        }

        /// <summary>
        /// Builds the sprite sheet key from movementState, attackState and the frame counters.
        /// Frames 0 to 4 of every attack and of the grab use the teleport-out strip in reverse,
        /// from "teleportOut4" down to "teleportOut0", so she appears at the attack spot. Any other
        /// state shows the idle sprite. A negative moveFrame hides her, while effects and lightning
        /// still draw.
        /// </summary>
        public override void Draw(SpriteBatch s)
		{
			SpriteEffects spriteEffect = SpriteEffects.None;
			if (!facingRight)
				spriteEffect = SpriteEffects.FlipHorizontally;
			string princess = "princess_idle";
			int yOffset = 0;
			switch (movementState)
			{
				case Movestate.attacking:
					switch (attackState)
					{
						case AttackState.ax:
							if (attackFrame < 5)
								princess = "teleportOut" + (4 - attackFrame);
							else
							{
								yOffset = -60;
								// Ax frames are offset by 5 so that frame 5 shows the first
								// picture of each swing's strip, and the sprite is raised 60.
								princess = "ax" + (axAttackState + 1) + (attackFrame - 5);
								// During the 120-tick hold on frame 15 of the third swing,
								// frameDelay % 10 switches between frames 9 and 10 every 5 ticks.
								if (axAttackState == 2 && attackFrame == 15 && frameDelay % 10 < 5)
									princess = "ax" + (axAttackState + 1) + (attackFrame - 6);
							}
							break;
						case AttackState.piano:
							if (attackFrame < 5)
								princess = "teleportOut" + (4 - attackFrame);
							else
								princess = "piano" + (attackFrame - 5);
							break;
						case AttackState.dash:
							if (attackFrame < 5)
								princess = "teleportOut" + (4 - attackFrame);
							else
								princess = "dash" + (attackFrame - 5);
							break;
						case AttackState.hammer:
							if (attackFrame < 5)
								princess = "teleportOut" + (4 - attackFrame);
							else
								princess = "princess all" + (attackFrame - 5);
							break;
						case AttackState.missle:
							if (attackFrame < 5)
								princess = "teleportOut" + (4 - attackFrame);
							else
								princess = "summon" + (attackFrame - 5);
							break;
						case AttackState.laser:
                            if (game.CurrentChapter.state == Chapter.GameState.Cutscene)
                                princess = "laugh" + moveFrame;
							else if (attackFrame < 5)
								princess = "teleportOut" + (4 - attackFrame);
							else
								princess = "laugh" + (attackFrame - 5);
							break;
					}
					break;
				case Movestate.strangle:
					
					switch (strangleState)
					{
						case StrangleState.grab:
							
							if (attackFrame < 5)
								princess = "teleportOut" + (4 - attackFrame);
							else
							{
								// Grab frames 5 to 7 use the grab strip, and frame 8, where the
								// player is caught, already shows the first strangle picture.
								princess = "grab" + (attackFrame - 5);
								if (attackFrame == 8)
									princess = "strangle0";
							}
							break;

						case StrangleState.teleportOut:
							princess = "s_teleportOut" + attackFrame;
							break;

						case StrangleState.teleportIn:
							princess = "s_teleportIn" + attackFrame;
							break;

						case StrangleState.strangle:
							princess = "strangle" + attackFrame;
							break;

						case StrangleState.kick:
							princess = "darylKick" + attackFrame;
							break;
					}
					break;


			}
			// The sprite is drawn centred on rec, with its origin at the texture's centre.
			if (moveFrame >= 0)
				s.Draw(game.EnemySpriteSheets[princess], rec.Center.ToVector2() + new Vector2(0, yOffset), null, Color.White, 0, game.EnemySpriteSheets[princess].Bounds.Size.ToVector2() / 2, 1, spriteEffect, 0);
			for (int a = 0; a < damageEffects.Count; a++)
			{
				damageEffects[a].Draw(s);
			}
            for (int a = 0; a < lightning.Count; a++)
            {
                lightning[a].Draw(s);
            }
        }

        /// <summary>
        /// She floats. Gravity of 0.8 per tick applies only during knockback or while dying, and a
        /// hang in the air holds vertical speed at 0 for 10 ticks. The piano drop adds platform
        /// landing on top of this.
        /// </summary>
        public override void ImplementGravity()
        {
            if (VelocityY < 1 && VelocityY > -1 && hangInAir)
            {
                hangInAirTime += 1;
                VelocityY = 0;
                if (hangInAirTime == 10)
                {
                    hangInAirTime = 0;
                    hangInAir = false;
                }
            }
            else if (knockbackTime > 0 || movementState == Movestate.dying)
            {
                velocity.Y += 0.8f;
            }
            position += velocity;
            if (movementState == Movestate.attacking)
            {
                if (attackState == AttackState.piano && attackFrame == (pianoDropFrame + 5))
                {
                    // The feet box is a 20-high strip under the vital box at the new position.
                    // Each platform's box is stretched upward by its rising speed, and a second
                    // box as tall as this tick's fall is tested too, so a 35-per-tick drop also
                    // lands on a platform it would pass within that tick.
                    Rectangle futureFeetRec = new Rectangle(vitalRec.X, (int)position.Y + vitalRec.Height, vitalRec.Width, 20);
                    for (int a = 0; a < currentMap.Platforms.Count; a++)
                    {
                        Platform tempPlat = currentMap.Platforms[a];
                        if (tempPlat.Exists)
                        {
                            Rectangle modifiedPlatRec = new Rectangle(tempPlat.Rec.X, tempPlat.Rec.Y - (tempPlat.Velocity.Y < 0 ? (int)Math.Abs(tempPlat.Velocity.Y) : 0), tempPlat.Rec.Width, 20 + (tempPlat.Velocity.Y < 0 ? (int)Math.Abs(tempPlat.Velocity.Y) : 0));


                            if (tempPlat.Exists && (futureFeetRec.Intersects(modifiedPlatRec) || new Rectangle(futureFeetRec.X, futureFeetRec.Y, futureFeetRec.Width, (int)velocity.Y).Intersects(modifiedPlatRec)))
                            {
                                if (velocity.Y > 0 && dashRecoveryTime > 5)
                                {
                                    attackFrame = pianoDropFrame + 5 + 1;
                                    frameDelay = 5;
                                    game.Camera.ShakeCamera(15, 15.0f);
                                    // Landing snaps her 280 above the platform top and moves past
                                    // the drop frame; the end logic in PianoAttack then plays out
                                    // the rest.
                                    position.Y = currentMap.Platforms[a].Rec.Y - 280;

                                    velocity.Y = 0;
                                    PlaySound("princess_piano_smash");
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// SummonLightning state. The cooldown counts down on every call and is set to 200 between
        /// bursts and 300 for a wave; at its default of 0 the first call already acts.
        /// </summary>
        private int lightningCooldown;
        private int maxlightningCooldown = 200;
        private int lightningChaseCooldown = 300;
        public LightningState lightningState;
        public enum LightningState
        {
            cooldown,
            random,
            chase,
            wave


        }
        /// <summary>
        /// Runs every tick below 35 percent health. When the cooldown ends in cooldown state,
        /// Next(2) chooses either an instant burst of 4 or 5 bolts spread from 850 left to 800
        /// right of the player, or a closing wave. The wave reuses lightningWavePos, starting at 0
        /// or 300, and drops a pair every 15 ticks until the cursor passes the map's middle. In
        /// chase mode a bolt falls on the player every 50 ticks until the countdown ends.
        /// </summary>
        public void SummonLightning()
        {
            lightningCooldown -= 1;
            if (lightningCooldown <= 0 && lightningState == LightningState.cooldown)
            {
                int randState = Game1.randomNumberGen.Next(2);
                if (randState == 0)
                {

                    int num = Game1.randomNumberGen.Next(4, 6);
                    lightningCooldown = maxlightningCooldown;
                    lightningState = LightningState.cooldown;
                    for (int a = 0; a < num; a++)
                        lightning.Add(new PrincessLaser(Game1.randomNumberGen.Next(player.VitalRecX - 850, player.VitalRecX + player.VitalRecWidth + 800), currentMap.mapRec.Y, game, true, lightningDamage));
                }
                else if (randState == 1)
                {
                    lightningState = LightningState.wave;
                    lightningCooldown = lightningChaseCooldown;
                    lightningWavePos = 300 * Game1.randomNumberGen.Next(2);
                }
                else
                {
                    lightningState = LightningState.chase;
                    lightningCooldown = 50 * Game1.randomNumberGen.Next(6, 10);


                }
            }

            if (lightningState == LightningState.chase)
            {
                if (lightningCooldown % 50 == 0)
                    lightning.Add(new PrincessLaser(Game1.randomNumberGen.Next(player.VitalRecX - 50, player.VitalRecX + player.VitalRecWidth), currentMap.mapRec.Y, game, false, lightningDamage));
                if (lightningCooldown <= 0)
                {
                    lightningState = LightningState.cooldown;
                    lightningCooldown = maxlightningCooldown;

                }
            }
            else if (lightningState == LightningState.wave)
            {
                int size = 200;
                if (lightningCooldown % 15 == 0)
                {
                    lightning.Add(new PrincessLaser(lightningWavePos, currentMap.mapRec.Y, game, false, laserDamage));
                    lightning.Add(new PrincessLaser(currentMap.MapWidth - lightningWavePos - size - 200, currentMap.mapRec.Y, game, false, laserDamage));



                    lightningWavePos += size;
                }
                if (lightningWavePos >= currentMap.MapWidth / 2)
                {
                    lightningState = LightningState.cooldown;
                    lightningCooldown = maxlightningCooldown;
                }
            }

        }

        /// <summary>
        /// Orbs come faster as health falls: the cooldown is health / maxHealth * 1800 ticks, so
        /// 45000 health gives 540 ticks and 15000 gives 180. explosionCooldown starts at 0, so the
        /// first call fires at once.
        /// </summary>
        public void SummonExplosions()
        {
			
			
            explosionCooldown -= 1;
			
            if (explosionCooldown <= 0)
            {
                explosionCooldown = (int)((float)health / (float)maxHealth * 1800f);

				currentMap.Projectiles.Add(new PrincessOrb(VitalRec.Center.X + (facingRight ? -20 : -200), vitalRec.Center.Y - 430, 120, new Vector2(0, -5), 10, bombDamage,
new Vector2(5, -5), 1, 0, 15, Projectile.ProjType.pharaohOrb, level, player));
			}
        }

        int explosionCooldown;
        private int minExplosionCooldown = 125;
        private int maxExplosionCooldown = 175;
        /// <summary>
        /// Orb damage, shared by the summon attack and the low-health orbs; lightningDamage covers
        /// the burst and chase bolts.
        /// </summary>
        private int bombDamage = 450;
        private int lightningDamage = 200;
    }
    
}
