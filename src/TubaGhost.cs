/*
 * The ghost of a tuba player. It floats above the ground, drifting toward the player, and blasts
 * low notes that pass through walls; its touch is cold. Drops holy water.
 */
using System;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class TubaGhost : Enemy
    {
        int damage;
        /// <summary>
        /// NaN marks the hover height as not chosen yet; the first gravity update sets it.
        /// </summary>
        float hoverY = float.NaN;
        int bob;

        public TubaGhost(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(24);
            damage = LevelDamage(1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 260, 260);
            vitalRec = new Rectangle(0, 0, 120, 160);
            enemySpeed = 2;
            maxAttackCooldown = 160;
            // Starting at 100 delays the first blast after spawning.
            attackCooldown = 100;
            rectanglePaddingLeftRight = 70;
            enemyTags.Add(EnemyTag.flying);
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        /// <summary>
        /// Floats 120 pixels above where it appeared, bobbing; knockback drifts out.
        /// </summary>
        public override void ImplementGravity()
        {
            if (float.IsNaN(hoverY))
            {
                // The first position seen by gravity fixes the hover height, 120 pixels above it.
                hoverY = position.Y - 120;
            }
            bob++;
            position += velocity;
            // Velocity loses 15% each update. A knockback of 10 falls below 0.5 after 19 updates,
            // and then it stops.
            velocity *= .85f;
            if (velocity.Length() < .5f)
            {
                velocity = Vector2.Zero;
                knockedBack = false;
            }
            // Closes 10% of the gap to a target that bobs 15 pixels around hoverY, with one full
            // bob about every 126 updates.
            position.Y += (hoverY + (float)Math.Sin(bob / 20f) * 15 - position.Y) * .1f;
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            if (attackCooldown > 0)
            {
                attackCooldown--;
            }
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
                // Contact damage is half the blast damage, rounded down by integer division.
                CheckWalkCollisions(damage / 2, new Vector2(6, -4));
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (!hostile || knockedBack)
            {
                enemyState = EnemyState.standing;
                Animate(7, 8);
                return;
            }
            FacePlayer();
            // Beyond 400 pixels the ghost drifts closer; nearer than that it holds still but keeps
            // firing.
            if (horizontalDistanceToTarget > 400)
            {
                position.X += facingRight ? enemySpeed : -enemySpeed;
            }
            // The attack pose shows only in the last 30 updates before a blast. The frame runs (30
            // - cooldown) / 5 capped at 5: cooldown 30 gives 0, 20 gives 2, 5 gives 5.
            enemyState = attackCooldown < 30 ? EnemyState.attacking : EnemyState.moving;
            attackFrame = Math.Min(5, (30 - attackCooldown) / 5);
            Animate(7, 8);
            if (attackCooldown <= 0)
            {
                Projectile note = Shoot(Projectile.ProjType.arrow, damage, 6, 240);
                // Piercing is set on the projectile Shoot returns, after it is created.
                note.piercing = true;
                attackCooldown = maxAttackCooldown;
                PlaySound("tuba_blast");
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // A living ghost uses a fixed 15 and drops holy water; a dead one drops it on rolls 0
            // to 29, 30 of the 101 values.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 30)
            {
                currentMap.Drops.Add(new EnemyDrop("Holy Water", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
