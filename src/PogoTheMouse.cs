/*
 * A hopping enemy that moves only by jumping and switches from random hops to chasing and slam
 * attacks once it has been hit. Update runs Move each tick; Move chooses MoveRandomly,
 * MoveTowardPlayer or Attack from hostility and the distance to the player. Each hop runs through
 * MovementState (startingJump, inAir, landing, none), and each slam runs through AttackState in
 * the same way. The overridden LandOnPlatform is what ends the airborne phase of both and spawns a
 * pooled poison puddle after a slam. GetSourceRectangle reads these states to pick sprite frames,
 * and DropItem rolls loot on defeat.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using static CynoNix.AttackType;

namespace CynoNix
{
	public class PogoTheMouse : Enemy
	{


		/// <summary>
		/// Phase of an ordinary hop; none means grounded and ready, which Move and MoveRandomly
		/// need before starting a new hop or an attack.
		/// </summary>
		public enum MovementState { none, startingJump, inAir, landing }
		public MovementState movementState;
		/// <summary>
		/// Phase of the slam attack, driven by Attack and ended by LandOnPlatform.
		/// </summary>
		public enum AttackState { none, startingJump, inAir, landing }
		public AttackState attackState;

		/// <summary>
		/// Negative vertical launch speed for hops, rolled once per mouse in the constructor;
		/// Next(-16, -10) gives -16 to -11.
		/// </summary>
		int jumpheight;
		int attackDamage = 30;
		/// <summary>
		/// Rolled from 350 to 699, so different mice begin slamming at different ranges.
		/// </summary>
		int distanceToStartAttack;
		/// <summary>
		/// Used both as the puddle's poison time and as the poison time passed with a direct slam
		/// hit.
		/// </summary>
		int poisonTime = 240;
		/// <summary>
		/// Ten reusable puddles; a landing takes the first dead one, and if none is dead no puddle
		/// appears.
		/// </summary>
		List<PoisonPuddle> poisonPuddlePool;
		int puddleActiveTime = 120;
		int poisonDamage = 100;
		int chanceToPoisonOnAttack = 33;

		/// <summary>
		/// The base is always built at EnemyLevel.ten, and enemyLevel is then overwritten with lv;
		/// any level not listed below keeps the base stats, and attackDamage stays at 30 if the
		/// branch does not set it, as in level five.
		/// </summary>
		public PogoTheMouse(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic) : base(pos, type, g, ref play, cur, EnemyLevel.ten)
		{

			enemyLevel = lv;

			if (lv == EnemyLevel.basic)
			{
				health = 4300;
				maxHealth = 4300;
				level = 24;
				experienceGiven = 800;
				tolerance = 190;
				maxHealthDrop = 15;
				moneyToDrop = 1.05f;
				attackDamage = 300;

			}
			else if (lv == EnemyLevel.medium)
			{
				health = 7000;
				maxHealth = 7000;
				level = 26;
				experienceGiven = 950;
				tolerance = 220;
				maxHealthDrop = 25;
				moneyToDrop = 1.05f;
				attackDamage = 450;


			}
			//Five
			else if (lv == EnemyLevel.five)
			{
				health = 80;
				maxHealth = 80;
				level = 5;
				experienceGiven = 5;
				tolerance = 8;
				maxHealthDrop = 5;
				moneyToDrop = 0.05f;
			}
			//Fifteen
			else if (lv == EnemyLevel.fifteen)
			{
				health = 2900;
				maxHealth = 2900;
				level = 15;
				experienceGiven = 95;
				maxHealthDrop = 12;
				moneyToDrop = 0.15f;
				tolerance = 60;
				attackDamage = 150;
			}
			//Twenty five
			else if (lv == EnemyLevel.twentyFive)
			{
				health = 4900;
				maxHealth = 4900;
				level = 25;
				experienceGiven = 95;
				maxHealthDrop = 15;
				moneyToDrop = 0.15f;
				tolerance = 160;
				attackDamage = 450;
			}

			fullAttackCooldown = 180;
			distanceFromFeetToBottomOfRectangle = 10;
			UpdateNameAndLevelString();
			// The 370 by 253 size matches one cell of the sprite sheet used in GetSourceRectangle.
			rec = new Rectangle((int)position.X, (int)position.Y, 370, 253);
			currentlyInMoveState = false;
			enemySpeed = 3;
			vitalRec = new Rectangle(rec.X + 105, rec.Y + 124, 67, 137);
			distanceToStartAttack = Game1.randomNumberGen.Next(350, 700);

			poisonPuddlePool = new List<PoisonPuddle>();
			for (int i = 0; i < 10; i++)
			{
				poisonPuddlePool.Add(new PoisonPuddle());
			}

			attackRec = new Rectangle(0, 0, vitalRec.Width, 50);
			rectanglePaddingLeftRight = 60;
			jumpheight = Game1.randomNumberGen.Next(-16, -10);
		}

		/// <summary>
		/// The sheet uses 370-wide columns and 253-tall rows: row 0 standing, row 1 moving, row 2
		/// attacking. Column 0 is the landing pose, column 1 the jump windup, and columns from 2 on
		/// are frames, so moveFrame 3 gives x = 740 + 1110 = 1850.
		/// </summary>
		public override Rectangle GetSourceRectangle(int frame)
		{
			// Stunned or knocked back always shows column 7 of the first row (x = 2590).
			if (isStunned || knockedBack)
			{
				return new Rectangle(740 + 5 * 370, 0, 370, 253);
			}

			switch(enemyState)
			{
				case EnemyState.standing:
					if (movementState == MovementState.landing) return new Rectangle(0, 0, 370, 253);
					if (movementState == MovementState.startingJump) return new Rectangle(370, 0, 370, 253);
					return new Rectangle(740 + moveFrame * 370, 0, 370, 253);

				case EnemyState.moving:
					if (movementState == MovementState.landing) return new Rectangle(0, 253, 370, 253);
					if (movementState == MovementState.startingJump) return new Rectangle(370, 253, 370, 253);
					return new Rectangle(740 + moveFrame * 370, 253, 370, 253);

				case EnemyState.attacking:
					if (attackState == AttackState.landing) return new Rectangle(0, 506, 370, 253);
					if (attackState == AttackState.startingJump) return new Rectangle(370, 506, 370, 253);
					return new Rectangle(740 + attackFrame * 370, 506, 370, 253);

				default:
					return new Rectangle(0, 0, 0, 0);

			}
		}

		public override void Update(int mapwidth)
		{
			base.Update(mapwidth);
			// The base update still runs, but all behaviour is frozen while respawning, stunned or
			// in hit pause.
			if (respawning || isStunned || hitPauseTimer > 0)
				return;

			if (hostile)
			{
				attackCooldown--;
			}
			Move(mapwidth);
		}

		public void JumpMove(Vector2 vel)
		{
			velocity = vel;
			movementState = MovementState.inAir;
		}

		/// <summary>
		/// Holds the windup pose until UpdateAnimation returns true, then resets the frame counters
		/// and launches.
		/// </summary>
		public void StartJump(Vector2 vel)
		{
			if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 0))
			{
				moveFrame = 0;
				frameDelay = 5;
				JumpMove(vel);
			}
		}

		/// <summary>
		/// Returning to none is what lets the next hop or an attack begin.
		/// </summary>
		public void Land()
		{

			if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 0))
			{
				moveFrame = 0;
				frameDelay = 5;
				movementState = MovementState.none;
			}
		}

		public void MoveRandomly(int mapWidth)
		{
			// A new direction and duration (10 to 199 ticks) are rolled only when the previous
			// move state has ended.
			if (!currentlyInMoveState)
			{
				moveState = Game1.randomNumberGen.Next(0, 3);
				moveTimer = Game1.randomNumberGen.Next(10, 200);
			}



			switch (moveState)
			{
				//Still
				case 0:
					// A new hop starts either when the move state was just rolled or when the
					// previous hop has fully landed, so hops repeat back to back for the length of
					// the timer.
					if (!currentlyInMoveState || movementState == MovementState.none)
					{
						movementState = MovementState.startingJump;
						PlaySound("pogo_jump_normal");
						moveFrame = 0;
					}
					enemyState = EnemyState.standing;
					currentlyInMoveState = true;
					DoMovement(true);



					break;
				//right
				case 1:
					if (!currentlyInMoveState || movementState == MovementState.none)
					{
						movementState = MovementState.startingJump;
						PlaySound("pogo_jump_normal");
						moveFrame = 0;
					}
					currentlyInMoveState = true;
					enemyState = EnemyState.moving;
					facingRight = true;

					DoMovement(true);



					break;
				//Left
				case 2:
					if (!currentlyInMoveState || movementState == MovementState.none)
					{
						movementState = MovementState.startingJump;
						PlaySound("pogo_jump_normal");
						moveFrame = 0;
					}
					currentlyInMoveState = true;
					enemyState = EnemyState.moving;
					facingRight = false;

					DoMovement(false);

					break;

			}
			moveTimer--;


			// The state is released only once grounded, so a new direction is never rolled
			// mid-jump.
			if (moveTimer <= 0 && movementState == MovementState.none)
			{
				currentlyInMoveState = false;
			}


		}

		public void DoMovement(bool right)
		{
			switch (movementState)
			{
				case MovementState.startingJump:

					if (enemyState == EnemyState.moving)
					{
						StartJump(new Vector2((right ? enemySpeed : -enemySpeed), jumpheight));
					}
					else StartJump(new Vector2(0, jumpheight));

					break;

				// While hostile and within 1200 pixels the mouse keeps turning toward the player
				// in the air.
				case MovementState.inAir:

					if (hostile)
					{
						if (Vector2.Distance(player.VitalRec.Center.ToVector2(), vitalRec.Center.ToVector2()) <= 1200)
						{
							FacePlayer();
						}
					}

					// Airborne frames: frame 0 lasts while frameDelay (5 from StartJump) counts
					// down, frame 1 is held until the vertical speed is under 1 (the apex), frame
					// 2 lasts 5 ticks, frame 3 lasts 3 ticks, and frame 4 is held until landing.
					if (moveFrame == 0)
					{
						frameDelay--;
						if(frameDelay <= 0)
						{
							moveFrame = 1;
						}
					}	
					else if(moveFrame == 1)
					{
						if(moveFrame == 1 && Math.Abs(velocity.Y) < 1)
						{
							moveFrame = 2;
							frameDelay = 5;
						}
					}
					else if(moveFrame == 2)
					{
						frameDelay--;
						if (frameDelay <= 0)
						{
							moveFrame = 3;
							frameDelay = 3;
						}
					}
					else if (moveFrame == 3)
					{
						frameDelay--;
						if (frameDelay <= 0)
						{
							moveFrame = 4;
						}
					}
					break;
				case MovementState.landing:
					Land();
					break;
			}
		}

		/// <summary>
		/// Touching ground ends the airborne phase of whichever move is running. A phase counts as
		/// airborne when it is inAir, or when it is in any non-idle phase while no platform is set.
		/// </summary>
		public override void LandOnPlatform()
		{
			base.LandOnPlatform();
			if (enemyState == EnemyState.attacking)
			{
				if ((currentPlat == null && attackState != AttackState.none) || attackState == AttackState.inAir)
				{
					PlaySound("pogo_attack_land");
					attackState = AttackState.landing;
					velocity = Vector2.Zero;

					// Only one puddle is spawned per slam: the loop returns after the first dead
					// puddle. It is placed 84 px left of the body centre and 88 px above the
					// bottom of the sprite rectangle.
					foreach (PoisonPuddle p in poisonPuddlePool)
					{
						if (p.dead == true)
						{
							p.Setup((int)vitalRec.Center.X - 84, rec.Y + rec.Height - 88, poisonTime, game.EnemySpriteSheets["poison puddle"], puddleActiveTime, poisonDamage, level);
							currentMap.Projectiles.Add(p);
							return;
						}
					}
				}
			}
			else if ((currentPlat == null && movementState != MovementState.none) || movementState == MovementState.inAir)
			{
				PlaySound("pogo_land_normal");
				movementState = MovementState.landing;
				velocity = Vector2.Zero;
			}
		}

		/// <summary>
		/// Starts a new hop facing the player only when grounded; a hop already under way is simply
		/// continued.
		/// </summary>
		public override void MoveTowardPlayer(int mapWidth)
		{
			base.MoveTowardPlayer(mapWidth);

			if (movementState == MovementState.none)
			{
				movementState = MovementState.startingJump;
				PlaySound("pogo_jump_normal");
				moveFrame = 0;
				FacePlayer();
			}
			DoMovement(facingRight);
		}

		public override void Move(int mapWidth)
		{
			base.Move(mapWidth);
			if (isStunned || knockedBack)
				return;

			float distFromPlayerCenterToSelf = Vector2.Distance(player.VitalRec.Center.ToVector2(), vitalRec.Center.ToVector2());

			// Non-hostile mice, or hostile ones more than 1200 px away, wander.
			if ((!hostile || distFromPlayerCenterToSelf > 1200))
			{
				MoveRandomly(mapWidth);
			}
			else if (hostile && distFromPlayerCenterToSelf <= 1200)
			{
				// Chases while farther than distanceToStartAttack and not already attacking, and
				// always finishes a hop in progress. With a range of 500, a player at 800 px is
				// chased; at 400 px the slam starts once the mouse has landed.
				if ((distFromPlayerCenterToSelf > distanceToStartAttack && !knockedBack && enemyState != EnemyState.attacking) || movementState != MovementState.none)
				{
					MoveTowardPlayer(mapWidth);
				}
				else
				{
					// Attack is called every tick while grounded, including ticks where the attack
					// is already running; the jump sound plays only on the first of them.
					if (movementState == MovementState.none)
					{
						if (enemyState != EnemyState.attacking)
						{
							PlaySound("pogo_attack_jump");
							attackState = AttackState.startingJump;
						}

						Attack(attackDamage);
					}
				}
			}
		}

		public override void UpdateRectangles()
		{
			base.UpdateRectangles();

			// The body hitbox is shifted 16 px depending on facing, and deathRec follows it.
			if (facingRight)
			{
				vitalRec.X = rec.X + 158;
			}
			else
			{
				vitalRec.X = rec.X + 142;
			}
			vitalRec.Y = rec.Y + 40;

			deathRec = vitalRec;
		}

		/// <summary>
		/// Runs one tick of the slam. It starts the windup when not yet attacking and advances the
		/// attack phase; the landing phase is entered from LandOnPlatform.
		/// </summary>
		public override void Attack(int damage, Vector2 kb = new Vector2())
		{
			base.Attack(damage, kb);

			if(enemyState != EnemyState.attacking)
			{
				FacePlayer();
				attackFrame = 0;
				frameDelay = 7;
				attackState = AttackState.startingJump;
			}
			enemyState = EnemyState.attacking;

			switch (attackState)
			{
				case AttackState.startingJump:
					if (HelperMethods.UpdateAnimation(ref frameDelay, 7, ref attackFrame, 0))
					{
						attackFrame = 0;
						frameDelay = 5;
						// Launches at -22, higher than any ordinary hop (-11 to -16), moving
						// enemySpeed horizontally toward the facing.
						velocity = new Vector2((facingRight ? enemySpeed : -enemySpeed), -22);
						attackState = AttackState.inAir;
					}
					break;
				case AttackState.inAir:
					if(attackFrame == 0)
					{
						frameDelay--;
						if(frameDelay <= 0)
						{
							attackFrame = 1;
						}
					}
					else if(attackFrame == 1)
					{
						// Near the apex (vertical speed under 2) the mouse hangs for 10 ticks.
						// After frames 2 and 3 it adds 16 to its downward speed to slam.
						if (attackFrame == 1 && Math.Abs(velocity.Y) < 2)
						{
							PlaySound("pogo_attack_fall");
							attackFrame = 2;
							frameDelay = 3;
							hangInAirTime = 10;
						}
					}
					else if (attackFrame == 2)
					{
						frameDelay--;
						if (frameDelay <= 0)
						{
							attackFrame = 3;
							frameDelay = 5;
						}
					}
					else if (attackFrame == 3)
					{
						frameDelay--;
						if (frameDelay <= 0)
						{
							attackFrame = 4;
							velocity.Y += 16;
						}
					}

					// The hitbox exists only while falling faster than 5. It is a 50 px strip at
					// the bottom of the sprite, as wide as the body, and it knocks the player 10
					// px away from the mouse's side and 5 up, with a 33 percent poison chance.
					if(velocity.Y > 5)
					{
						attackRec = new Rectangle(vitalRec.X, rec.Y + rec.Height - 50, vitalRec.Width, 50);
						CheckHitPlayer(attackRec, attackDamage, level, new Vector2((player.VitalRec.Center.X < vitalRec.Center.X) ? -10 : 10, -5), 3, 3, 3, 3, 4, 0, poisonTime, 0, 0, chanceToPoisonOnAttack);
					}

					break;
				case AttackState.landing:
					if (HelperMethods.UpdateAnimation(ref frameDelay, 7, ref attackFrame, 0))
					{
						attackFrame = 0;
						frameDelay = 7;
						attackState = AttackState.none;
						enemyState = EnemyState.standing;
					}
					break;

			}
			// Any tick that ends with no attack phase returns the mouse to standing.
			if (attackState == AttackState.none)
			{
				attackFrame = 0;
				frameDelay = 5;
				attackState = AttackState.none;
				enemyState = EnemyState.standing;
			}
			// Keeps MoveRandomly from rolling a fresh direction right after an attack.
			currentlyInMoveState = true;

			// Knockback cancels the slam and clears the hitbox, in the same way as StopAttack.
			if (knockedBack)
			{
				attackFrame = 0;
				attackState = AttackState.none;
				enemyState = EnemyState.standing;
				currentlyInMoveState = false;
				attackRec = new Rectangle(0, 0, 0, 0);
			}
		}

		public override void StopAttack()
		{
			base.StopAttack();
			attackFrame = 0;
			attackState = AttackState.none;
			enemyState = EnemyState.standing;
			currentlyInMoveState = false;
			attackRec = new Rectangle(0, 0, 0, 0);
		}

		public override void DrawHealthBar(SpriteBatch s)
		{
			// The bar is drawn only once the mouse has been damaged.
			if (health < maxHealth)
			{
				healthBoxRec.Y = vitalRec.Y - 50;
				healthBarRec.Y = vitalRec.Y - 48;

				s.Draw(healthBack, healthBoxRec, Color.White);
				// Above half health green stays at 1 and red rises. Below half red is 1 and green
				// falls. With 4300 max, 3225 health gives red 0.25, and 1075 gives green 0.5.
				if (health > maxHealth / 2)
				{
					greenColor = 1;
					redColor = 1 - (float)health / (float)maxHealth;
				}
				else
				{
					redColor = 1;
					greenColor = (float)health / ((float)maxHealth / 2f);
				}
				s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));
				s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * 0.4f);
				float strSizeX = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
				// Centres the name and level text 27 px above the bar box.
				Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - strSizeX / 2), (healthBoxRec.Y - 25 - 2), Color.Black, Color.White);
			}

		}

		public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackTypes skillType, RangedOrMelee meleeOrRanged, bool crit = false)
		{
			base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
			// Only the first hit sets the 120-tick cooldown; later hits leave it running.
			if (!hostile)
			{
				attackCooldown = 120;
				hostile = true;
			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);
		}

		public override void DropItem()
		{
			base.DropItem();
			// A living mouse uses 15, which skips the gear roll but still passes the ingredient
			// roll. On death, 0 to 100 is rolled, so gear drops on 0 or 1 (2 in 101).
			int rand = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
			if (rand < 2)
			{
				int r = Game1.randomNumberGen.Next(4);
				if (r == 0)
				{
					currentMap.Drops.Add(new EnemyDrop(new PersonalSatelliteDish(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
				}

				else if (r == 1)
				{
					currentMap.Drops.Add(new EnemyDrop(new RobotSuit(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
				}
				else if (r == 2)
				{
					currentMap.Drops.Add(new EnemyDrop(new RobotHands(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
				}
				else
				{
					currentMap.Drops.Add(new EnemyDrop(new SpaceHelmet(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
				}
				// After a gear drop the ingredient chance is rolled again.
				rand = Game1.randomNumberGen.Next(0, 101);
			}



			// Ingredients drop on 0 to 74. The third case drops both kinds.
			if (rand < 75)
			{
				switch (Game1.randomNumberGen.Next(3))
				{
					case 0:
						currentMap.Drops.Add(new EnemyDrop("Rat Poison", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
						break;
					case 1:
						currentMap.Drops.Add(new EnemyDrop("Various Pills", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
						break;
					case 2:
						currentMap.Drops.Add(new EnemyDrop("Various Pills", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
						currentMap.Drops.Add(new EnemyDrop("Rat Poison", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));

						break;
				}
			}

			if(currentMap is Biology101)
			{
				// Next is called again on every pass, so the bound changes each time. The first
				// pass always runs, so one to three organs drop.
				for(int i = 0; i < Game1.randomNumberGen.Next(1, 4); i++)
				{
					currentMap.Drops.Add(new EnemyDrop("Miscellaneous Organs", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
				}
			}
		}
	}
}
