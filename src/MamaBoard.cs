/*
 * Runs a three-monitor boss whose face hops between a left, middle and right screen and can only
 * be hit on the screen it is on. Each frame, Update either plays the slide-in entrance, plays the
 * death chain, or ticks the cooldowns and walls and then calls Move. Move is a small state machine
 * (standing, moving, attacking) that picks between summoning enemies, raising a wall or launching
 * saws. Those attacks are driven frame by frame by SummonEnemies, SummonWall and SummonSaws, which
 * key their effects to particular animation frames. Hard mode reads the past defeat count once in
 * the constructor, and most tuning values scale from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace CynoNix
{
	public class MamaBoard : Enemy
	{
		//Resources
		Rectangle middleMonitor, leftMonitor, rightMonitor;
		/// <summary>
		/// Assigned at declaration but not read anywhere below.
		/// </summary>
		float rotation;
		float scale = 1f;

		int sawDamage;

		/// <summary>
		/// Frames left to show the flinch pose; TakeHit sets it to 20 and Update counts it down.
		/// </summary>
		int flinchTimer;

		public IdleState idleState;
		/// <summary>
		/// Frames until MoveMonitors rerolls between the normal and laughing idle poses.
		/// </summary>
		int idleTimer;
		int maxIdleTimer = 300;
		int minIdleTimer = 100;
		/// <summary>
		/// chooseMonitor is only scratch space for the reroll loop in MoveMonitors; currentMonitor
		/// decides where the face is drawn and which rectangle can be hit.
		/// </summary>
		public CurrentMonitor currentMonitor, chooseMonitor;

		public AttackState attackState;

		Platform leftWall, rightWall;

		/// <summary>
		/// Saws currently in play. Every entry is a shared instance taken from sawPool, so an
		/// instance is reused only after its finished flag comes back true.
		/// </summary>
		List<SawMotion> sawAttacks;
		/// <summary>
		/// Holds two instances of each saw type, so a type can be picked again while its other
		/// instance is still running.
		/// </summary>
		List<SawMotion> sawPool;
		int monitorTimer;
		int maxMonitorTimer;

		/// <summary>
		/// Subtracted from each saw's start delay in SummonSaws, so in hard mode the saws begin
		/// earlier.
		/// </summary>
		int sawSpawnDeduction;
		int minSaws = 3, maxSaws = 8;

		SawMotion chooseSaw;

		int wallCooldown;
		/// <summary>
		/// wallTimer counts down how long a summoned wall stays up; wallCooldown counts down until
		/// another wall may be summoned.
		/// </summary>
		int wallTimer, maxWallTimer, maxWallCooldown;

		bool summonRightWall;

		int enemyCooldown;
		int maxEnemyCooldown;
		int enemyAmount, maxEnemyAmount, minEnemyAmount;
		/// <summary>
		/// Assigned nowhere below; enemy pacing uses enemyCooldown and enemySpawnAttackDelayTimer
		/// instead.
		/// </summary>
		int enemyTimer;

		/// <summary>
		/// Vertical draw offset for the entrance. It rises by 5 per frame from -500, so the
		/// slide-in takes 100 frames.
		/// </summary>
		int enteringMapOffset = -500;
		bool enteringMap = true;

		//Enemy timers
		int enemySpawnAttackDelayTimer, maxEnemySpawnAttackDelayTimer;
		/// <summary>
		/// Bounds for the random moveTimer. Random.Next excludes its upper bound, so the largest
		/// roll is maxMoveTimer - 1.
		/// </summary>
		int minMovetimer, maxMoveTimer;
		bool moveQuickly;

        //Saw Motions
        float sawScale = .75f;

        //Walls
        int leftWallDelay, leftWallFrame;
        /// <summary>
        /// Each wall has its own frame and delay counters. Frames 0–5 play while the wall rises and
        /// frames up to 10 play while it is removed.
        /// </summary>
        int rightWallDelay, rightWallFrame;
        bool removingWalls;

        bool rightWallActive, leftWallActive;

        /// <summary>
        /// Counts the scripted saw waves in basic mode. Waves 1–4 use fixed sets, and later waves
        /// are random.
        /// </summary>
        int sawPhase;

        //Death
        bool dying;

        /// <summary>
        /// Each flag is set once its monitor's explosions finish. After that, the monitor is no
        /// longer drawn.
        /// </summary>
        bool leftDestroyed, middleDestroyed, rightDestroyed;
        RandomExplosions leftMonitorExplosions;
        RandomExplosions middleMonitorExplosions;
        RandomExplosions rightMonitorExplosions;

        bool hardMode;
        /// <summary>
        /// Past hard-mode defeats, clamped to 0–3. It stays 0 outside hard mode, so the defeat
        /// terms in MoveMonitors vanish there.
        /// </summary>
        int defeats;

        public enum CurrentMonitor { left, middle, right };

        public enum IdleState { normal, laughing }
        public enum AttackState { none, summonSaws, summonEnemies, summonWall }

        /// <summary>
        /// The base constructor always receives EnemyLevel.ten, and the line below then overwrites
        /// enemyLevel with the caller's value.
        /// </summary>
        public MamaBoard(Vector2 pos, string name, Game1 g, ref Player play, MapClass cur, EnemyLevel enemyLevel = EnemyLevel.basic, bool hardMode = false) : base(pos, name, g, ref play, cur, EnemyLevel.ten)
		{
            this.hardMode = hardMode;

            this.enemyLevel = enemyLevel;

            if (hardMode)
            {
                // Example with 2 defeats: health 48000, level 27, sawDamage 320, maxEnemyCooldown
                // 500, and a first enemy summon after 250 frames.
                defeats = game.betaBossManager.betaBossDefeats["Antivirus"];
                defeats = HelperMethods.Clamp(defeats, 0, 3);

                health = 43000 + 2500 * defeats;
                
                maxHealth = health;

                level = 26 + defeats / 2;

                tolerance = 260 + 10 * defeats;

                experienceGiven = 16000 + 2000 * defeats;

                minSaws = 3;
                maxSaws = 8;

                sawDamage = 270 + 25 * defeats;

                sawSpawnDeduction = 6 + 5 * defeats;

                maxWallTimer = 350 + 50 * defeats;

                maxWallCooldown = 500 - 50 * defeats;

                minMovetimer = 200 - 20 * defeats;
                maxMoveTimer = 400 - 20 * defeats;
                maxEnemyCooldown = 600 - 50 * defeats;

                // Starting at half the cooldown means the first enemy wave in hard mode comes
                // sooner than later waves.
                enemyCooldown = maxEnemyCooldown / 2;

                // Integer division: 0–1 defeats add nothing and 2–3 defeats add one enemy.
                maxEnemyAmount = 5 + defeats / 2;
                minEnemyAmount = 2 + defeats / 2;
                maxEnemySpawnAttackDelayTimer = 400 - 90 * defeats;
                sawScale = .75f + .05f * defeats;
            }
            else
            {
                if (enemyLevel == EnemyLevel.basic)
                {
                    health = 40000;
                    maxHealth = 40000;
                    level = 25;
                    experienceGiven = 15000;
                    tolerance = 260;
                    minSaws = 3;
                    maxSaws = 8;

                    sawDamage = 270;

                    // No deduction in basic mode, so saw i starts at 60 + 120 * i before any
                    // vertical-saw padding.
                    sawSpawnDeduction = 0;

                    maxWallTimer = 300;

                    maxWallCooldown = 600;

                    minMovetimer = 240;
                    maxMoveTimer = 400;
                    maxEnemyCooldown = 700;
                    // Basic mode waits the full cooldown before the first enemy wave.
                    enemyCooldown = maxEnemyCooldown;
                    maxEnemyAmount = 4;
                    minEnemyAmount = 2;

                    maxEnemySpawnAttackDelayTimer = 600;
                }
            }

			maxHealthDrop = 0;
			moneyToDrop = 0;

            currentMonitor = CurrentMonitor.middle;
            sawAttacks = new List<SawMotion>();
            sawPool = new List<SawMotion>() { new HorizontalSaw(), new HorizontalSaw(), new DoubleHorizontalSaw(), new DoubleHorizontalSaw(), new TripleHorizontalSaw(),
                                              new TripleHorizontalSaw(), new SineSaw(), new SineSaw(), new CosineSaw(), new CosineSaw(), new BothSineSaw(),
                                              new BothSineSaw(), new VerticalSaws(), new VerticalSaws() };

			// A wall cannot be summoned until this first cooldown has run out.
			wallCooldown = maxWallCooldown;

			// Hit areas for the three screens. Update uses them for vitalRec and the death
			// explosions use them as their areas.
			middleMonitor = new Rectangle(878, currentMap.mapRec.Y + 512, 265, 150);
			leftMonitor = new Rectangle(251, currentMap.mapRec.Y + 465, 265, 150);
			rightMonitor = new Rectangle(1464, currentMap.mapRec.Y + 465, 265, 150);


			rec = new Rectangle((int)position.X, (int)position.Y, 248, 139);
			UpdateNameAndLevelString();

			canBeStunned = false;
			canBeKnockbacked = false;

			immuneToFire = true;
			immuneToPoison = true;

            //Walls

            rightWall = new Platform(Game1.whiteFilter, new Rectangle(1163, currentMap.mapRec.Y, 50, currentMap.MapHeight), false, false, false, Platform.PlatformType.Room);
            // The walls stand just outside the middle monitor's span of x 878 to 1143, so a raised
            // wall blocks the path between the centre and one side.
            leftWall = new Platform(Game1.whiteFilter, new Rectangle(818, currentMap.mapRec.Y, 50, currentMap.MapHeight), false, false, false, Platform.PlatformType.Room);

            distanceFromFeetToBottomOfRectangle = -1000;
            // Stays false until the entrance finishes, so the boss cannot be damaged while it
            // slides in.
            canBeHit = false;

            //Death
            leftMonitorExplosions = new RandomExplosions(240, 3, leftMonitor, game, 350, 100, 5, 0);
            // Each monitor has its own explosion set. Update waits on each set's Finished flag,
            // and the right set ends the fight.
            middleMonitorExplosions = new RandomExplosions(120, 3, middleMonitor, game, 350, 100, 5, 0);
            rightMonitorExplosions = new RandomExplosions(360, 3, rightMonitor, game, 350, 100, 5, 0);
            
		}

		/// <summary>
		/// Each frame is 320 by 262, so a frame index times 320 gives the column and each pose adds
		/// a row offset. Passing center adds 1572 to use the middle monitor's block of rows.
		/// </summary>
		public Rectangle GetSourceRectangle(bool center)
		{
			int charToUse = 0;

			if (center)
			{
				charToUse = 1572;
			}

			if (attackState == AttackState.summonSaws)
			{
				// On the last saw frame, 12, the next row down is used.
				if (attackFrame == 12)
				{
					return new Rectangle(320 * attackFrame, charToUse + 524, 320, 262);
				}
				else
				{
					return new Rectangle(320 * attackFrame, charToUse + 262, 320, 262);
				}
			}
			else if (attackState == AttackState.summonWall)
			{
				// Wall frames from 12 onward come from the following row.
				if (attackFrame >= 12)
				{
					return new Rectangle(320 * attackFrame, charToUse + 1048, 320, 262);
				}
				else
				{
					return new Rectangle(320 * attackFrame, charToUse + 786, 320, 262);
				}
			}
			else if (attackState == AttackState.summonEnemies)
			{
				return new Rectangle(320 * attackFrame, charToUse + 1310, 320, 262);
			}
			else if(flinchTimer > 0)
			{
                return new Rectangle(1280, 0 + charToUse, 320, 262);
            }
			else
			{
				if (idleState == IdleState.normal)
					return new Rectangle(320 * moveFrame, charToUse, 320, 262);
				else if(idleState == IdleState.laughing)
					return new Rectangle(640 + 320 * moveFrame, 0 + charToUse, 320, 262);
			}

			// Reached only if idleState holds a value outside the enum, which gives an empty
			// source rectangle.
			return new Rectangle();
		}

        public override void PlaySoundOnSpawn()
        {
            base.PlaySoundOnSpawn();

            PlaySound("antivirus_enter_map");
        }

		public override void Update(int mapwidth)
		{
			base.Update(mapwidth);


            if (!dying)
            {
                // With exactly one hard-mode defeat, the left wall is kept up for the whole fight.
                // wallTimer is reset to 5 every frame before it counts down, so it never reaches 0
                // and never triggers removal. Move also skips the wall attack in this case.
                if (hardMode && defeats == 1)
                {
                    if (!currentMap.Platforms.Contains(leftWall))
                    {
                        currentMap.Platforms.Add(leftWall);
                        leftWallActive = true;
                    }

                    leftWallActive = true;
                    wallTimer = 5;
                }
            }
			
			if(flinchTimer > 0)
			{
				flinchTimer--;
			}

            // The death sequence runs instead of normal behaviour and ends with the early return.
            // Every frame it zeroes every map enemy's health and experience, so minions give no
            // reward.
            if (dying)
            {
                foreach (Enemy e in game.CurrentChapter.CurrentMap.EnemiesInMap)
                {
                    e.experienceGiven = 0;
                    e.Health = 0;
                }
                
                middleMonitorExplosions.Update();
                leftMonitorExplosions.Update();
                rightMonitorExplosions.Update();

                game.Camera.ShakeCamera(1, 1, false);

                if (leftMonitorExplosions.Finished && !leftDestroyed)
                {
                    leftDestroyed = true;
                    game.Camera.ShakeCamera(20, 20, false);
                    Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(leftMonitor.Center.X - 450 / 2, leftMonitor.Center.Y - 450 / 2, 450, 450), 3, true);
                }

                // The right monitor's explosions finishing is what ends the fight. At that point
                // dead is set, experience and the drop are granted, saws are cleared and the bio
                // is unlocked.
                if (rightMonitorExplosions.Finished && !rightDestroyed)
                {
                    rightDestroyed = true;
                    game.Camera.ShakeCamera(20, 20, false);
                    Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(rightMonitor.Center.X - 450 / 2, rightMonitor.Center.Y - 450/2, 450, 450), 3, true);
                    dead = true;

                    StopSound();

                    GrantExperience();
                    DropItem();

                    for (int i = 0; i < sawAttacks.Count; i++)
                    {
                        // Setting finished first makes the check below true for every saw, so the
                        // loop empties the list. The i-- keeps the index on the shifted element
                        // after each removal.
                        sawAttacks[i].finished = true;

                        if (sawAttacks[i].finished)
                        {
                            sawAttacks.RemoveAt(i);
                            i--;
                        }
                    }

                    if (!Game1.g.Player.AllMonsterBios[name])
                    {
                        Game1.g.Player.UnlockEnemyBio(name, displayName, false);
                    }

                    // Music is stopped and the story flag is set only on the first defeat.
                    if (!game.ChapterThree.ChapterBooleans["defeatedAntiVirus"])
                    {
                        game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.none;
                        Sound.StopTrack("antivirus", true);
                        game.ChapterThree.ChapterBooleans["defeatedAntiVirus"] = true;
                    }
                }

                if (middleMonitorExplosions.Finished && !middleDestroyed)
                {
                    middleDestroyed = true;
                    game.Camera.ShakeCamera(20, 20, false);
                    Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(middleMonitor.Center.X - 450 / 2, middleMonitor.Center.Y - 450/2, 450, 450), 3, true);
                }

                // While the boss is dying, MoveMonitors uses a 10-frame hop, so the face flickers
                // between screens during the explosions.
                MoveMonitors(true);

                return;
            }

			if (!enteringMap)
			{
				// Cooldowns run only between attacks and after the post-summon delay has ended, so
				// they do not tick while an attack animation plays.
				if (enemyState != EnemyState.attacking && enemySpawnAttackDelayTimer <= 0)
				{
					if (wallCooldown > 0)
					{
						wallCooldown--;
					}

					if (enemyCooldown > 0)
					{
						enemyCooldown--;
					}
				}

				// While a wall is up, its frame climbs to 5, one step every 5 frames. When
				// wallTimer runs out, the removal animation is started.
				if (wallTimer > 0)
				{
					//Updating walls

					if (rightWallActive)
					{
						if (rightWallFrame < 5)
						{
							rightWallDelay--;

							if (rightWallDelay <= 0)
							{
								rightWallDelay = 5;
								rightWallFrame++;
							}
						}
					}

					if (leftWallActive)
					{
						if (leftWallFrame < 5)
						{
							leftWallDelay--;

							if (leftWallDelay <= 0)
							{
								leftWallDelay = 5;
								leftWallFrame++;
							}
						}
					}


					wallTimer--;

					//End of wall timer
					if (wallTimer <= 0)
					{
						removingWalls = true;
					}
				}

				if (removingWalls)
				{
					RemoveWalls();
				}

				if (!respawning && hitPauseTimer <= 0)
				{
					Move(mapwidth);
				}

				//Update saws

				for (int i = 0; i < sawAttacks.Count; i++)
				{
					sawAttacks[i].Update();

					if (sawAttacks[i].finished)
					{
						sawAttacks.RemoveAt(i);
						i--;
					}
				}

			}
			else
			{
				//Entering map movement
				idleState = IdleState.laughing;
				// During the entrance the face laughs and plays frames 0–1. canBeHit turns on only
				// when the offset reaches 0.
				HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 1);
				enteringMapOffset += 5;
				if (enteringMapOffset >= 0)
				{
					PlaySound("antivirus_laugh_stop");
					idleState = IdleState.normal;
					enteringMapOffset = 0;
					enteringMap = false;

					canBeHit = true;
				}
			}
		}

		public override void UpdateRectangles()
		{
			// The vital and death rectangles follow whichever monitor the face is on, so hits only
			// land there.
			base.UpdateRectangles();

			if (currentMonitor == CurrentMonitor.left)
			{
				vitalRec = leftMonitor;
			}
			else if (currentMonitor == CurrentMonitor.middle)
			{
				vitalRec = middleMonitor;
			}
			else if (currentMonitor == CurrentMonitor.right)
			{
				vitalRec = rightMonitor;
			}

			deathRec = vitalRec;
		}

		public override void Move(int mapWidth)
		{
			base.Move(mapWidth);

			// After an enemy summon, the boss spends this many frames hopping monitors before it
			// may choose again.
			if (enemySpawnAttackDelayTimer > 0)
			{
				enemyState = EnemyState.moving;
				enemySpawnAttackDelayTimer--;
				MoveMonitors(true);

				if (enemySpawnAttackDelayTimer <= 0)
				{
					ResetAnimation();
					enemyState = EnemyState.standing;
				}
			}
			else
			{
				//Chooses what attack to do
				if (enemyState == EnemyState.standing)
				{
					// Enemy summoning has top priority. If more than two saws are still active,
					// the boss moves instead, and the move ends as soon as the count drops to two
					// or fewer.
					if (enemyCooldown <= 0)
					{
						if (sawAttacks.Count > 2)
						{
							ResetAnimation();

							enemyState = EnemyState.moving;
							moveTimer = Game1.randomNumberGen.Next(minMovetimer, maxMoveTimer);
							moveQuickly = Game1.randomNumberGen.Next(2) == 0;
							return;
						}

						enemyState = EnemyState.attacking;
						attackState = AttackState.summonEnemies;
						PlaySound("antivirus_summon_enemies");
						enemyAmount = Game1.randomNumberGen.Next(minEnemyAmount, maxEnemyAmount + 1);
						ResetAnimation();
					}
					else if (wallCooldown <= 0 && wallTimer <= 0 && !(hardMode && defeats == 1))
					{
						enemyState = EnemyState.attacking;
						attackState = AttackState.summonWall;
						PlaySound("antivirus_summon_wall");
						summonRightWall = Game1.randomNumberGen.Next(2) == 0;
						wallTimer = maxWallTimer;
						ResetAnimation();
					}
					else
					{
						// New saws are launched only when none are active. Otherwise the boss
						// moves for a random time, at a speed chosen by a coin flip.
						if (sawAttacks.Count == 0)
						{
							ResetAnimation();

							enemyState = EnemyState.attacking;
							attackState = AttackState.summonSaws;
							PlaySound("antivirus_summon_saws");

						}
						else
						{
							ResetAnimation();

							enemyState = EnemyState.moving;
							moveTimer = Game1.randomNumberGen.Next(minMovetimer, maxMoveTimer);
							moveQuickly = Game1.randomNumberGen.Next(2) == 0;
						}
					}
				}
				else if (enemyState == EnemyState.moving)
				{
					MoveMonitors(moveQuickly);
					moveTimer--;

					// A move also ends early once an enemy summon is ready and two or fewer saws
					// remain, so the summon is not delayed.
					if (moveTimer <= 0 || (enemyCooldown <= 0 && sawAttacks.Count <= 2))
					{
						ResetAnimation();
						enemyState = EnemyState.standing;
					}
				}
				else if (enemyState == EnemyState.attacking)
				{
					if (attackState == AttackState.summonWall)
					{
						SummonWall(summonRightWall);
					}
					else if (attackState == AttackState.summonSaws)
					{
						SummonSaws();
					}
					else if (attackState == AttackState.summonEnemies)
					{
						SummonEnemies();
					}
				}
			}
		}

		/// <summary>
		/// Every state change calls this. Setting frameDelay to 5 makes the frame-keyed checks
		/// elsewhere (frameDelay == 3) fire at a predictable tick.
		/// </summary>
		public void ResetAnimation()
		{
			//Resets animation
			idleState = IdleState.normal;
			attackFrame = 0;
			moveFrame = 0;
			frameDelay = 5;
		}

		public override void Attack(int damage, Vector2 kb)
		{
			base.Attack(damage, kb);
		}

		/// <summary>
		/// Runs every frame of the enemy-summon animation. The spawn fires once, on frame 10. When
		/// the animation ends, enemyCooldown and the post-summon hop delay are restarted.
		/// </summary>
		public void SummonEnemies()
		{
			//Call summon enemies here
			if (attackFrame == 10 && frameDelay == 3)
			{
                if (!hardMode)
                {
                    switch (enemyLevel)
                    {
                        case EnemyLevel.basic:
                            if (currentMap is AdvancedComputerScience)
                            {
                                // Until the scripted saw phases are over, basic mode always
                                // summons exactly 2 enemies, whatever was rolled in Move.
                                if (sawPhase < 4 && enemyLevel == EnemyLevel.basic)
                                {
                                    enemyAmount = 2;
                                }

                                (currentMap as AdvancedComputerScience).SetMikeNum(enemyAmount);

                                currentMap.RespawnGroundEnemies();
                            }
                            break;
                    }
                }
                else
                {
                    (currentMap as AdvancedComputerScienceBeta).SetMikeNum(enemyAmount);

                    // With 2 or more defeats, the Mike enemies are replaced. Example: 3 defeats
                    // sets the DeathDrive count to 2 and the Mike count to 0.
                    if (defeats >= 2)
                    {
                        (currentMap as AdvancedComputerScienceBeta).SetDeathDriveNum(defeats - 1);
                        (currentMap as AdvancedComputerScienceBeta).SetMikeNum(0);
                    }

                    currentMap.RespawnGroundEnemies();
                }
			}

			if(HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 11))
			{
				enemyCooldown = maxEnemyCooldown;
				enemySpawnAttackDelayTimer = maxEnemySpawnAttackDelayTimer;

				ResetAnimation();
				enemyState = EnemyState.standing;
				attackState = AttackState.none;
			}
		}

		/// <summary>
		/// Runs every frame of the saw animation, which ends after frame 12. The saws themselves
		/// are spawned once, on frame 5.
		/// </summary>
		public void SummonSaws()
		{
			if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 12))
			{
				enemyState = EnemyState.standing;
				attackState = AttackState.none;
				ResetAnimation();
			}


			if (attackFrame == 5 && frameDelay == 3)
			{
				// Random.Next excludes its upper bound, so the + 1 allows 3 to 8 saws.
				int numOfAttacks = Game1.randomNumberGen.Next(minSaws, maxSaws + 1);

				int chooseNum = 0;
				int delayPerAttack = 0;

                // The first four basic-mode waves follow a fixed build-up. Wave n reuses the
                // previous wave's saws and adds one more: horizontal at 60, double horizontal at
                // 220, triple horizontal at 400, then vertical at 580.
                if (sawPhase < 4 && enemyLevel == EnemyLevel.basic && !hardMode)
                {
                    sawPhase++;
                    switch (sawPhase)
                    {
                        case 1:
                            sawPool[0].SetSawMotion(60, currentMap.mapRec, level, sawDamage, sawScale);
                            sawAttacks.Add(sawPool[0]);
                            break;
                        case 2:
                            sawPool[0].SetSawMotion(60, currentMap.mapRec, level, sawDamage, sawScale);
                            sawAttacks.Add(sawPool[0]);
                            sawPool[2].SetSawMotion(220, currentMap.mapRec, level, sawDamage, sawScale);
                            sawAttacks.Add(sawPool[2]);
                            break;
                        case 3:
                            sawPool[0].SetSawMotion(60, currentMap.mapRec, level, sawDamage, sawScale);
                            sawAttacks.Add(sawPool[0]);
                            sawPool[2].SetSawMotion(220, currentMap.mapRec, level, sawDamage, sawScale); 
                            sawAttacks.Add(sawPool[2]);
                            sawPool[4].SetSawMotion(400, currentMap.mapRec, level, sawDamage, sawScale);
                            sawAttacks.Add(sawPool[4]);
                            break;
                        case 4:
                            sawPool[0].SetSawMotion(60, currentMap.mapRec, level, sawDamage, sawScale);
                            sawAttacks.Add(sawPool[0]);
                            sawPool[2].SetSawMotion(220, currentMap.mapRec, level, sawDamage, sawScale);
                            sawAttacks.Add(sawPool[2]);
                            sawPool[4].SetSawMotion(400, currentMap.mapRec, level, sawDamage, sawScale);
                            sawAttacks.Add(sawPool[4]);
                            sawPool[12].SetSawMotion(580, currentMap.mapRec, level, sawDamage, sawScale);
                            sawAttacks.Add(sawPool[12]);
                            break;
                    }

                    
                }
                else
                {
                    for (int i = 0; i < numOfAttacks; i++)
                    {
                        // Rerolls until it finds an idle pool entry (finished is true) whose type
                        // differs from the saw added just before it. Summoning only starts with an
                        // empty list, so sawAttacks[i - 1] is that saw.
                        do
                        {
                            chooseNum = Game1.randomNumberGen.Next(0, sawPool.Count);
                            chooseSaw = sawPool[chooseNum];
                        } while (chooseSaw.finished == false || (i > 0 && chooseSaw.GetType() == sawAttacks[i - 1].GetType()));

                        if (sawPool[chooseNum] is VerticalSaws)
                        {
                            // Vertical saws push back this saw and every later one by 150, because
                            // delayPerAttack keeps adding up. Example with a deduction of 16: saw
                            // 0 starts at 44, and a vertical saw in slot 1 starts at 164 + 150 =
                            // 314.
                            delayPerAttack += 150;
                        }

                        sawPool[chooseNum].SetSawMotion(60 - sawSpawnDeduction + 120 * i + delayPerAttack, currentMap.mapRec, level, sawDamage, sawScale);
                        sawAttacks.Add(sawPool[chooseNum]);
                    }
				}
			}
		}

		/// <summary>
		/// On frame 8, a wall is raised only if no wall is up; if one is, its removal is started
		/// instead. The wall is never placed where the player's vital rectangle already overlaps
		/// it. If the chosen side is blocked, the left wall is tried, and if the player is at the
		/// left wall, the right wall is used.
		/// </summary>
		public void SummonWall(bool rightSide)
		{
			if (frameDelay == 3 && attackFrame == 8)
			{
				if (currentMap.Platforms.Contains(rightWall) || currentMap.Platforms.Contains(leftWall))
				{
					removingWalls = true;
				}
				else
				{
					if (rightSide && !player.VitalRec.Intersects(rightWall.Rec))
					{
						if (!currentMap.Platforms.Contains(rightWall))
						{
							currentMap.Platforms.Add(rightWall);
							rightWallActive = true;
						}
					}
					else if(!player.VitalRec.Intersects(leftWall.Rec))
					{
						if (!currentMap.Platforms.Contains(leftWall))
						{
							currentMap.Platforms.Add(leftWall);
							leftWallActive = true;
						}
					}
					else if(!rightSide && player.VitalRec.Intersects(leftWall.Rec))
					{
						if (!currentMap.Platforms.Contains(rightWall))
						{
							currentMap.Platforms.Add(rightWall);

							rightWallActive = true;
						}
					}
				}
			}

			if(HelperMethods.UpdateAnimation(ref frameDelay, 5, ref attackFrame, 13))
			{
				enemyState = EnemyState.standing;
				ResetAnimation();
				attackState = AttackState.none;
			}
		}

		/// <summary>
		/// Plays each active wall's frames on from where the rise stopped, up to 10. The first wall
		/// to finish calls RemoveWallsInstantly, which clears both walls.
		/// </summary>
		public void RemoveWalls()
		{
			if (rightWallActive)
			{
				if(HelperMethods.UpdateAnimation(ref rightWallDelay, 5, ref rightWallFrame, 10))
				{
					if (currentMap.Platforms.Contains(rightWall))
					{
						RemoveWallsInstantly();
					}
				}
			}

			if (leftWallActive)
			{
                if (HelperMethods.UpdateAnimation(ref leftWallDelay, 5, ref leftWallFrame, 10))
				{
					if (currentMap.Platforms.Contains(leftWall))
					{
						RemoveWallsInstantly();
					}
				}
			}
		}

		/// <summary>
		/// Removes both walls, restarts the wall cooldown and resets both wall animations. TakeHit
		/// also calls it so no wall is left standing after death.
		/// </summary>
		public void RemoveWallsInstantly()
		{
			if (currentMap.Platforms.Contains(leftWall))
			{
				currentMap.Platforms.Remove(leftWall);
			}

			if (currentMap.Platforms.Contains(rightWall))
			{
				currentMap.Platforms.Remove(rightWall);
			}

			wallCooldown = maxWallCooldown;

			rightWallActive = false;
			leftWallActive = false;
			removingWalls = false;

			leftWallFrame = 0;
			leftWallDelay = 5;

			rightWallFrame = 0;
			rightWallDelay = 5;

			wallTimer = 0;
		}

		public void MoveMonitors(bool quickly)
		{
            if (dying)
            {
                maxMonitorTimer = 10;
            }
            else
            {
                if (quickly)
                {
                    // Example with 2 defeats: a quick hop every 90 frames and a slow hop every
                    // 190.
                    maxMonitorTimer = 120 - 15 * defeats;
                }
                else
                {
                    maxMonitorTimer = 240 - 25 * defeats;
                }
            }

			HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 1);
			idleTimer--;

			if (idleTimer <= 0)
			{
				// Example in hard mode with 3 defeats: Next(60, 105) minus 15 gives a reroll every
				// 45 to 89 frames.
				idleTimer = Game1.randomNumberGen.Next(60, 120 - 5 * defeats);

                if (hardMode)
                {
                    idleTimer -= 5 * defeats;
                }

				idleState = (IdleState)Game1.randomNumberGen.Next(2);

				if(idleState == IdleState.laughing)
				{
					PlaySound("antivirus_laugh_play");
				}
				else
				{
					PlaySound("antivirus_laugh_stop");
				}
			}

			monitorTimer--;
			if (monitorTimer <= 0)
			{
				monitorTimer = maxMonitorTimer;
				// Rerolls until it gets a different monitor, so every hop really moves the face.
				do
				{
					chooseMonitor = (CurrentMonitor)Game1.randomNumberGen.Next(3);
				} while (chooseMonitor == currentMonitor);

				currentMonitor = chooseMonitor;
			}
		}

		/// <summary>
		/// Left empty so the boss is never pulled down by gravity.
		/// </summary>
		public override void ImplementGravity()
		{

		}

		/// <summary>
		/// Reports only the flag set when the right monitor's explosions finish, so the boss counts
		/// as alive for the whole death sequence.
		/// </summary>
		public override bool IsDead()
		{
			return dead;
		}

		public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
		{
			base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
			// Restarts the 20-frame flinch pose on every hit.
			flinchTimer = 20;

			if (health <= 0)
			{
				RemoveWallsInstantly();
			}


			// On the killing blow, all three explosion chains start and further hits are blocked.
			// Update then takes over with the death sequence.
			if (health <= 0)
			{
				middleMonitorExplosions.Activate();
				leftMonitorExplosions.Activate();
				rightMonitorExplosions.Activate();

				dying = true;
				canBeHit = false;
				ResetAnimation();
                RemoveWallsInstantly();
				PlaySound("antivirus_death");
			}
			else
			{
				PlaySound("antivirus_damage");
			}
		}

        /// <summary>
        /// Draws each surviving monitor's empty frame first (the right one mirrored), then the
        /// animated face on top of the current monitor. Explosions and walls are drawn last, so
        /// they appear over the screens.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            if (!dying)
            {
                if (!Game1.theaterMode)
                {
                    // The health bar is hidden while dying, in theater mode and while time is
                    // frozen.
                    if (currentMap.timeFreeze <= 0)
                    {
                        DrawHealthBar(s);
                    }
                }
            }

			if(!middleDestroyed)
			{
                s.Draw(game.EnemySpriteSheets["Antivirus Ultimate"], new Vector2(853, currentMap.mapRec.Y + 477 + enteringMapOffset), new Rectangle(1600, 0, 320, 262), Color.White);
			}

            if (!leftDestroyed)
            {
                s.Draw(game.EnemySpriteSheets["Antivirus Ultimate"], new Vector2(220, currentMap.mapRec.Y + 412 + enteringMapOffset), new Rectangle(1920, 0, 320, 262), Color.White);
            }

            if (!rightDestroyed)
            {
                s.Draw(game.EnemySpriteSheets["Antivirus Ultimate"], new Vector2(1439, currentMap.mapRec.Y + 412 + enteringMapOffset), new Rectangle(1920, 0, 320, 262), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            }

            if (currentMonitor == CurrentMonitor.middle)
            {
                if (!middleDestroyed)
                {
                    s.Draw(game.EnemySpriteSheets["Antivirus Ultimate"], new Vector2(853, currentMap.mapRec.Y + 477 + enteringMapOffset), GetSourceRectangle(true), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                }
            }
            else if (currentMonitor == CurrentMonitor.left)
            {
                if (!leftDestroyed)
                {
                    s.Draw(game.EnemySpriteSheets["Antivirus Ultimate"], new Vector2(220, currentMap.mapRec.Y + 412 + enteringMapOffset), GetSourceRectangle(false), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                }
            }
            else if (currentMonitor == CurrentMonitor.right)
            {
                if (!rightDestroyed)
                {
                    s.Draw(game.EnemySpriteSheets["Antivirus Ultimate"], new Vector2(1439, currentMap.mapRec.Y + 414 + enteringMapOffset), GetSourceRectangle(false), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                }
            }

            middleMonitorExplosions.Draw(s);
            leftMonitorExplosions.Draw(s);
            rightMonitorExplosions.Draw(s);


            //Draw walls

            if (rightWallActive)
            {
                s.Draw(game.EnemySpriteSheets["Antivirus Ultimate"], new Vector2(rightWall.Rec.X, currentMap.mapRec.Y), new Rectangle(3874, 0, 66, 882), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
            }

            if (leftWallActive)
            {
                s.Draw(game.EnemySpriteSheets["Antivirus Ultimate"], new Vector2(leftWall.Rec.X, currentMap.mapRec.Y), new Rectangle(3874, 0, 66, 882), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            }
        }

		/// <summary>
		/// The bar sits above whichever monitor is active and is only shown after the boss has
		/// taken damage.
		/// </summary>
		public override void DrawHealthBar(SpriteBatch s)
		{
			if (health < maxHealth)
			{
				healthBoxRec.Y = vitalRec.Y - 60;
				healthBarRec.Y = vitalRec.Y - 58;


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

				// The colour shifts from green to yellow to red. Example with a 40000 maximum: at
				// 30000 health red is 0.25 and green is 1, and at 10000 red is 1 and green is 0.5.
				if (health > maxHealth / 2)
				{
					greenColor = 1;
					redColor = 1 - (float)health / (float)maxHealth;
				}
				else
				{
					redColor = 1;
					greenColor = (float)health / ((float)maxHealth / 2);
				}

				s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));

				// A 40% grey wash over the same bar mutes the colour.
				s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * 0.4f);


				// Despite its name, this is the text's width, used to centre the name and level
				// over the bar.
				float yOffset = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;

				Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - yOffset/2), healthBoxRec.Y - 25 - 2, Color.Black, Color.White);
			}
		}
    }
}
