/*
 * A flying textbook enemy that steers as a wandering flock member until it turns hostile, then
 * homes in on the player's body centre. Each update the base class moves it, then this class
 * advances a four-frame flap, applies contact damage and realigns its hit and death boxes to the
 * moved sprite. Its sprite row is picked once at random, and the column depends on facing and
 * whether it is knocked back or stunned. On death it spawns smoke and drops money, health and, for
 * the chapter 4 tier, one or two Holy Water items.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class TextbookBat : SteeringEnemy
    {
        /// <summary>
        /// Sprite sheet row, 0 or 1, chosen once at construction so each bat keeps one cover for
        /// its whole life.
        /// </summary>
        private int textbookType;
        /// <summary>
        /// Contact damage passed to CheckWalkCollisions on every update where the bat is neither
        /// respawning nor stunned.
        /// </summary>
        private int damage = 20;
        public TextbookBat(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Rectangle bound, bool dangerousWhileNotHostile = false, EnemyLevel lv = EnemyLevel.basic) : base(pos, type, g, ref play, cur, bound)
        {
            this.maxSpeed = 75;
            this.maxForce = 75;
            this.mass = 0.8f;

            this.wanderAng = 0;
            this.wanderRad = 2;
            this.wanderDist = 15;
            this.wanderMax = 20;

            // Only basic and ch4Tier1 set stats here; any other level keeps whatever the base
            // constructor left.
            if (lv == EnemyLevel.basic)
            {
                this.health = 90;
                this.maxHealth = 90;
                this.level = 3;
                this.experienceGiven = 8;
                this.tolerance = 8;
                this.maxHealthDrop = 5;
                this.moneyToDrop = 0.04f;
            }

            if (lv == EnemyLevel.ch4Tier1)
            {
                this.health = 15900;
                this.maxHealth = 15900;
                this.level = 32;
                this.experienceGiven = 500;
                this.tolerance = 300;
                this.maxHealthDrop = 25;
                this.moneyToDrop = 1.04f;
            }

            // The size matches one 233x158 sheet frame, so drawing into rec shows the frame
            // unscaled.
            this.rec = new Rectangle((int)position.X, (int)position.Y, 233, 158);
            this.vitalRec = new Rectangle(this.rec.X + 40, this.rec.Y, 70, 100);
            this.UpdateNameAndLevelString();

            textbookType = Game1.randomNumberGen.Next(2);
            this.enemyLevel = lv;
        }

        /// <summary>
        /// Facing left uses columns 0-3 for flapping and column 9 for the hurt pose; facing right
        /// uses columns 4-7 and column 8. For example, facing right with moveFrame 2 gives x =
        /// 233*2 + 233*4 = 1398.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            if (facingRight == false)
            {
                if (knockedBack == true || isStunned == true)
                   return new Rectangle(233 * 9, 158 * textbookType, 233, 158);
                else
                    return new Rectangle(233 * moveFrame, 158 * textbookType, 233, 158);
            }
            else
            {
                if (knockedBack == true || isStunned == true)
                    return new Rectangle(233 * 8, 158 * textbookType, 233, 158);
                else
                    return new Rectangle(233 * moveFrame + 233 * 4, 158 * textbookType, 233, 158);
            }
        }

        public override void PlaySoundWhenHitPlayer()
        {
            base.PlaySoundWhenHitPlayer();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);

            if (respawning == false && isStunned == false)
            {
                // Counts down once per update; every 5 updates the frame advances, so the
                // four-frame cycle lasts 20 updates.
                frameDelay--;
                if (frameDelay <= 0)
                {
                    frameDelay = 5;
                    moveFrame++;
                }

                if (moveFrame > 3)
                    moveFrame = 0;

                // These are reset on every update, so changes made elsewhere to the wander radius,
                // distance or limit only last one frame.
                wanderRad = 2;
                wanderDist = 15;
                wanderMax = 20;

                // Passes the contact damage and a knockback of (5, -5) for this frame's player
                // check.
                CheckWalkCollisions(damage, new Vector2(5f, -5f));
            }

            // This runs after base.Update has moved rec, so the offsets of 80 and 25 replace the
            // constructor's 40 and 0 and keep the body box on the sprite.
            vitalRec.X = rec.X + 80;
            vitalRec.Y = rec.Y + 25;
            // The death smoke in IsDead is placed at deathRec, so it has to follow the body box.
            deathRec = vitalRec;
        }

        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType,
            AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
        }

        public override void Draw(SpriteBatch s)
        {
            s.Draw(game.EnemySpriteSheets[name], rec, GetSourceRectangle(moveFrame), Color.White * alpha);

            // Above half health green stays 1 and red rises, e.g. 60 of 90 gives red = 1 - 0.667 =
            // 0.333. At half or below red is 1 and green falls, e.g. 30 of 90 gives green = 30/45
            // = 0.667.
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 20;
                healthBarRec.Y = vitalRec.Y - 18;
                if (health > maxHealth / 2)
                {
                    this.greenColor = 1;
                    this.redColor = 1 - ((float)health / (float)maxHealth);
                }
                else
                {
                    this.redColor = 1;
                    this.greenColor = (((float)health) / (((float)maxHealth) / 2));
                }
            }

            DrawStun(s);
            DrawPoison(s);
        }

        /// <summary>
        /// While calm, the force is wander and boundary pull weighted 5 each plus separation at
        /// distance 50. Once hostile, wander and boundary are dropped for a weighted seek toward
        /// the centre of the player's VitalRec.
        /// </summary>
        public override Vector2 calcSteeringForce()
        {
            Vector2 force = new Vector2();
            if (hostile == false)
            {
                force = force + Wander() * 5;
                force = force + CheckBoundaries() * 5;
                force = force + calcSeparation(50);
            }
            else
            {
                force = force + Seek(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y)) * 5;
                force = force + calcSeparation(50);
            }
            
            return force;
        }

        /// <summary>
        /// When hostile the offset is measured from the bat's body centre rather than its position,
        /// so the body itself is aimed at the player. The result is desired minus current velocity:
        /// a target to the right with velocity (25,0) gives (75,0) - (25,0) = (50,0).
        /// </summary>
        public override Vector2 Seek(Vector2 targetPos)
        {
            Vector2 desiredVelocity = new Vector2();
            if (hostile == false)
            {
                desiredVelocity = targetPos - new Vector2(this.position.X, this.position.Y);
            }
            else
            {
                desiredVelocity = targetPos - new Vector2(this.vitalRec.Center.X, this.vitalRec.Center.Y);
            }
            
            // A zero vector is skipped because normalizing it would yield NaN components that
            // would spread into the velocity.
            if (desiredVelocity != Vector2.Zero)
            {
                desiredVelocity.Normalize();
            }

            desiredVelocity *= this.maxSpeed;

            return (desiredVelocity - this.velocity);
        }

        /// <summary>
        /// Loot, smoke and sound all fire in the same call that first reports death, before dead is
        /// set.
        /// </summary>
        public override bool IsDead()
        {
            if (health <= 0)
            {
                DropItem();
                DropMoney();
                DropHealth();
                Chapter.effectsManager.AddSmokePoof(deathRec, 1, null);
                Sound.PlayRandomRegularPoof(soundObject);
                dead = true;
                return true;
            }
            else
                return false;
        }

        public override void DropItem()
        {
            base.DropItem();

            // At zero health or below the roll is 0-100, so 50 of 101 values pass. Otherwise
            // chance is fixed at 15, which always passes.
            int chance = 0;
            if (health <= 0)
            {
                chance = Game1.randomNumberGen.Next(0, 101);
            }
            else
            {
                chance = 15;
            }
            if (chance < 50)
            {
                // Only the chapter 4 tier adds extra loot: Next(1, 3) yields 1 or 2 Holy Water
                // drops at the sprite centre.
                if (enemyLevel == EnemyLevel.ch4Tier1)
                {
                    int amount = Game1.randomNumberGen.Next(1, 3);
                    for (int i = 0; i < amount; i++)
                    {
                        currentMap.Drops.Add(new EnemyDrop("Holy Water", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                    }
                }
            }
        }
    }
}
