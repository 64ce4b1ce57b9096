/*
 * Base of the flying enemies: instead of gravity they are moved by a steering force (wander,
 * boundary pull, separation from other enemies, seek) limited by maxForce, mass and maxSpeed,
 * inside a bounding rectangle of the map. Knockback pushes them and fades out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SteeringEnemy : Enemy
    {
        public float maxSpeed = 75, maxForce = 75, mass = .8f;
        public float wanderAng, wanderRad = 2, wanderDist = 15, wanderMax = 20;
        public Rectangle bounds;

        public SteeringEnemy(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Rectangle bounds)
            : base(pos, type, g, ref play, cur)
        {
            this.bounds = bounds;
            enemyTags.Add(EnemyTag.flying);
        }

        public virtual Vector2 calcSteeringForce()
        {
            return Wander() + CheckBoundaries() + calcSeparation(50);
        }

        public virtual Vector2 Seek(Vector2 target)
        {
            Vector2 desired = target - position;
            if (desired != Vector2.Zero)
            {
                desired.Normalize();
            }
            return desired * maxSpeed - velocity;
        }

        /// <summary>
        /// A point on a circle ahead of the enemy that drifts a little each tick.
        /// </summary>
        public Vector2 Wander()
        {
            wanderAng += (float)(Game1.randomNumberGen.NextDouble() * 2 - 1) * wanderMax * MathHelper.Pi / 180f;
            Vector2 heading = velocity;
            if (heading == Vector2.Zero)
            {
                heading = new Vector2(facingRight ? 1 : -1, 0);
            }
            heading.Normalize();
            Vector2 circleCenter = position + heading * wanderDist;
            Vector2 offset = new Vector2((float)Math.Cos(wanderAng), (float)Math.Sin(wanderAng)) * wanderRad;
            return Seek(circleCenter + offset);
        }

        /// <summary>
        /// Steers back toward the middle of the bounds once the body leaves them.
        /// </summary>
        public Vector2 CheckBoundaries()
        {
            if (vitalRec.Left < bounds.Left || vitalRec.Right > bounds.Right || vitalRec.Top < bounds.Top || vitalRec.Bottom > bounds.Bottom)
            {
                return Seek(new Vector2(bounds.Center.X, bounds.Center.Y));
            }
            return Vector2.Zero;
        }

        /// <summary>
        /// Pushes away from other enemies closer than dist.
        /// </summary>
        public Vector2 calcSeparation(float dist)
        {
            Vector2 force = Vector2.Zero;
            foreach (Enemy e in currentMap.EnemiesInMap)
            {
                if (e == this)
                {
                    continue;
                }
                Vector2 away = position - e.position;
                float d = away.Length();
                if (d > 0 && d < dist)
                {
                    away.Normalize();
                    force += away * (dist - d);
                }
            }
            return force;
        }

        static Vector2 Truncate(Vector2 v, float max)
        {
            return v.Length() > max ? Vector2.Normalize(v) * max : v;
        }

        public override void ImplementGravity()
        {
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);

            if (knockedBack)
            {
                position += velocity;
                velocity *= .85f;
                if (velocity.Length() < 1)
                {
                    knockedBack = false;
                    velocity = Vector2.Zero;
                }
            }
            else if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Vector2 force = Truncate(calcSteeringForce(), maxForce);
                // Steering works in tenths of a pixel per tick: maxSpeed 75 moves 7.5 pixels.
                velocity = Truncate(velocity + force / mass * .1f, maxSpeed);
                position += velocity * .1f;
                if (Math.Abs(velocity.X) > .5f)
                {
                    facingRight = velocity.X > 0;
                }
            }
            UpdateRectangles();
        }

        public override void UpdateRectangles()
        {
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            vitalRec.X = rec.X + rec.Width / 2 - vitalRec.Width / 2;
            vitalRec.Y = rec.Y + rec.Height / 2 - vitalRec.Height / 2;
            deathRec = vitalRec;
        }

        public override void MoveTowardPlayer(int mapWidth)
        {
            FacePlayer();
        }
    }
}
