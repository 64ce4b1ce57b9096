/*
 * A possessed toy soldier. It marches stiffly, stops to snap its jaw at whoever is in front of
 * it and, from a distance, fires its toy musket. Drops crucifixes and holy water.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// Move checks its options in order: finish a swing already under way, then fire the musket at
    /// a target at middle range, then chase and bite at close range. Each branch returns, so one
    /// frame does only one of these.
    /// </summary>
    public class HauntedNutcracker : Enemy
    {
        int damage;
        /// <summary>
        /// It starts at 150, so there is no shot in the first 150 frames, and it is set to 200
        /// after each shot. Unlike attackCooldown, it ticks down even while the nutcracker swings.
        /// </summary>
        int shotCooldown = 150;

        public HauntedNutcracker(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(22);
            // Stats are scaled by 1.3 for every type, and damage is 1.1 times the level damage.
            ScaleStats(1.3f);
            damage = LevelDamage(1.1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 220, 330);
            vitalRec = new Rectangle(0, 0, 90, 250);
            enemySpeed = 3;
            maxAttackCooldown = 90;
            distanceFromFeetToBottomOfRectangle = 8;
            rectanglePaddingLeftRight = 65;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown--;
            }
            if (shotCooldown > 0)
            {
                shotCooldown--;
            }
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(10, -5), 5, 2);
                return;
            }
            // It shoots only when hostile, not knocked back, its shot is ready, and the target is
            // more than 300 and less than 1100 px away horizontally and less than 150 px away
            // vertically. A target 200 px away is too close, so it falls through to the chase
            // below.
            if (hostile && !knockedBack && shotCooldown <= 0 && horizontalDistanceToTarget > 300 && horizontalDistanceToTarget < 1100 && verticalDistanceToTarget < 150)
            {
                FacePlayer();
                Projectile ball = Shoot(Projectile.ProjType.arrow, damage, 14);
                // The vertical speed is cleared so the shot flies flat, and its rotation is set to
                // match the facing.
                ball.velocity.Y = 0;
                ball.rotation = facingRight ? 0 : MathHelper.Pi;
                shotCooldown = 200;
                PlaySound("nutcracker_shoot");
                // Returning here keeps it from also chasing on the frame it fires.
                return;
            }
            // Within 110 px it starts a bite swing.
            if (ChaseTarget(mapWidth, 110))
            {
                StartSwing(150);
                PlaySound("nutcracker_bite");
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // A nutcracker that is still alive gets a fixed roll of 15, which gives Holy Water. A
            // dead one rolls 0 to 100: 0 to 24 drop Holy Water, 25 to 34 drop a Crucifix, and 35
            // to 100 drop nothing.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 25)
            {
                currentMap.Drops.Add(new EnemyDrop("Holy Water", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
            else if (r < 35)
            {
                currentMap.Drops.Add(new EnemyDrop("Crucifix", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
