/*
 * A preening saguaro cactus. It never leaves its spot: touching it pricks, and once provoked it
 * shakes off a fan of three needles at its target every few seconds. Drops jumping beans.
 */
using System;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// The saguaro never moves, pricks on contact and, once hostile, fires a fan of three needles
    /// each time its cooldown runs out.
    /// </summary>
    public class SexySaguaro : Enemy
    {
        /// <summary>
        /// Each needle deals this full value; a prick on contact deals half of it, rounded down by
        /// integer division.
        /// </summary>
        int damage;

        public SexySaguaro(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(12);
            damage = LevelDamage(.9f);
            rec = new Rectangle((int)position.X, (int)position.Y, 200, 300);
            vitalRec = new Rectangle(0, 0, 100, 250);
            // The cooldown counts down one per Update call, so volleys come at least 180 update
            // frames apart.
            maxAttackCooldown = 180;
            // It starts at half the full gap, so the first volley can come 90 frames after
            // creation rather than 180.
            attackCooldown = 90;
            distanceFromFeetToBottomOfRectangle = 5;
            // With knockback off, hits never move it, which keeps it fixed to its spot.
            canBeKnockbacked = false;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The countdown runs every frame, even while stunned, respawning or in hit pause, so
            // those states do not delay the next volley.
            if (attackCooldown > 0)
            {
                attackCooldown--;
            }
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
                // The contact check is skipped together with Move while stunned or paused; with
                // damage 20 a prick deals 10.
                CheckWalkCollisions(damage / 2, new Vector2(10, -6));
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // The attack pose shows only in the last 19 frames before a volley, and only once
            // hostile.
            enemyState = hostile && attackCooldown < 20 ? EnemyState.attacking : EnemyState.standing;
            // Integer division spreads frames 0 to 3 over the wind-up: cooldown 19 to 15 gives 0,
            // 14 to 10 gives 1, 9 to 5 gives 2, and 4 to 0 gives 3.
            attackFrame = 3 - attackCooldown / 5;
            Animate(7, 8);
            if (hostile && attackCooldown <= 0 && horizontalDistanceToTarget < 1200)
            {
                FacePlayer();
                // Values -1, 0 and 1 rotate each shot by -0.25, 0 and 0.25 radians, so the needles
                // spread in a fan around the aim.
                for (int i = -1; i <= 1; i++)
                {
                    Projectile needle = Shoot(Projectile.ProjType.arrow, damage, 10);
                    needle.velocity = Vector2.Transform(needle.velocity, Matrix.CreateRotationZ(i * .25f));
                    // The sprite angle is taken from the rotated velocity, so each needle points
                    // along its own path.
                    needle.rotation = (float)Math.Atan2(needle.velocity.Y, needle.velocity.X);
                }
                attackCooldown = maxAttackCooldown;
                PlaySound("saguaro_attack");
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // While the saguaro is alive r is fixed at 15, which is below 30, so the beans always
            // drop. Once it is dead, Next(0, 101) gives 0 to 100, and 30 of those 101 values drop
            // them.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 30)
            {
                currentMap.Drops.Add(new EnemyDrop("Mexican Jumping Beans", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
