/*
 * Runs a boxing boss that hops, keeps its distance, throws telegraphed punches, blocks or counters
 * when struck, and now and then fires a long extending glove that the player can reflect to stun
 * it. Update lazily adds a glove object and a wall platform to the current map, then calls Move,
 * which picks the branch: flinch or stun animation, the glove sequence in DoTheCleaner, blocking,
 * choosing an attack, or Attack. TakeHit sets the blocking, counter and flinch flags that Move
 * reads on the next frame. Draw builds a texture key from the same state and frame counters.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
	class JanitorBoss : Boss
	{

		/// <summary>
		/// Frame counters shared by the movement, block and glove logic; backUpDelayTimer counts
		/// down before the boss starts backing up or closing in, and resets to 10 once the distance
		/// is right.
		/// </summary>
		int backUpDelayTimer = 10,
			cleanrHitTauntDelay,
			cleanerCooldown,
			fullCleanerCooldown,
			cleanerHangTime,
			fullCleanerHangTime,
			windUpTime,
			maxWindUpTime,
			numberOfPunches;

		/// <summary>
		/// Invisible wall kept 10 px right of the boss's vital rectangle; if the player gets past
		/// it, a new round starts.
		/// </summary>
		Platform playerBoundary;
		Rectangle attackRec, windUpSmackRec;
		bool hitWithCleaner = false;

		int jabDamage, crossDamage, uppercutDamage, cleanerDamage, slapDamage;

		public enum AttackState { none, jab, cross, uppercut, counterAttack, cleaner }
		public AttackState attackState;

		public enum CleanerState { none, jump, fall, land, windUp, swing, parry, retract, collapse }
		public CleanerState cleanerState;
		JanitorGlove cleanerGlove;
		bool blocking = false, moveDuringBlock = false, counterAfterBlock = false;
		float cleanerOffset = 0;
		bool retractToPlayer;

		/// <summary>
		/// Same position as vitalRec but 200 wide; the glove attack may start only when it touches
		/// the right map boundary.
		/// </summary>
		Rectangle checkCleanerRec;

		int
			fistPulseFrame = 0, fistPulseDelay = 5, flinchFrame = 0, flinchDelay = 5,
			ghostFrame = 0, ghostDelay;

		int blockSoundCooldown = 0, tauntCooldown = 0;
		int maxTauntCooldown = 500, minTauntCooldown = 300;

		bool flinching = true;

		/// <summary>
		/// Set to 2 by a glove hit or a parry, then decays by 0.0025 per frame while hopping, so it
		/// takes 400 frames to fall back to 1.
		/// </summary>
		public float crowdExcitement = 1f;

		/// <summary>
		/// Static, so every instance shares one texture table keyed by names such as "Hop3" or
		/// "Punch21".
		/// </summary>
		public static Dictionary<String, Texture2D> textures = new Dictionary<String, Texture2D>();

		/// <summary>
		/// Health recorded when the post-parry stun begins; the stun ends early once health falls a
		/// third of maxHealth below it.
		/// </summary>
		int healthAtStartofCollapse;
		string texString = "Hop0";
		public JanitorBoss(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur) : base(pos, type, g, ref play, cur)
		{
			health = 1800;
			maxHealth = 1800;
			level = 10;
			experienceGiven = 0;
			rec = new Rectangle((int)position.X, (int)position.Y, 861, 516);
			currentlyInMoveState = false;
			tolerance = 70;
			vitalRec = new Rectangle((int)position.X + 100, (int)position.Y + 100, 150, 230);
			checkCleanerRec = vitalRec;
			checkCleanerRec.Width = 200;

			moveSpeed = 4;

			canBeKnockbacked = false;
			canBeStunned = false;

			healthBarRec.Width = 0;
			distanceFromBottomRecToFeet = 50;

			drawHUDName = true;

			fullCleanerCooldown = 300;
			cleanerCooldown = fullCleanerCooldown;

			fullAttackCooldown = 80;
			attackCooldown = fullAttackCooldown;

			fullCleanerHangTime = 60;
			// Starts at x 0; UpdateRectangles moves it next to the boss every frame.
			playerBoundary = new Platform(Game1.whiteFilter, new Rectangle(0, -40, 100, 800), false, false, false, Platform.PlatformType.Room, false);
			playerBoundary.projectilePassable = true;

			jabDamage = 40;
			crossDamage = 45;
			uppercutDamage = 43;
			cleanerDamage = 62;
			slapDamage = 0;
		}

		public override void Update(int mapwidth)
		{
			// The music state is set again on every frame, and the block sound cooldown counts
			// down here even while hit pause is active.
			base.Update(mapwidth);
			Sound.WwiseSetMusicState("Janitor_fight", "vox_on");
			if (blockSoundCooldown > 0) { blockSoundCooldown--; }

			// On the first update the wall and glove are not in the map yet, so they are added
			// here once; the glove is stored under the "cleanerGlove" key, which the death branch
			// removes.
			if (!game.CurrentChapter.CurrentMap.Platforms.Contains(playerBoundary))
			{
				cleanerGlove = new JanitorGlove();
				game.CurrentChapter.CurrentMap.InteractiveObjects.Add("cleanerGlove", cleanerGlove);
				game.CurrentChapter.CurrentMap.Platforms.Add(playerBoundary);
			}
			// Nothing moves during the player's hit pause, which freezes the fight for a few
			// frames after each hit.
			if (player.HitPauseTimer <= 0)
			{
				Move(currentMap.MapWidth);
				UpdateRectangles();
				// The player crossed the wall behind the boss, so the bell rings and the
				// round-reset cutscene takes over.
				if (player.VitalRecX > playerBoundary.RecX)
				{
					Sound.PlayGlobalSoundEvent("janitor_round_bell");
					game.ChapterOne.chapterOneScenes = ChapterOne.ChapterOneScenes.JanitorNewRound;
					game.ChapterOne.state = Chapter.GameState.Cutscene;
				}
				if (IsDead())
				{
					if (game.CurrentChapter.CurrentMap.InteractiveObjects.ContainsKey("cleanerGlove"))
					{
						game.CurrentChapter.CurrentMap.InteractiveObjects.Remove("cleanerGlove");
					}

					game.CheckAchievementUnlock(AchievementManager.Achievement.The_Boxing_Caveman);

					Sound.PlayGlobalSoundEvent("janitor_end_transition");
					Sound.PlaySoundEvent(soundObject, "janitor_stun_stop");

					game.Camera.ShakeCamera(15, 15f, false);
					game.Camera.ZoomCameraDuringHits(15f);
					game.CurrentChapter.state = Chapter.GameState.Cutscene;
					game.ChapterOne.ChapterBooleans["janitorCutscenePlayed"] = true;
					game.ChapterOne.chapterOneScenes = ChapterOne.ChapterOneScenes.JanitorCutscene;
				}
			}
		}

		public override void UpdateRectangles()
		{
			base.UpdateRectangles();
			vitalRec.X = rec.X + 440;
			vitalRec.Y = rec.Y + 180;
			checkCleanerRec.X = vitalRec.X;
			checkCleanerRec.Y = vitalRec.Y;

			// Keeps the player wall glued to the boss, so the player cannot pass through its body.
			playerBoundary.RecX = VitalRec.X + 10;
		}

		public override void Move(int mapWidth)
		{
			// Overwritten to zero every frame, so the hang time refilled after each glove attack
			// is zero, and on the next attack the glove starts retracting on the first frame it
			// reaches full reach.
			fullCleanerHangTime = 0;
			// Distance between the two vital-rectangle centres; it decides the hop pacing, the
			// approach or retreat and when a combo is cut off.
			distanceFromPlayer = Vector2.Distance(new Vector2((float)vitalRec.Center.X, (float)vitalRec.Center.Y), new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y));
			FacePlayer();

			// After a glove hit, the taunt waits for cleanrHitTauntDelay frames (60) so it does
			// not overlap the hit sounds.
			if (hitWithCleaner)
			{
				cleanrHitTauntDelay--;
				if (cleanrHitTauntDelay <= 0)
				{
					PlaySound("janitor_hitting_daryl_taunt");
					hitWithCleaner = false;
				}
			}

			if (!flinching && !isStunned)
			{
				switch (bossState)
				{
					case BossState.standing:
					case BossState.moving:

						if (crowdExcitement > 1)
						{
							crowdExcitement -= 0.0025f;
						}

						frameDelay--;

						if (frameDelay <= 0)
						{
							moveFrame++;
							frameDelay = 5;
							// Far from the player, frames 4 and 9 of the hop are held for 8 ticks
							// instead of 5, so the hop is slower.
							if (distanceFromPlayer > 400f)
							{
								if (moveFrame == 9 || moveFrame == 4)
								{
									frameDelay = 8;
								}
							}

							//Going back to the beginning of the drawing
							if (moveFrame > 9)
							{
								moveFrame = 0;
							}
						}
						break;
				}
			}

			//takes care of the flinch animation
			if (flinching)
			{
				// The flinch plays 4 frames at 5 ticks each; when the animation reports it is
				// done, the flag drops and normal behaviour resumes.
				if (HelperMethods.UpdateAnimation(ref flinchDelay, 5, ref flinchFrame, 4)) { flinching = false; }
				// Example: with health 1500 at the start of the stun and maxHealth 1800, the
				// threshold is 1500 − 600 = 900, so any hit that drops health below 900 ends the
				// stun and starts a new round.
				if (stunTime <= 1 || health < healthAtStartofCollapse - (maxHealth / 3))
				{
					Sound.PlayGlobalSoundEvent("janitor_round_bell");
					game.ChapterOne.chapterOneScenes = ChapterOne.ChapterOneScenes.JanitorNewRound;
					game.ChapterOne.state = Chapter.GameState.Cutscene;
					return;
				}
			}
			//Handles Stun length and drawing
			else if (isStunned)
			{
				frameDelay--;

				if (frameDelay <= 0)
				{
					frameDelay = 10;

					//Flicker through the drawings
					moveFrame++;
					if (moveFrame > 2)
					{
						moveFrame = 0;
					}
				}
				// Same round-end check as during the flinch, so the stun ends when its time runs
				// out or the damage cap is reached, whichever comes first.
				if (stunTime <= 1 || health < healthAtStartofCollapse - (maxHealth / 3))
				{
					Sound.PlayGlobalSoundEvent("janitor_round_bell");
					game.ChapterOne.chapterOneScenes = ChapterOne.ChapterOneScenes.JanitorNewRound;
					game.ChapterOne.state = Chapter.GameState.Cutscene;
					return;
				}
			}
			else
			{

				switch (attackState)
				{
					case AttackState.cleaner:
						DoTheCleaner();
						break;

					default:
						if (blocking)
						{
							// Both cooldowns keep ticking while blocking, so a long block does not
							// delay the next attack.
							attackCooldown--;
							cleanerCooldown--;
							frameDelay--;
							// Only while the boss faces left and is not about to counter: it
							// slides right 8 px per frame to get away from the player, and Draw
							// then adds dust.
							if (distanceFromPlayer < 450 && moveFrame != 2 && !counterAfterBlock && !facingRight)
							{
								// Stops before the right edge of the vital rectangle crosses the
								// right boundary platform.
								if (VitalRecX + VitalRecWidth + moveSpeed < boundaries[1].RecX)
								{
									moveDuringBlock = true;
									position.X += 8;
								}
							}

							if (frameDelay <= 0)
							{
								moveFrame++;
								frameDelay = 8;

								if (counterAfterBlock)
								{
									frameDelay = 15;
								}
							}
							// The block has three frames (0 to 2); after the last one it ends and,
							// if a counter is pending, the counter starts right away.
							if (moveFrame > 2)
							{
								blocking = false;
								moveFrame = 0;
								if (counterAfterBlock)
								{
									StartCounterAttack();
								}
							}
						}
						else if (bossState != BossState.attacking)
						{
							attackCooldown--;
							cleanerCooldown--;

							if (cleanerCooldown <= 0)
							{
								// The glove needs the boss backed against the right wall, so while
								// it stands elsewhere a finished cooldown just waits.
								if (checkCleanerRec.Intersects(boundaries[1].Rec))
								{
									bossState = BossState.attacking;
									attackState = AttackState.cleaner;
									cleanerState = CleanerState.windUp;
									attackFrame = 0;
									frameDelay = 5;
									// The boss cannot be hurt for the whole glove sequence; it
									// becomes vulnerable again only when the retract or collapse
									// state finishes.
									canBeHurt = false;
									windUpTime = 0;
									// Random wind-up length from 60 to 399 frames, so the player
									// cannot time the punch from its start.
									maxWindUpTime = Game1.randomNumberGen.Next(60, 400);
									Sound.PlaySoundEvent(soundObject, "janitor_attack_cleaner_windup_start");
									// Leaves the switch so no punch starts on the same frame.
									break;
								}
							}

							// KeepDistanceFromPlayer returns false only on a frame where it steps
							// closer, so punches start while the boss is backing up or already in
							// range.
							if (KeepDistanceFromPlayer() && attackCooldown <= 0)
							{
								StartAttack();
							}
						}
						else
						{
							Attack();
						}
						break;
				}
			}
		}

		public void StartAttack()
		{
			// Next(1, 3) gives 1 or 2 punches in the combo.
			numberOfPunches = Game1.randomNumberGen.Next(1, 3);
			bossState = BossState.attacking;
			attackState = AttackState.none;

			// Always true just after the line above, so SetAttackRecs always runs.
			if (attackState == AttackState.none)
			{
				SetAttackRecs();
			}
		}

		public void StartCounterAttack()
		{
			counterAfterBlock = false;
			numberOfPunches = 1;
			bossState = BossState.attacking;
			attackState = AttackState.counterAttack;
			// The counter uses the cross's hitbox and sprite but jab damage, and it skips the
			// random choice.
			attackRec = new Rectangle(VitalRecX -250, VitalRecY, 280, 180);
			attackFrame = 0;
			frameDelay = 5;
			ghostDelay = 5;
			ghostFrame = 0;
		}

		public void SetAttackRecs()
		{
			// Next(3) gives 0, 1 or 2; a ducking player always gets the uppercut, whose hitbox
			// sits lowest (200 px below the top of vitalRec).
			int randomAttack = Game1.randomNumberGen.Next(3);
			if (player.Ducking) { randomAttack = 2; }

			switch (randomAttack)
			{
				case 0: //jab
					attackState = AttackState.jab;
					// Every punch box starts 250 px left of vitalRec.X and is 280 wide, so it
					// reaches 250 px in front of the boss; only its height and vertical offset
					// differ.
					attackRec = new Rectangle(VitalRecX - 250, VitalRecY + 80, 280, 100);
					break;

				case 1://cross
					attackState = AttackState.cross;
					attackRec = new Rectangle(VitalRecX - 250, VitalRecY, 280, 180);
					break;

				case 2://uppercut
					attackState = AttackState.uppercut;
					attackRec = new Rectangle(VitalRecX - 250, VitalRecY + 200, 280, 80);
					break;
			}
			attackFrame = 0;
			frameDelay = 5;
			// Clearing ghostFrame makes every punch, including the later ones in a combo, play the
			// full telegraph again.
			ghostDelay = 5;
			ghostFrame = 0;
		}

		public void TauntPlayerWhenHitWithNormalAttack()
		{
			// Two values out of ten, so about a 20% chance per landed punch.
			if (Game1.randomNumberGen.Next(10) < 2)
				PlaySound("janitor_hitting_daryl_taunt");
		}

		public void Attack()
		{
			//telegraph the animation
			if (ghostFrame <= 3)
			{
				// Telegraph timing: ghostDelay starts at 5, then becomes 19 − 2 × ghostFrame,
				// giving 17 and then 15, so the punch sound plays at ghostFrame 3 after 5 + 17 +
				// 15 = 37 frames, with the warning sound at ghostFrame 2.
				ghostDelay--;

				if (ghostDelay <= 0)
				{
					ghostFrame++;
					if (ghostFrame == 2)
					{
						Sound.PlaySoundEvent(soundObject, "janitor_attack_warning");
					}
					ghostDelay = 19 - (ghostFrame * 2);
					if (ghostFrame == 3)
					{
						switch (attackState)
						{
							case AttackState.jab:
								Sound.PlaySoundEvent(soundObject, "janitor_attack_jab");
								break;
							case AttackState.cross:
							case AttackState.uppercut:
							case AttackState.counterAttack:
								Sound.PlaySoundEvent(soundObject, "janitor_attack_cross");
								break;
						}
					}
				}
			}

			// The punch frames do not advance until the telegraph reaches its third frame, so
			// attackFrame stays 0 (and the ghost is drawn) until then.
			if (ghostFrame > 2)
			{
				frameDelay--;
			}

			switch (attackState)
			{
				case AttackState.jab:

					// The box is rebuilt every frame so it follows the boss if it has moved.
					attackRec = new Rectangle((VitalRecX) - 250, VitalRecY + 80, 280, 100);

					if (frameDelay <= 0)
					{
						attackFrame++;
						frameDelay = 5;
						// Four frames of 5 ticks each; after frame 3 one punch is used up and the
						// state goes back to none, so the combo logic below can choose again.
						if (attackFrame > 3)
						{
							attackFrame = 0;
							numberOfPunches--;
							attackState = AttackState.none;
						}
					}

					//Damage happens here
					if (attackFrame == 2 || attackFrame == 3)
					{
						// The invincibility check keeps a punch from landing on every frame of its
						// active window.
						if (player.CheckIfHit(attackRec) && player.InvincibleTime <= 0f)
						{
							player.TakeDamage(jabDamage, level, DamageType.normal);
							TauntPlayerWhenHitWithNormalAttack();
							player.KnockPlayerBack(new Vector2(-40, -7f), 45);
							player.HitPauseTimer = 4;
							hitPauseTimer = 4;
							game.Camera.ShakeCamera(3, 3f, false);

							game.Camera.ZoomCameraDuringHits(2);
						}
					}

					break;

				case AttackState.counterAttack:

					attackRec = new Rectangle((VitalRecX) - 250, VitalRecY, 280, 180);

					if (frameDelay <= 0)

					{
						attackFrame++;
						frameDelay = 5;
						if (attackFrame > 3)
						{
							attackFrame = 0;
							numberOfPunches--;
							attackState = AttackState.none;
						}
					}

					//Damage happens here
					if (attackFrame == 1 || attackFrame == 2)
					{
						if (player.CheckIfHit(attackRec) && player.InvincibleTime <= 0f)
						{
							player.TakeDamage(jabDamage, level, DamageType.normal);
							TauntPlayerWhenHitWithNormalAttack();
							player.KnockPlayerBack(new Vector2(-45, -7f), 45);
							player.HitPauseTimer = 4;
							hitPauseTimer = 4;
							game.Camera.ShakeCamera(3, 3f, false);

							game.Camera.ZoomCameraDuringHits(2);
						}
					}

					break;

				case AttackState.cross:

					attackRec = new Rectangle((VitalRecX) - 250, VitalRecY, 280, 180);

					if (frameDelay <= 0)

					{
						attackFrame++;
						frameDelay = 5;
						if (attackFrame > 3)
						{
							attackFrame = 0;
							numberOfPunches--;
							attackState = AttackState.none;
						}
					}

					//Damage happens here
					if (attackFrame == 1 || attackFrame == 2)
					{
						if (player.CheckIfHit(attackRec) && player.InvincibleTime <= 0f)
						{
							player.TakeDamage(crossDamage, level, DamageType.normal);
							TauntPlayerWhenHitWithNormalAttack();
							player.KnockPlayerBack(new Vector2(-45, -10f), 45);
							player.HitPauseTimer = 6;
							hitPauseTimer = 6;
							game.Camera.ShakeCamera(3, 3f, false);

							game.Camera.ZoomCameraDuringHits(3.5f);
						}
					}

					break;

				case AttackState.uppercut:
					attackRec = new Rectangle((VitalRecX) - 250, VitalRecY + 200, 280, 80);

					if (frameDelay <= 0)

					{
						attackFrame++;
						frameDelay = 5;
						if (attackFrame > 3)
						{
							numberOfPunches--;
							attackState = AttackState.none;

							attackFrame = 0;
						}
					}

					//Damage happens here
					if (attackFrame == 1 || attackFrame == 2)
					{
						if (player.CheckIfHit(attackRec) && player.InvincibleTime <= 0f)
						{
							player.TakeDamage(uppercutDamage, level, DamageType.normal);
							TauntPlayerWhenHitWithNormalAttack();
							player.KnockPlayerBack(new Vector2(-35, -10f), 45);
							player.HitPauseTimer = 5;
							hitPauseTimer = 5;
							game.Camera.ShakeCamera(3, 3f, false);
							game.Camera.ZoomCameraDuringHits(2.8f);
						}
					}

					break;
			}

			if (attackState == AttackState.none)
			{
				// The combo stops when the punches run out, or early if the player was knocked or
				// walked more than 450 px away; either way the full 80-frame cooldown starts
				// again.
				if (numberOfPunches <= 0 || Math.Abs(distanceFromPlayer) > 450f)
				{
					bossState = BossState.standing;
					attackCooldown = fullAttackCooldown;
					return;
				}
			}


			if (attackState == AttackState.none)
			{
				// Otherwise the next punch in the combo is chosen and telegraphed.
				SetAttackRecs();
			}

		}


		public void NewRound()
		{
			if (soundObject != null)
			{
				Sound.PlaySoundEvent(soundObject, "janitor_stun_stop");
			}
			player.StopSkills(true);
			// Both fighters go back to fixed start points (player at 700, boss at 950), and every
			// attack, block, flinch and stun flag is cleared so the next round starts from
			// standing.
			player.Position = new Vector2(700, 221);
			player.UpdatePosition();
			player.playerState = Player.PlayerState.standing;
			player.FacingRight = true;
			crowdExcitement = 1f;
			damageNumbers.Clear();


			position.X = 950;
			rec.X = (int)position.X;
			// Sets the rectangles directly with the same offsets as UpdateRectangles, so they are
			// correct before the next Update.
			vitalRec.X = rec.X + 440;
			vitalRec.Y = rec.Y + 180;
			checkCleanerRec.X = vitalRec.X;
			checkCleanerRec.Y = vitalRec.Y;

			bossState = BossState.standing;
			attackCooldown = fullAttackCooldown;
			attackState = AttackState.none;
			attackFrame = 0;
			blocking = false;

			canBeKnockbacked = false;
			canBeStunned = false;

			ghostFrame = 0;
			ghostDelay = 5;
			player.HitPauseTimer = 0;
			flinching = false;
			moveFrame = 0;
			frameDelay = 5;
			isStunned = false;
			stunTime = 0;
		}

		public void DoTheCleaner()
		{
			// One frameDelay is shared by every glove state; each state reloads it with its own
			// step length.
			frameDelay--;
			switch (cleanerState)
			{
				// Reached only after a glove sequence has ended and reset cleanerState; it
				// restarts the wind-up.
				case CleanerState.none:
					windUpSmackRec = new Rectangle(vitalRec.X - 320, rec.Y + 130, 320, 220);
					cleanerState = CleanerState.windUp;
					blocking = false;
					moveFrame = 0;
					frameDelay = 5;
					break;

				case CleanerState.windUp:
					windUpTime++;

					// During the wind-up, a 320×220 box in front of the boss knocks the player
					// back for slapDamage (0), keeping the player away from the coiled arm.
					windUpSmackRec = new Rectangle(vitalRec.X - 270, rec.Y + 130, 320, 220);
					if (frameDelay <= 0)
					{
						attackFrame++;
						// The wind-up animation loops frames 0 to 9 every 2 ticks until windUpTime
						// reaches the random maximum.
						frameDelay = 2;
						if (attackFrame > 9) { attackFrame = 0; }

						if (windUpTime >= maxWindUpTime)
						{
							attackFrame = 0;
							cleanerState = CleanerState.swing;
							// The glove starts at the boss's left edge; all its later movement is
							// computed from cleanerOffset.
							cleanerGlove.Rec = new Rectangle(rec.X, rec.Y + 177, 234, 198);
							retractToPlayer = false;
							cleanerGlove.hit = false;

							Sound.PlaySoundEvent(soundObject, "janitor_attack_cleaner_punch");
							Sound.PlayGlobalSoundEvent("janitor_crowd_gasp");
						}
					}

					if (player.CheckIfHit(windUpSmackRec) && player.InvincibleTime <= 0f)
					{
						player.TakeDamage(slapDamage, level, DamageType.normal);
						player.KnockPlayerBack(new Vector2(-50, -7f), 45);
						player.HitPauseTimer = 1;
						hitPauseTimer = 1;
						game.Camera.ShakeCamera(1, 1f, false);

						game.Camera.ZoomCameraDuringHits(1);
					}
					break;

				case CleanerState.swing:
					HelperMethods.UpdateAnimation(ref fistPulseDelay, 5, ref fistPulseFrame, 8);

					// attackFrame is still 0 on the first swing frame, so the glove stays still
					// until the first frame step.
					if (attackFrame > 0)
					{
						if (cleanerOffset <= -580)
						{
							cleanerHangTime--;
							if (cleanerHangTime <= 0)
							{
								frameDelay = 5;
								attackFrame = 3;
								cleanerState = CleanerState.retract;
								cleanerGlove.canBeHit = false;
								cleanerOffset = 0;
								retractToPlayer = true;
							}
						}
						else
						{
							// Each frame the glove moves 5% of the way left toward −600 (−30, then
							// −58.5, …), so it slows as it nears the end; after about 67 frames it
							// is within 20 px and passes the −580 check.
							float offset = (-600 - cleanerOffset) * 0.05f;
							cleanerOffset += offset;

							cleanerGlove.RecX = rec.X + (int)cleanerOffset;

							// Only the central 120×100 of the glove hurts, and only before −550,
							// so a glove that has nearly stopped does not deal damage.
							if (player.CheckIfHit(new Rectangle(cleanerGlove.Rec.Center.X - 60, cleanerGlove.Rec.Center.Y - 50, 120, 100))
								&& player.InvincibleTime <= 0 && cleanerOffset > -550)
							{
								crowdExcitement = 2f;

								player.TakeDamage(cleanerDamage, level, DamageType.normal);
								player.KnockPlayerBack(new Vector2(-50, -7f), 45);
								player.hitPauseTimerDelay = 0;
								player.HitPauseTimer = 24;
								hitPauseTimer = 24;
								game.Camera.ShakeCamera(15, 15f, false);
								game.Camera.ZoomCameraDuringHits(20f);


								frameDelay = 5;
								attackFrame = 3;
								cleanerState = CleanerState.retract;
								cleanerGlove.canBeHit = false;
								cleanerOffset = 0;
								retractToPlayer = true;

								Sound.PlayGlobalSoundEvent("janitor_crowd_boo");

								hitWithCleaner = true;
								cleanrHitTauntDelay = 60;
							}
						}

						cleanerGlove.VitalRec = cleanerGlove.Rec;

						// Past −350 (after about 18 frames) the glove can be struck; if a hit is
						// registered on it, the glove is reflected into the parry state.
						if (cleanerOffset < -350)
						{
							cleanerGlove.canBeHit = true;
							if (cleanerGlove.hit)
							{
								hitPauseTimer = 30;
								player.HitPauseTimer = 30;
								player.hitPauseTimerDelay = 0;
								game.Camera.ShakeCamera(15, 15f, false);
								game.Camera.ZoomCameraDuringHits(20f);

								cleanerGlove.canBeHit = false;
								cleanerState = CleanerState.parry;
								cleanerOffset = 0;

								Sound.PlaySoundEventForPlayer("janitor_attack_cleaner_reflect");
							}
						}
						else
						{
							cleanerGlove.canBeHit = false;
						}
					}
					// Plays the swing's launch frames 1 to 3 and then stays on 3 for the rest of
					// the swing.
					if (frameDelay <= 0 && attackFrame < 4)
					{
						attackFrame++;
						frameDelay = 5;
						if (attackFrame > 3)
						{
							attackFrame = 3;
						}
					}
					break;

				case CleanerState.retract:
					HelperMethods.UpdateAnimation(ref fistPulseDelay, 5, ref fistPulseFrame, 8);

					// The glove comes back with an accelerating step, since cleanerOffset grows by
					// 10 each frame and the whole sum is added to its X.
					if (cleanerGlove.RecX < rec.X && !retractToPlayer)
					{
						cleanerOffset += 10;

						cleanerGlove.RecX += (int)cleanerOffset;
					}
					else if(retractToPlayer && vitalRec.X - 116 - (cleanerGlove.Rec.X + cleanerGlove.Rec.Width) > 0)
					{
						// The boss slides left toward the glove by 8% of a value built from the
						// gap and PositionX, until the glove's right edge is 116 px or less from
						// vitalRec.X.
						float offset = Math.Abs((vitalRec.X - 116 - (cleanerGlove.Rec.X + cleanerGlove.Rec.Width) - PositionX) * 0.08f);
						PositionX -= offset;
						Rectangle boundCheck = new Rectangle(player.VitalRecX - 50, player.VitalRecY, player.VitalRecWidth + 100, player.VitalRecHeight);
						// If the player is close to the wall (within 50 px on either side), the
						// player is pushed left by three times the boss's step, so the boss does
						// not push the wall into the player.
						if (boundCheck.Intersects(new Rectangle(playerBoundary.RecX - (int)offset, playerBoundary.RecY, (playerBoundary.RecWidth + (int)offset), playerBoundary.RecHeight)))
						{
							player.PositionX -= offset * 3;
						}
					}
					else
					{
						frameDelay = 5;
						attackFrame = 0;
						cleanerState = CleanerState.none;
						bossState = BossState.standing;
						attackCooldown = fullAttackCooldown;
						cleanerCooldown = fullCleanerCooldown;
						canBeHurt = true;
						attackState = AttackState.none;
						cleanerHangTime = fullCleanerHangTime;
						// An empty rectangle takes the glove out of the level until the next
						// swing.
						cleanerGlove.Rec = new Rectangle();
					}
					cleanerGlove.VitalRec = cleanerGlove.Rec;
					break;

				case CleanerState.parry:
					// After a parry the glove flies back toward the boss, speeding up by 13 px per
					// frame, and the collapse starts once it reaches the boss's left edge.
					if (cleanerGlove.RecX < rec.X)
					{
						cleanerOffset += 13;

						cleanerGlove.RecX += (int)cleanerOffset;
					}
					else
					{
						cleanerState = CleanerState.collapse;
						// Zero, so the collapse animation advances on the very next frame.
						frameDelay = 0;
						attackFrame = 0;
						player.hitPauseTimerDelay = 0;
						game.Camera.ShakeCamera(15, 15f, false);
						game.Camera.ZoomCameraDuringHits(15f);
						crowdExcitement = 2f;

						Sound.PlayGlobalSoundEvent("janitor_crowd_cheer");
						Sound.PlaySoundEvent(soundObject, "janitor_attack_cleaner_self_hit");
						Sound.PlaySoundEvent(soundObject, "janitor_stun_start");
					}

					cleanerGlove.VitalRec = cleanerGlove.Rec;
					break;

				case CleanerState.collapse:
					if (frameDelay <= 0)
					{
						// Seven steps of 10 ticks; Draw shows "Cleaner3" at step 0 and "Collapse0"
						// to "Collapse5" after that.
						attackFrame++;
						frameDelay = 10;
						if (attackFrame > 6)
						{
							cleanerState = CleanerState.none;
							bossState = BossState.standing;
							attackCooldown = fullAttackCooldown;
							cleanerCooldown = fullCleanerCooldown;
							canBeHurt = true;
							attackState = AttackState.none;
							cleanerHangTime = fullCleanerHangTime;
							// canBeStunned is turned on only around this call, so a reflected
							// glove is the only way to stun the boss.
							canBeStunned = true;
							Stun(450);
							healthAtStartofCollapse = health;
							canBeStunned = false;
							cleanerGlove.hit = false;
							cleanerGlove.Rec = new Rectangle();
						}
					}
					break;
			}
		}

		public override void TakeHit(int damage, Vector2 kbvel, Rectangle coll, bool crit = false)
		{
			// Outside a stun every hit does 0 damage; the boss either blocks or counters.
			if (!isStunned)
			{
				moveDuringBlock = false;
				damage = 0;
				// A counter that is already running cannot be interrupted, so it still lands even
				// if the player hits during it.
				if (attackState != AttackState.counterAttack)
				{
					if (bossState == BossState.attacking)
					{
						// A hit during an attack cancels it and cuts the cooldown to 36 frames
						// (45% of 80), then gives a 30% chance of an instant counter instead of a
						// block.
						attackCooldown = (int)(fullAttackCooldown * 0.45f);
						StopAttack();
						if (Game1.randomNumberGen.Next(10) < 3)
						{
							StartCounterAttack();
						}
						else
						{
							blocking = true;
						}
					}
					else if (blocking)
					{

						if (Game1.randomNumberGen.Next(10) < 3)
						{
							StartCounterAttack();
						}
						else
						{
							blocking = true;
						}
					}

					else
					{
						blocking = true;
					}

					moveFrame = 0;
					frameDelay = 5;
					if (blocking)
					{
						frameDelay = 8;
						if (blockSoundCooldown <= 0)
						{
							// One chance in eight of the longer ribs line with a 120-frame gap;
							// otherwise the normal block sound, allowed again after 10 frames.
							if (Game1.randomNumberGen.Next(8) == 0)
							{
								PlaySound("janitor_blocking_ribs");
								blockSoundCooldown = 120;
							}
							else
							{
								PlaySound("janitor_blocking");
								blockSoundCooldown = 10;
							}
						}
					}

					if (counterAfterBlock) { frameDelay = 15; }
				}

				// Still shows a damage number, which is 0 here.
				AddDamageNum(damage, coll, crit);
				return;
			}

			ShakeHealthBar();
			// During a stun, hits pass through CalculateDamage and always do at least 1, and each
			// one restarts the flinch; enough damage ends the stun through the check in Move.
			damage = CalculateDamage(damage, 250);
			flinching = true;
			flinchFrame = 0;
			flinchDelay = 5;

			hasBeenHit = true;
			if (damage <= 0) { damage = 1; }
			health -= damage;
			AddDamageNum(damage, coll, crit);
		}

		public override void Draw(SpriteBatch s)
		{
			// Texture keys are a state name plus the current frame; the first matching branch
			// wins, so flinch beats stun, and stun beats block.
			texString = String.Empty;

			if (flinching)
			{
				texString = "Flinch" + flinchFrame;
			}
			else if (isStunned)
			{
				texString = "Stunned" + moveFrame;
			}
			else if (blocking)
			{
				texString = "Block" + moveFrame;
				if (counterAfterBlock) { texString = "Warning" + moveFrame; }
				if (moveDuringBlock) { s.Draw(textures["Dust" + moveFrame], rec, Color.White); }
			}
			else
			{
				switch (bossState)
				{
					case BossState.standing:
					case BossState.moving:
						texString = "Hop" + moveFrame;
						break;
					case BossState.attacking:
						string gs = "Punch10";
						switch (attackState)
						{
							case AttackState.cleaner:
								switch (cleanerState)
								{
									case CleanerState.windUp:
										texString = "Windup" + attackFrame;
										break;
									case CleanerState.swing:
									case CleanerState.parry:
									case CleanerState.retract:
										texString = "Cleaner" + attackFrame;
										break;
									case CleanerState.collapse:
										texString = "Collapse" + (attackFrame - 1);
										if (attackFrame == 0) { texString = "Cleaner3"; }
										break;

								}
								break;

							case AttackState.jab:
								texString = "Punch1" + attackFrame;
								gs = "Punch1" + ghostFrame;
								break;

							case AttackState.cross:
							case AttackState.counterAttack:
								texString = "Punch2" + attackFrame;
								gs = "Punch2" + ghostFrame;
								break;

							case AttackState.uppercut:
								texString = "Punch3" + attackFrame;
								gs = "Punch3" + ghostFrame;
								break;
						}
						// While the punch has not started, a half-transparent "ghost" of the
						// telegraph frame is drawn under the boss.
						if (attackFrame == 0 && ghostFrame < 4 && attackState != AttackState.cleaner) { s.Draw(textures[gs], rec, Color.White * 0.5f); }
						break;
				}
			}

			// A missing key skips the body sprite for that frame rather than throwing.
			try { s.Draw(textures[texString], rec, Color.White); } catch (KeyNotFoundException) { } 

			if (attackState == AttackState.cleaner)
			{
				if (cleanerState == CleanerState.swing ||
					cleanerState == CleanerState.retract ||
					cleanerState == CleanerState.parry ||
					(cleanerState == CleanerState.collapse && attackFrame == 0))
				{
					string Ts = "Arm";
					string Gs = "FistPulse" + fistPulseFrame;
					if (cleanerState == CleanerState.parry || cleanerState == CleanerState.collapse) { Ts = "ArmDamaged"; Gs = "GloveDamaged"; }

					int distOfTexture = 46;
					// tempX is the gap from the glove's right edge to 162 px left of vitalRec.X;
					// the arm is built from 46 px tiles across it. Example: tempX 300 gives 6
					// tiles (276 px) plus a 24 px remainder piece.
					int tempX = (vitalRec.X-26-136) - (cleanerGlove.Rec.X + cleanerGlove.Rec.Width);

					float remainder = tempX % 46;

					s.Draw(textures[Gs], cleanerGlove.Rec, Color.White);

					// Draw also limits the glove's X to 1578.
					if (cleanerGlove.Rec.X > 1578)
					{
						cleanerGlove.RecX = 1578;
					}

					if (Ts == "Arm")
					{
						for (int i = 0; i < tempX / 46; i++)
						{
							// A 1 px wide column of the Cleaner3 sheet is stretched into each 46
							// px tile; the extra pixel and the −1 shift make neighbouring tiles
							// overlap by one pixel.
							s.Draw(textures["Cleaner3"], new Rectangle(cleanerGlove.Rec.X + cleanerGlove.Rec.Width + (distOfTexture * i) - 1, cleanerGlove.RecY + 63, distOfTexture + 1, cleanerGlove.Rec.Height), new Rectangle(280, 240, 1, cleanerGlove.Rec.Height), Color.White);
						}
						s.Draw(textures["Cleaner3"], new Rectangle(cleanerGlove.Rec.X + cleanerGlove.Rec.Width + (distOfTexture * (tempX / 46)), cleanerGlove.Rec.Y, (int)(remainder + 1), cleanerGlove.Rec.Height), new Rectangle(280, 177, 1, cleanerGlove.Rec.Height), Color.White);

					}
					else
					{
						for (int i = 0; i < tempX / 46; i++)
						{
							s.Draw(textures[Ts], new Rectangle(cleanerGlove.Rec.X + cleanerGlove.Rec.Width + (distOfTexture * i) - 1, cleanerGlove.RecY, (distOfTexture + 3), cleanerGlove.Rec.Height), Color.White);
						}
						s.Draw(textures[Ts], new Rectangle(cleanerGlove.Rec.X + cleanerGlove.Rec.Width + (distOfTexture * (tempX / 46)), cleanerGlove.RecY, (int)(remainder + 2), cleanerGlove.Rec.Height), Color.White);
					}

					// The launch effect shows only on the first swing frames (attackFrame 0 to 2).
					if (cleanerState == CleanerState.swing && attackFrame < 3)
					{
						s.Draw(textures["CleanerFX" + attackFrame], rec, Color.White);
					}
				}
			}
		}

		public void StopAttack()
		{
			attackState = AttackState.none;
			attackFrame = 0;
			bossState = BossState.standing;
		}

		public bool KeepDistanceFromPlayer()
		{
			// The boss's centre as a fraction of a 1950 px span starting at x 100: a centre at
			// 1000 gives 0.46, so it may back up; at 1200 it gives 0.56, so it stands its ground.
			float leftBoundaryMod = vitalRec.Center.X - 100;
			leftBoundaryMod /= 1950;

			// Under 290 px it backs up and over 350 px it closes in, each after the 10-frame
			// delay; between these it stays put and the delay is reset.
			if (Math.Abs(distanceFromPlayer) < 290 && leftBoundaryMod < 0.5f)
			{
				backUpDelayTimer--;
				if (backUpDelayTimer <= 0)
				{
					BackUp();
					return true;
				}
			}

			else if (Math.Abs(distanceFromPlayer) > 350f)
			{
				backUpDelayTimer--;
				if (backUpDelayTimer <= 0)
				{
					MoveCloser();
					return false;
				}
			}
			else { backUpDelayTimer = 10; }

			return true;
		}

		public void MoveCloser()
		{
			bossState = BossState.moving;

			if (tauntCooldown > 0)
			{
				tauntCooldown--;
			}
			if(tauntCooldown <= 0)
			{
				PlaySound("janitor_mid_fight_taunt");
				tauntCooldown = Game1.randomNumberGen.Next(minTauntCooldown, maxTauntCooldown);
			}

			// This speed stays in effect afterward, so BackUp also moves at 6 after the first
			// approach instead of the starting 4.
			moveSpeed = 6;
			// Steps only on hop frames 0, 4, 5 and 9, so movement comes in bursts that follow the
			// hop animation.
			if (moveFrame == 0 || moveFrame == 9 || moveFrame == 5 || moveFrame == 4)
			{
				// The Boss is facing the right direction
				if (facingRight == false && VitalRecX - moveSpeed > boundaries[0].RecX + boundaries[0].RecWidth)
				{
					position.X -= moveSpeed;
				}
				else if (facingRight == true && VitalRecX + VitalRecWidth + moveSpeed < boundaries[1].RecX)
				{

					position.X += moveSpeed;
				}
			}
		}

		public void BackUp()
		{
			bossState = BossState.moving;

			if (moveFrame == 0 || moveFrame == 9 || moveFrame == 5 || moveFrame == 4)
			{
				// The Boss is facing the right direction
				if (facingRight == true && VitalRecX - moveSpeed > boundaries[0].RecX + boundaries[0].RecWidth)
				{
					position.X -= moveSpeed;
				}
				else if (facingRight == false && VitalRecX + VitalRecWidth + moveSpeed < boundaries[1].RecX)
				{

					position.X += moveSpeed;
				}
			}
		}

		public void CutsceneStand()
		{
			// Runs the hop loop on its own, with no AI, so a cutscene can keep the boss animating.
			bossState = BossState.standing;
			frameDelay--;

			if (frameDelay <= 0)
			{
				moveFrame++;
				frameDelay = 5;
				if (moveFrame > 9) { moveFrame = 0; }
			}
		}

		public void CutsceneStunned()
		{
			flinching = false;
			// Forces the stunned pose and plays the same 3-frame, 10-tick loop as the stun branch
			// in Move, without any stun timer or round-end check.
			isStunned = true;

			//Handles the drawing of the stunned boss
			frameDelay--;

			if (frameDelay <= 0)
			{
				frameDelay = 10;

				//Flicker through the drawings
				moveFrame++;
				if (moveFrame > 2)
				{
					moveFrame = 0;
				}
			}
		}

		public override void DrawHud(SpriteBatch s)
		{
			base.DrawHud(s);
		}
	}
}
