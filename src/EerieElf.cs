/*
 * A ghostly Christmas elf that keeps away from the player and hurls blue fireballs at them;
 * cornered, it scratches. Drops crucifixes.
 */
using System;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// An enemy that keeps its distance and throws fireballs at the player. When the player gets
    /// close, it chases and melee swings instead.
    /// </summary>
    public class EerieElf : Enemy
    {
        int damage;
        /// <summary>
        /// It starts at 100, so the first fireball comes no sooner than 100 updates after the enemy
        /// is created. Unlike attackCooldown, it counts down on every update, whatever the state.
        /// </summary>
        int fireCooldown = 100;

        public EerieElf(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            // Natural level 22, with the stats scaled by 0.8 and full level damage.
            SetNaturalLevel(22);
            ScaleStats(.8f);
            damage = LevelDamage(1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 180, 220);
            vitalRec = new Rectangle(0, 0, 80, 150);
            enemySpeed = 4;
            maxAttackCooldown = 90;
            distanceFromFeetToBottomOfRectangle = 5;
            rectanglePaddingLeftRight = 50;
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
            if (fireCooldown > 0)
            {
                fireCooldown--;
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
                Swing(damage, new Vector2(6, -4), 4, 2);
                return;
            }
            // Between 150 and 1200 pixels away horizontally, it stands facing the player and
            // returns early, so it never chases while in that band. Closer than that, or farther,
            // it falls through to ChaseTarget.
            if (hostile && !knockedBack && horizontalDistanceToTarget > 150 && horizontalDistanceToTarget < 1200)
            {
                FacePlayer();
                enemyState = EnemyState.standing;
                Animate(7, 6);
                if (fireCooldown <= 0)
                {
                    // Aims from its own vital centre to the player's vital centre. The direction
                    // is normalised to unit length, and Atan2 gives the fireball's rotation in
                    // radians.
                    Vector2 direction = new Vector2(player.VitalRec.Center.X - vitalRec.Center.X, player.VitalRec.Center.Y - vitalRec.Center.Y);
                    direction.Normalize();
                    currentMap.Projectiles.Add(new BlueFireball(vitalRec.Center.X, vitalRec.Center.Y - 30, 200, direction, (float)Math.Atan2(direction.Y, direction.X), damage, new Vector2(8, -5), 2, 2, 8, Projectile.ProjType.arrow, level, game.EnemySpriteSheets["Blue Fireball"]));
                    // After each shot it waits 150 updates before it can fire again.
                    fireCooldown = 150;
                    PlaySound("elf_fireball");
                }
                return;
            }
            // Starts a 120 length swing when ChaseTarget reports the target within 100.
            if (ChaseTarget(mapWidth, 100))
            {
                StartSwing(120);
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // While health is above zero, r is fixed at 15, which is below 25, so a crucifix is
            // added. Otherwise r is drawn from 0 to 100, and a crucifix drops for 25 of those 101
            // values.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 25)
            {
                currentMap.Drops.Add(new EnemyDrop("Crucifix", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
