/*
 * Drives a flying enemy whose stats are fixed by its tier in the constructor and whose movement
 * comes from the steering base class through calcSteeringForce and Seek. Each Update runs the base
 * update, then advances the body and wand animations, a bobbing offset and an attack cooldown that
 * fires an orb from the wand toward the player's vital centre once hostile. Every orb goes into
 * the map's projectile list and into a private list, so the enemy can mark its own orbs dead when
 * its health reaches zero. Both UpdateRectangles and Draw reposition wandRec, so a shot starts
 * from wherever the last of them left it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class PharaohBat : SteeringEnemy
    {
        /// <summary>
        /// Orb damage; the level five tier never overwrites it, so those orbs deal 20.
        /// </summary>
        private int damage = 20;

        bool dangerousWhileNotHostile;

        Rectangle wandRec;

        /// <summary>
        /// Only the basic tier sets the stun values; every other tier passes 0 for both to each
        /// orb.
        /// </summary>
        int stunLength;
        int stunChance;
        int wandFrame;
        int wandDelay;
        /// <summary>
        /// Frames left on the shooting wand pose; it is set to 10 per shot and counts down in
        /// Update.
        /// </summary>
        int shootTimer;

        List<Projectile> shots;

        bool shooting;

        /// <summary>
        /// v1 is the bob speed, y1 the accumulated bob offset and up1 the current phase; y1 shifts
        /// both the drawn wand and each orb's spawn height.
        /// </summary>
        float v1;
        float y1;
        bool up1;

        public PharaohBat(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Rectangle bound, bool dangerousWhileNotHostile = false, Enemy.EnemyLevel lv = Enemy.EnemyLevel.basic) : base(pos, type, g, ref play, cur, bound)
        {
            shots = new List<Projectile>();

            maxSpeed = 75;
            maxForce = 75;

            mass = 0.8f;

            wanderAng = 0;
            wanderRad = 2;
            wanderDist = 15;
            wanderMax = 20;

            enemyLevel = lv;

            // A tier not matched below keeps whatever stats the base class set.
            if (lv == EnemyLevel.basic)
            {
                health = 2000;
                maxHealth = 2000;
                level = 18;
                experienceGiven = 130;
                tolerance = 70;
                maxHealthDrop = 20;
                moneyToDrop = 0.46f;

                damage = 150;

                stunLength = 120;
                stunChance = 15;
            }
            else if (lv == EnemyLevel.five)
            {
                health = 100;
                maxHealth = 100;
                level = 5;
                experienceGiven = 12;
                tolerance = 10;
                maxHealthDrop = 5;
                moneyToDrop = 0.08f;
            }
            else if (lv == EnemyLevel.twenty)
            {
                health = 3700;
                maxHealth = 3700;
                level = 20;
                experienceGiven = 70;
                tolerance = 170;
                maxHealthDrop = 20;
                moneyToDrop = 0.58f;

                damage = 320;
            }
            else if (lv == EnemyLevel.twentyFive)
            {
                health = 4700;
                maxHealth = 4700;
                level = 25;
                experienceGiven = 70;
                tolerance = 220;
                maxHealthDrop = 20;
                moneyToDrop = 0.58f;

                damage = 420;
            }
            else if (lv == EnemyLevel.thirty)
            {
                health = 8700;
                maxHealth = 8700;
                level = 30;
                experienceGiven = 870;
                tolerance = 270;
                maxHealthDrop = 15;
                moneyToDrop = 2.58f;

                damage = 500;
            }
            else if (lv == EnemyLevel.ch4Tier1)
            {
                health = 9000;
                maxHealth = 9000;
                level = 32;
                experienceGiven = 970;
                tolerance = 325;
                maxHealthDrop = 39;
                moneyToDrop = 2.58f;

                damage = 520;
            }

            fullAttackCooldown = 200;
            // Random.Next excludes its upper bound, so the first shot comes after 100 to 199
            // frames; later shots use a fixed 250.
            attackCooldown = Game1.randomNumberGen.Next(fullAttackCooldown / 2, fullAttackCooldown);

            rec = new Rectangle((int)position.X, (int)position.Y, 214, 164);

            // 232 * .75 = 174 and 246 * .75 = 184.5, truncated to 184, which matches the wand
            // source frame size.
            wandRec = new Rectangle(0, 0, (int)(232 * .75f), (int)(246 * .75f));

            // UpdateRectangles later moves this down by 20 and also copies it into deathRec.
            vitalRec = new Rectangle(rec.X + 40, rec.Y, 128, 100);

            UpdateNameAndLevelString();

            this.dangerousWhileNotHostile = dangerousWhileNotHostile;
        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            // Any knockback or stun shows the single hurt frame on the second row; otherwise
            // moveFrame 0 to 4 steps across the first row in 214-pixel columns.
            if (knockedBack || isStunned)
                return new Rectangle(0, 164, 214, 164);
            else
                return new Rectangle(214 * moveFrame, 0, 214, 164);
        }

        public Rectangle GetWandSourceRec()
        {
            // The shooting pose sits at x 1044, which is 6 * 174, just past the wand's normal
            // frames.
            if (shooting)
                return new Rectangle(1044, 328, 174, 184);
            else
                return new Rectangle(174 * wandFrame, 328, 174, 184);
        }

        public override void PlaySoundWhenHitPlayer()
        {
            base.PlaySoundWhenHitPlayer();
        }

        public override void Update(int mapWidth)
        {
            // Dead orbs are marked on the map's list rather than removed, so the map's own
            // projectile handling takes them out.
            if (health <= 0)
            {
                for(int x = 0; x < shots.Count; x++)
                {
                    int y = currentMap.Projectiles.IndexOf(shots[x]);

                    if (y >= 0)
                    {
                        currentMap.Projectiles[y].dead = true;
                    }
                }
            }

            base.Update(mapWidth);

            

            if (shootTimer > 0)
            {
                shootTimer--;
            }
            else
            {
                // shooting clears only once shootTimer reaches zero, so the pose holds about 10
                // frames after a shot.
                if (shooting)
                {
                    shooting = false;
                }
            }

            // Flapping freezes while stunned or respawning; one frame per 5 updates over frames 0
            // to 4 gives a 25-update loop.
            if(!respawning && !isStunned)
            {
                frameDelay--;

                if(frameDelay <= 0)
                {
                    frameDelay = 5;
                    moveFrame++;
                }

                if(moveFrame > 4)
                {
                    moveFrame = 0;
                }

                // The wander settings are reset every frame the enemy is free to move.
                wanderRad = 2;
                wanderDist = 15;
                wanderMax = 20;

                if(hostile)
                {
                    // Facing follows the player only while hostile; a calm bat keeps its last
                    // facing.
                    if(player.VitalRec.Center.X < vitalRec.Center.X)
                    {
                        facingRight = false;
                    }
                    else
                    {
                        facingRight = true;
                    }
                }
            }

            if (hostile && !respawning)
            {
                if (attackCooldown > 0)
                {
                    attackCooldown--;
                }
                else
                {
                    attackCooldown = 250;
                    shooting = true;
                    shootTimer = 10;
                    
                    PlaySound("egyptian_bat_projectile_shoot");

                    PharaohOrb p;

                    // diff and dir are the same vector, one kept for the angle and one normalised
                    // for travel; both are measured from the wand's top-left corner, not its
                    // centre.
                    Vector2 diff = (new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y) - wandRec.Location.ToVector2());
                    float rot = (float)Math.Atan2(diff.Y, diff.X);
                    Vector2 dir = (new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y) - wandRec.Location.ToVector2());
                    dir.Normalize();
                    // The spawn point leads by 130 pixels when facing right or trails by 88 when
                    // facing left, and sits 83 pixels above the wand top plus the bob offset.
                    p = new PharaohOrb((int)(wandRec.X + (facingRight ? 130 : -88)), wandRec.Y - 22 - 61 + (int)y1, 200, dir, rot, damage, new Vector2(5, -5), 1, 0, 5, Projectile.ProjType.pharaohOrb, level, player, stunChance, stunLength);
                    currentMap.Projectiles.Add(p);
                    shots.Add(p);
                }
            }

            // v1 climbs by 0.25 to 3, then falls to -3 and climbs back, so y1 swings up and down
            // smoothly.
            if (!up1)
            {
                v1 += 0.25f;
                y1 += v1;
                if (v1 >= 3)
                    up1 = true;
            }
            else
            {
                v1 -= 0.25f;
                y1 += v1;
                if (v1 <= -3)
                    up1 = false;
            }

            HelperMethods.UpdateAnimation(ref wandDelay, 5, ref wandFrame, 5);

            // Stepping x back after RemoveAt re-checks the element that shifted into the removed
            // slot.
            for(int x = 0; x < shots.Count; x++)
            {
                if(shots[x].dead)
                {
                    shots.RemoveAt(x);
                    x--;
                }
            }
        }

        public override void UpdateRectangles()
        {
            base.UpdateRectangles();

            vitalRec.X = rec.X + 40;
            vitalRec.Y = rec.Y + 20;

            deathRec = vitalRec;
            

            // Facing left places the wand at rec.X + 214 - 30 - 174 = rec.X + 10.
            if (facingRight)
                wandRec.X = rec.X + 30;
            else
                wandRec.X = rec.X + rec.Width - 30 - wandRec.Width;

            wandRec.Y = rec.Y + 60;
        }

        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);

            // Any hit turns a calm bat hostile, and the shriek plays only on that first change.
            if(!hostile)
            {
                hostile = true;
                PlaySound("bat_shriek");
            }

            // The same orb cleanup as Update runs here at once, so the orbs vanish on the killing
            // blow.
            if (health <= 0)
            {
                for (int x = 0; x < shots.Count; x++)
                {
                    int y = currentMap.Projectiles.IndexOf(shots[x]);

                    if (y >= 0)
                    {
                        currentMap.Projectiles[y].dead = true;
                    }
                }
            }
        }

        public override void DrawHealthBar(SpriteBatch s)
        {
            // A bat at full health shows no bar and no name.
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 20;
                healthBarRec.Y = vitalRec.Y - 18;

                s.Draw(healthBack, healthBoxRec, Color.White);

                //now the color is calculated depending on the current health
                //basically, from 100-50%, it ranges from green to red, and from 50-0%, 
                //it ranges from red to black. 
                if (health > maxHealth / 2)
                {
                    greenColor = 1f;
                    // At 75% health red is 0.25 with green 1; at 25% red is 1 and green 0.5; blue
                    // is always 0.
                    redColor = (1f - ((float)health / (float)maxHealth));
                }
                else
                {
                    redColor = 1f;
                    greenColor = ((float)health / ((float)maxHealth / 2f));
                }

                //the actual health bar:
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));
                // A 40% grey pass over the same area dims the coloured bar.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray * 0.4f);

                //the name and level
                float xDistance = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                // The name is centred on rec, shifted 5 pixels left, and sits 27 pixels above the
                // bar box.
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1f, (int)(rec.X + (rec.Width / 2) - (xDistance / 2) - 5), healthBoxRec.Y - 25 - 2, Color.Black, Color.White);
            }
        }

        /// <summary>
        /// Calm: wander and stay in bounds. Hostile beyond 550 pixels: seek a point 100 pixels
        /// above the player. Hostile within 550: velocity is zeroed and only separation applies, so
        /// the bat hovers at range.
        /// </summary>
        public override Vector2 calcSteeringForce()
        {
            Vector2 steeringForce = new Vector2();

            var diff = Math.Abs(Vector2.Distance(new Vector2(vitalRec.Center.X, vitalRec.Center.Y), new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y)));

            if (!hostile)
            {
                steeringForce += Wander() * 5f;
                steeringForce += CheckBoundaries() * 5f;
                steeringForce += calcSeparation(50);
            }
            else if(diff > 550)
            {
                steeringForce += Seek(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y - 100)) * 5;
                steeringForce += calcSeparation(500);
            }
            else
            {
                velocity = Vector2.Zero;
                steeringForce += calcSeparation(100);
            }

            return steeringForce;
        }

        public override Vector2 Seek(Vector2 targetPos)
        {
            Vector2 desired = new Vector2();

            // A calm bat measures from its position and a hostile one from its vital centre.
            if (!hostile)
                desired = targetPos - new Vector2(position.X, position.Y);
            else
                desired = targetPos - new Vector2(vitalRec.Center.X, vitalRec.Center.Y);

            // Normalising a zero vector would divide by a zero length, so a target already reached
            // yields a desire of zero.
            if (desired != Vector2.Zero)
                desired.Normalize();

            desired *= (float)maxSpeed;
            return (desired - velocity);
        }

        public override void DropItem()
        {
            base.DropItem();

            // A living bat uses 15, which skips equipment but still drops a crucifix.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            // On death r is 0 to 100: below 10 gives the necklace and 10 to 12 gives the hat or
            // claws at even odds; either result rerolls r for the checks below.
            if (r < 10)
            {
                currentMap.Drops.Add(new EnemyDrop(new GarlicNecklace(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                r = Game1.randomNumberGen.Next(0, 101);
            }
            else if (r < 13)
            {
                if (Game1.randomNumberGen.Next(2) == 0)
                    currentMap.Drops.Add(new EnemyDrop(new PharaohHat(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                else
                    currentMap.Drops.Add(new EnemyDrop(new CatClaws(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));

                r = Game1.randomNumberGen.Next(0, 101);
            }
            // Example: for a ch4Tier1 bat, r = 20 drops a crucifix and two jerky, since it passes
            // both this check and the next.
            if (r < 30)//30% drop chance
            {
                currentMap.Drops.Add(new EnemyDrop("Crucifix", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));

                if (enemyLevel == EnemyLevel.ch4Tier1)
                {
                    currentMap.Drops.Add(new EnemyDrop("Bat Jerky", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
            }
            if (r < 50 && enemyLevel == EnemyLevel.ch4Tier1)
            {
                currentMap.Drops.Add(new EnemyDrop("Bat Jerky", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }

        public override void Draw(SpriteBatch s)
        {
            // Draw overrides UpdateRectangles' wand placement: level with rec's top, 104 pixels in
            // when facing right or 44 pixels out to the left.
            wandRec.Y = rec.Y;
            if (facingRight)
            {
                wandRec.X = rec.X + 104;
            }
            else
            {
                wandRec.X = rec.X - 44;
            }

            // At 0.80 scale the 174 by 184 frame is drawn about 139 by 147, bobbed by y1, and it
            // is drawn before the body.
            s.Draw(game.EnemySpriteSheets[name], new Vector2(wandRec.X, wandRec.Y + y1), GetWandSourceRec(), Color.White * alpha, 0, Vector2.Zero, 0.80f, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

            base.Draw(s);
        }

        /// <summary>
        /// Runs the same 5-update flap cycle as Update without moving or attacking.
        /// </summary>
        public override void CutsceneStand()
        {
            frameDelay--;
            if (frameDelay <= 0)
            {
                frameDelay = 5;
                moveFrame++;
            }

            if (moveFrame > 4)
            {
                moveFrame = 0;
            }
        }
    }
}
