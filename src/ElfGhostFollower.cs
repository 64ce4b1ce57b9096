/*
 * Runs a ghost companion whose timing all counts in Update calls: each call pulses its
 * transparency and then acts by mode and kind. While following, or for the shiv kind at any time,
 * it bobs up and down, steers toward a point above the player and moves only when farther away
 * horizontally than a set gap. When attacking, the omar kind spins around the player's rectangle
 * and rams enemies, while the shiv kind fires projectiles at a target it picks.
 * CheckEnemyCollisions takes one enemy per call to choose targets and apply hits, and Draw or
 * DrawPassive renders the sprite and shots. A change of map seen in Update clears the shots and
 * target, moves the ghost above the player and restarts the fade-in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    public class ElfGhostFollower
    {
        /// <summary>
        /// Projectiles fired by the shiv kind. Update advances and prunes them, Draw renders them
        /// and CheckEnemyCollisions tests them; StopAttacking and a map change clear them.
        /// </summary>
        private List<ElfProjectile> shots;
        private Enemy enemyTarget;
        /// <summary>
        /// Sprite spin in degrees. It only changes while the omar kind attacks.
        /// </summary>
        private float rotation;
        /// <summary>
        /// Angle in degrees around the player for the omar attack orbit.
        /// </summary>
        private float orbit;
        /// <summary>
        /// Updates left until the next shot.
        /// </summary>
        private int shotCooldown;
        protected Rectangle rectangle;
        protected Rectangle vitalRec;
        protected bool facingRight;
        protected Vector2 seekPoint;
        public Vector2 velocity;
        public Vector2 position;
        protected int speed;
        public int Speed { get { return speed; } set { speed = value; } }
        protected Vector2 fwd;
        public Vector2 Fwd { get { return fwd; } set { fwd = value; fwd.Normalize(); } }
        protected int maxSpeed;
        public int MaxSpeed { get { return maxSpeed; } set { maxSpeed = value; } }
        protected int maxForce;
        public int MaxForce { get { return maxForce; } set { maxForce = value; } }
        protected float mass;
        protected Vector2 rightVector;
        protected MapClass lastMap;
        private int damage = 100;
        /// <summary>
        /// Counts updates between shots rather than projectile speed: 5 normally, 30 when passive.
        /// </summary>
        private int shotSpeed = 5;
        /// <summary>
        /// Updates an enemy stays in the no-hit list after a shot hits it.
        /// </summary>
        private int hitCooldown = 1;
        /// <summary>
        /// Degrees added to orbit per update, so 10 makes a full circle in 36 updates.
        /// </summary>
        private int orbitSpeed = 10;
        /// <summary>
        /// Parallel to enemiesThatCantBeHitYet: hitCooldowns[i] is the remaining wait for the enemy
        /// at the same index. The two lists are always added to and removed from together so the
        /// indices stay aligned.
        /// </summary>
        protected List<int> hitCooldowns;
        protected List<Enemy> enemiesThatCantBeHitYet;
        /// <summary>
        /// Both values multiply the draw colour. alpha fades in after a map change, and blinkAlpha
        /// pulses between 0.3 and 1.
        /// </summary>
        public float alpha = 1;
        public float blinkAlpha = 0.8f;
        private bool onlyFollowing = true;
        protected bool alphaIncreasing;
        protected bool blinkAlphaIncreasing;
        protected float verticalDistanceToPlayer;
        protected float horizontalDistanceToPlayer;
        protected bool floatUp;
        /// <summary>
        /// Updates until the shiv kind speaks while following. The first line comes after 300
        /// updates.
        /// </summary>
        protected int hauntCooldown = 300;
        /// <summary>
        /// Horizontal gap in pixels inside which the ghost stops moving; the constructor makes it
        /// 290 for the omar kind.
        /// </summary>
        private int distanceToFollow = 210;
        protected bool superSpeed;
        /// <summary>
        /// Bob height from -5 to 50. It is subtracted from Y, so larger values draw the ghost
        /// higher.
        /// </summary>
        protected float yOffset;

        private Texture2D spritesheet;

        public Type type;
        private bool isPassive;

        public enum Type
        {
            omar, shiv
        }

        /// <summary>
        /// Sets up the steering state and the 516x388 sprite frame. A passive ghost fires every 30
        /// updates instead of 5, keeps enemies in the no-hit list for 10 updates instead of 1, and
        /// orbits at 6 degrees per update instead of 10.
        /// </summary>
        public ElfGhostFollower(Type type, bool isPassive = false)
        {
            this.type = type;
            shots = new List<ElfProjectile>();
            seekPoint = new Vector2();
            fwd = new Vector2(1, 1);
            velocity = new Vector2(1, 0);
            position = Vector2.Zero;
            mass = 1;
            maxSpeed = 150;
            maxForce = 150;
            rectangle = new Rectangle(0, 0, 516, 388);
            vitalRec = new Rectangle(0, 0, 151, 142);
            hitCooldowns = new List<int>();
            enemiesThatCantBeHitYet = new List<Enemy>();

            if (type == Type.omar)
            {
                distanceToFollow = 290;
            }

            this.isPassive = isPassive;

            if (isPassive)
            {
                shotSpeed = 30;
                hitCooldown = 10;
                orbitSpeed = 6;
            }
        }

        /// <summary>
        /// Load necessary atlases/load method for loading textures
        /// </summary>
        public void LoadContent(MapClass current)
        {
            // The texture lookup uses the same name that was just passed to LoadNPC, so the two
            // strings must match.
            if (type == Type.omar)
            {
                current.LoadNPC("Omar the Elf", null, "student_male", false);
                spritesheet = Game1.g.NPCSprites["Omar the Elf"];
            }
            else
            {
                current.LoadNPC("Shiv the Elf", null, "student_male", false);
                spritesheet = Game1.g.NPCSprites["Shiv the Elf"];
            }
        }

        /// <summary>
        /// Unload necessary atlases/load method for loading textures
        /// </summary>
        public void UnloadContent(MapClass current)
        {
            if (type == Type.omar)
                current.UnloadNPC("Omar the Elf", null, "student_male", false);
            else
                current.UnloadNPC("Shiv the Elf", null, "student_male", false);
        }

        public void StartAttacking()
        {
            onlyFollowing = false;
        }

        public void StopAttacking()
        {
            // Clearing the shots and the target means nothing carries over when attacking starts
            // again.
            onlyFollowing = true;
            shots.Clear();
            enemyTarget = null;
        }

        public void Draw(SpriteBatch s)
        {
            SpriteEffects effect = SpriteEffects.None;

            if (!facingRight)
            {
                effect = SpriteEffects.FlipHorizontally;
            }

            // The omar sprite rotates about the point (265, 296) inside its frame. Shifting the
            // destination by the same amount keeps the unrotated sprite over rectangle. The shiv
            // sprite does the same about its centre. The rotation is converted from degrees to
            // radians.
            if (type == Type.omar)
            {
                s.Draw(
                      spritesheet,
                      new Rectangle(rectangle.X + 265, rectangle.Y + 296, rectangle.Width, rectangle.Height), null,
                      Color.White * alpha * blinkAlpha,
                      rotation * HelperMethods.degreeToRadian,
                      new Vector2(265, 296),
                      effect, 0);
            }
            else
            {
                s.Draw(
                      spritesheet,
                      new Rectangle(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2, rectangle.Width, rectangle.Height), null,
                      Color.White * alpha * blinkAlpha,
                      rotation * HelperMethods.degreeToRadian,
                      new Vector2(rectangle.Width / 2, rectangle.Height / 2),
                      effect, 0);
            }

            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s);
            }
        }

        /// <summary>
        /// Matches Draw but uses a texture from the caller instead of the one found by LoadContent.
        /// </summary>
        public void DrawPassive(SpriteBatch s, Texture2D sprite)
        {
            SpriteEffects effect = SpriteEffects.None;

            if (!facingRight)
            {
                effect = SpriteEffects.FlipHorizontally;
            }

            if (type == Type.omar)
            {
                s.Draw(
                      sprite,
                      new Rectangle(rectangle.X + 265, rectangle.Y + 296, rectangle.Width, rectangle.Height), null,
                      Color.White * alpha * blinkAlpha,
                      rotation * HelperMethods.degreeToRadian,
                      new Vector2(265, 296),
                      effect, 0);
            }
            else
            {
                s.Draw(
                      sprite,
                      new Rectangle(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2, rectangle.Width, rectangle.Height), null,
                      Color.White * alpha * blinkAlpha,
                      rotation * HelperMethods.degreeToRadian,
                      new Vector2(rectangle.Width / 2, rectangle.Height / 2),
                      effect, 0);
            }

            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s);
            }
        }

        public void Update()
        {
            // Recording the map on the first call stops the map-change block below from firing at
            // once.
            if (lastMap == null)
            {
                lastMap = Game1.g.CurrentChapter.CurrentMap;
            }

            if (!onlyFollowing)
            {
                // These no-hit timers only count down while attacking. Stepping i back after a
                // removal keeps the next entry from being skipped.
                for (int i = 0; i < hitCooldowns.Count; i++)
                {
                    hitCooldowns[i]--;

                    if (hitCooldowns[i] <= 0)
                    {
                        hitCooldowns.RemoveAt(i);
                        enemiesThatCantBeHitYet.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                hauntCooldown--;

                // The counter runs down for both kinds, but only the shiv kind speaks and then
                // waits a random 600 to 999 updates.
                if (hauntCooldown <= 0 && type == Type.shiv)
                {
                    Chapter.effectsManager.AddInGameDialogue("ooOOoOooooOOOOOoooOo!", "Shiv the Elf", "Normal", 90);
                    hauntCooldown = Game1.randomNumberGen.Next(600, 1000);
                }
            }

            //This keeps the extra elves persistent when changing maps
            //They will fade out, then fade back in on the new map
            if (lastMap != Game1.g.CurrentChapter.CurrentMap)
            {
                enemyTarget = null;
                shots.Clear();
                lastMap = Game1.g.CurrentChapter.CurrentMap;
                // Starting from 0 with alphaIncreasing set, the fade-in takes 200 updates at 0.005
                // each.
                alpha = 0;
                alphaIncreasing = true;
                // Puts the ghost 150 pixels above the player's position so it reappears beside
                // them.
                position.X = Game1.g.Player.PositionX;
                position.Y = Game1.g.Player.PositionY - 150;
                speed = 1;
                orbit = 0;
                rotation = 0;
                fwd = new Vector2(1, 1);
                velocity = new Vector2(1, 0);
                superSpeed = false;

                rectangle.X = (int)position.X;
                rectangle.Y = (int)position.Y + -(int)yOffset;
            }

            //This keeps the alpha of the elves toggling so they look ethereal
            if (alphaIncreasing)
            {
                // Because this is an else-if chain, blinkAlpha stays frozen during the fade-in.
                // After that it moves between 0.3 and 1, taking 140 updates each way.
                alpha += 0.005f;

                if (alpha >= 1)
                {
                    alphaIncreasing = false;
                }
            }
            else if (blinkAlphaIncreasing)
            {
                blinkAlpha += 0.005f;

                if (blinkAlpha >= 1)
                {
                    blinkAlphaIncreasing = false;
                }
            }
            else
            {
                blinkAlpha -= 0.005f;

                if (blinkAlpha <= 0.3f)
                {
                    blinkAlphaIncreasing = true;
                }
            }

            // Both kinds use this steering branch while following. The shiv kind also keeps it
            // while attacking and fires from here.
            if (onlyFollowing || type == Type.shiv)
            {
                if (floatUp)
                {
                    // Moves one pixel per update and turns at 50 and -5, so each sweep takes 55
                    // updates.
                    yOffset++;

                    if (yOffset >= 50)
                    {
                        yOffset = 50;
                        floatUp = false;
                    }
                }
                else
                {
                    yOffset--;

                    if (yOffset <= -5)
                    {
                        yOffset = -5;
                        floatUp = true;
                    }
                }

                //Movement for follow state
                UpdateRight();

                // calcSteeringForce also refreshes horizontalDistanceToPlayer, which the
                // superSpeed check and MoveSteering read, so it has to run before them.
                Vector2 steeringForce = calcSteeringForce();
                ClampSteeringForce(steeringForce);
                if (steeringForce.Length() > maxForce)
                    steeringForce = Vector2.Normalize(steeringForce) * maxForce;
                Vector2 acceleration = steeringForce / mass;
                // Only 6% of the force reaches the velocity each update, so a force of 100 adds 6.
                velocity = velocity + (acceleration *= 0.06f);

                //Get speed
                speed = (int)velocity.Length();

                // The Fwd setter normalizes, so Fwd * speed has exactly the capped length. For
                // example, a velocity of (180, 0) gives speed 180, which is capped to 150 and
                // yields a velocity of (150, 0).
                Fwd = velocity;

                if (speed > maxSpeed)
                {
                    speed = maxSpeed;
                    velocity = Fwd * speed;
                }

                // A velocity.X of exactly 0 counts as facing left.
                if (velocity.X > 0)
                {
                    facingRight = true;
                }
                else
                {
                    facingRight = false;
                }

                // superSpeed stays set until MoveSteering finds the ghost within distanceToFollow.
                if (horizontalDistanceToPlayer > 750)
                {
                    superSpeed = true;
                }

                // At the 150 cap this moves the ghost 7.5 pixels per update, or 22.5 with
                // superSpeed.
                MoveSteering((velocity * 0.05f) * (superSpeed ? 3 : 1));

                if (!onlyFollowing && enemyTarget != null)
                {
                    shotCooldown--;

                    if (shotCooldown <= 0)
                    {
                        // Aims from the ghost's centre to the target's vital centre. Atan2 of the
                        // unit vector gives the projectile's angle in radians.
                        Vector2 shotVel = new Vector2(enemyTarget.VitalRec.Center.X, enemyTarget.VitalRec.Center.Y) - new Vector2(rectangle.Center.X, rectangle.Center.Y);
                        shotVel.Normalize();
                        float rotate = (float)Math.Atan2(shotVel.Y, shotVel.X);
                        shotCooldown = shotSpeed;
                        shots.Add(new ElfProjectile(rectangle.Center.X, rectangle.Center.Y, 180, shotVel, rotate, damage, new Vector2(-5, -5), 0, 0, 20, 40));
                    }
                }

                // Stepping j back after a removal keeps the following shot from being skipped.
                for (int j = 0; j < shots.Count; j++)
                {
                    shots[j].Update();

                    if (shots[j].dead)
                    {
                        shots.RemoveAt(j);
                        j--;
                    }
                }
            }
            else
            {
                // The omar attack ignores steering and bobbing. With an orbitSpeed of 10 the angle
                // reaches exactly 360 and resets to 0.
                orbit += orbitSpeed;

                if (orbit >= 360)
                {
                    orbit = 0;
                }

                // Spins 15 degrees per update and wraps to 360 at 0, so a full turn takes 24
                // updates.
                rotation -= 15;

                if (rotation <= 0)
                {
                    rotation = 360;
                }

                // The hit box sits at a fixed offset inside rectangle. Because rectangle is
                // refreshed at the end of Update, it uses last update's position, and it only
                // moves in this branch.
                vitalRec.X = rectangle.X + 196;
                vitalRec.Y = rectangle.Y + 215;

                // The orbit angle is converted from degrees to radians. The pivot is offset from
                // the player's rectangle corner.
                position = HelperMethods.RotateAboutOrigin(new Vector2(-150, -150),
                    new Vector2(Game1.g.Player.Rec.X + 10, Game1.g.Player.Rec.Y - 30), (float)orbit * ((float)Math.PI / 180.0f));
            }

            // In the omar attack branch yOffset keeps whatever value it had when bobbing stopped.
            rectangle.X = (int)position.X;
            rectangle.Y = (int)position.Y + -(int)yOffset;
        }

        /// <summary>
        /// Handles one enemy per call. The omar kind rams with vitalRec while attacking, and the
        /// shiv kind picks a target and lands shot hits.
        /// </summary>
        public void CheckEnemyCollisions(Enemy en)
        {
            if (isPassive)
            {
                // Integer division, so a totalStrength of 45 gives 22 damage.
                damage = Game1.g.Player.totalStrength / 2;
            }

            if (type == Type.omar)
            {
                if (!onlyFollowing)
                {
                    // The enemy must be within 600 pixels of the player and absent from the no-hit
                    // list. The hit then blocks that enemy for 10 updates.
                    if (vitalRec.Intersects(en.VitalRec) && en.CanBeHit && !enemiesThatCantBeHitYet.Contains(en) && Vector2.Distance(Game1.g.Player.Position, en.Position) < 600)
                    {
                        en.TakeHit(damage, new Vector2(-5, -8), Rectangle.Intersect(en.VitalRec, rectangle), AttackType.AttackTypes.none, AttackType.RangedOrMelee.none, false);
                        Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(vitalRec, en.VitalRec), true, Skill.SkillEffectType.Impact, 0);
                        hitCooldowns.Add(10);
                        enemiesThatCantBeHitYet.Add(en);
                    }
                }
            }
            else
            {
                // Ranges are measured from the player to the enemy, not from the ghost.
                float distanceToPlayer = Vector2.Distance(Game1.g.Player.Position, en.Position);
                float heightDist = Math.Abs(en.Position.Y - Game1.g.Player.Position.Y);

                if (distanceToPlayer < 900 && heightDist < 400)
                {
                    // Takes this enemy if there is no live target or this one is closer to the
                    // player. Over calls for several enemies, the closest one in range ends up
                    // targeted.
                    if (enemyTarget == null || enemyTarget.dead || distanceToPlayer < Vector2.Distance(Game1.g.Player.Position, enemyTarget.Position))
                    {
                        if (!en.Respawning)
                            enemyTarget = en;
                    }
                }

                // Shots are only marked dead here, because removing them would break the foreach.
                // Update removes them on its next pass.
                foreach (ElfProjectile elf in shots)
                {
                    if (!elf.dead && !enemiesThatCantBeHitYet.Contains(en) && elf.rec.Intersects(en.VitalRec) && en.CanBeHit && distanceToPlayer < 900)
                    {
                        en.TakeHit(damage, new Vector2(1, 1), Rectangle.Intersect(en.VitalRec, elf.rec), AttackType.AttackTypes.none, AttackType.RangedOrMelee.none, false);
                        Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(elf.rec, en.VitalRec), true, Skill.SkillEffectType.Impact, 0);

                        // Clears the target once its health drops to 0 or below, so the next call
                        // can choose another.
                        if (en.Health <= 0)
                        {
                            enemyTarget = null;
                        }

                        hitCooldowns.Add(hitCooldown);
                        enemiesThatCantBeHitYet.Add(en);
                        elf.dead = true;
                    }
                }

                if (enemyTarget != null)
                {
                    // Drops the target once its health is below 0 or it leaves the 900-pixel range
                    // or the 400-pixel height band.
                    if (enemyTarget.Health < 0 || Vector2.Distance(Game1.g.Player.Position, enemyTarget.Position) > 900 || Math.Abs(enemyTarget.Position.Y - Game1.g.Player.Position.Y) > 400)
                    {
                        enemyTarget = null;
                    }
                }
            }
        }

        /// <summary>
        /// From full alpha this takes about 67 calls.
        /// </summary>
        public void FadeOut()
        {
            if (alpha > 0)
            {
                alpha -= 0.015f;
            }
        }

        /// <summary>
        /// Horizontal steps smaller than one pixel are dropped, and the ghost turns to face the
        /// player instead, so it stays still rather than creeping. The whole step, Y included, is
        /// applied only outside distanceToFollow.
        /// </summary>
        public void MoveSteering(Vector2 moveVec)
        {
            if (moveVec.X > 0 && moveVec.X < 1)
            {
                moveVec.X = 0;

                if (Game1.g.Player.VitalRec.Center.X > rectangle.Center.X)
                {
                    facingRight = true;
                }
                else
                {
                    facingRight = false;
                }
            }

            if (moveVec.X < 0 && moveVec.X > -1)
            {
                moveVec.X = 0;

                if (Game1.g.Player.VitalRec.Center.X > rectangle.Center.X)
                {
                    facingRight = true;
                }
                else
                {
                    facingRight = false;
                }
            }

            if (horizontalDistanceToPlayer > distanceToFollow)
            {
                position += moveVec;
            }
            else
            {
                superSpeed = false;
            }
        }

        /// <summary>
        /// Returns the change needed to turn the current velocity into a maxSpeed velocity aimed at
        /// targetPos.
        /// </summary>
        public Vector2 Seek(Vector2 targetPos)
        {
            Vector2 vec = new Vector2();

            vec = targetPos - position;
            vec.Normalize();
            vec *= maxSpeed;
            return vec - velocity;
        }

        public void ClampSteeringForce(Vector2 force)
        {
            float length = force.Length();

            if (length > maxForce)
            {
                force /= length;
                force *= maxForce;
            }
        }

        /// <summary>
        /// Steers only while the horizontal gap exceeds distanceToFollow; otherwise it returns a
        /// zero force. The aim is 150 pixels above the player's position.
        /// </summary>
        public virtual Vector2 calcSteeringForce()
        {
            Vector2 sForce = new Vector2();

            //This checks distance to player. Need to know if they've teleported in a long distance measure their differences by x and y
            verticalDistanceToPlayer = Math.Abs(Vector2.Distance(new Vector2(0, Game1.g.Player.PositionY - 150), 
                new Vector2(0, rectangle.Center.Y)));

            horizontalDistanceToPlayer = Math.Abs(Vector2.Distance(new Vector2(Game1.g.Player.VitalRec.Center.X, 0), 
                new Vector2(rectangle.Center.X, 0)));

            if (horizontalDistanceToPlayer > distanceToFollow)
            {
                if (Game1.g.Player.FacingRight)
                {
                    seekPoint = new Vector2(Game1.g.Player.PositionX, Game1.g.Player.PositionY - 150);
                }
                else
                {
                    // With the player facing left, this lines up the ghost's right edge with the
                    // player's right edge rather than using the player's left X.
                    seekPoint = new Vector2(Game1.g.Player.PositionX + Game1.g.Player.Rec.Width - rectangle.Width, Game1.g.Player.PositionY - 150);
                }

                sForce += Seek(seekPoint);

                float dist = Vector2.Distance(position, seekPoint);
                float slowingDistance = 150f;
                // Close to the seek point the velocity is scaled down directly. At 75 pixels away,
                // for example, its length becomes 150 * 75 / 150 = 75.
                if (dist < slowingDistance)
                {
                    velocity.Normalize();
                    velocity *= maxSpeed * (dist / slowingDistance);
                }
            }

            return sForce;

        }

        public void UpdateRight()
        {
            // The velocity turned a quarter turn, so (3, 4) becomes (-4, 3).
            rightVector = new Vector2(-velocity.Y, velocity.X);
        }

        /// <summary>
        /// Plain two-dimensional dot product.
        /// </summary>
        public float DOT(Vector2 vec1, Vector2 vec2)
        {
            return vec1.X * vec2.X + vec1.Y * vec2.Y;
        }

        /// <summary>
        /// Rotates vec in place by degree, converted to radians, with the standard rotation matrix.
        /// </summary>
        public void RotateVector(ref Vector2 vec, double degree)
        {
            double radianAngle = degree * (Math.PI / 180);

            double cosAngle = Math.Cos(radianAngle);
            double sinAngle = Math.Sin(radianAngle);

            // The original X is kept because vec.X is overwritten before vec.Y needs it.
            double x = vec.X;

            vec.X = (float)(vec.X * cosAngle - vec.Y * sinAngle);
            vec.Y = (float)(vec.Y * cosAngle + x * sinAngle);
        }
    }
}
