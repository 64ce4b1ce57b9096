/*
 * A barrel cactus with a temper: when provoked it curls up and rolls at its target, spines out,
 * hurting on contact until it hits a wall or has rolled for two seconds, then catches its breath.
 * Drops jumping beans.
 */
using System;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// Chases until ChaseTarget returns true at range 700, then rolls: each Move hands the frame to
    /// Attack, which spins through eight frames and pushes it 12 pixels a frame, while Update deals
    /// contact damage through CheckWalkCollisions. The roll ends on time-out, knockback, a map edge
    /// or a platform edge, and each of these starts the 150-frame cooldown.
    /// </summary>
    public class FuriousFerocactus : Enemy
    {
        int damage;
        int rollTime;

        public FuriousFerocactus(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(13);
            damage = LevelDamage(1.1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 220, 200);
            vitalRec = new Rectangle(0, 0, 120, 120);
            enemySpeed = 3;
            maxAttackCooldown = 150;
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
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
                // Contact hurts at full damage mid-roll and at a third otherwise, by integer
                // division: a damage of 10 gives 3 at rest.
                CheckWalkCollisions(enemyState == EnemyState.attacking ? damage : damage / 3, new Vector2(12, -8));
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (enemyState == EnemyState.attacking)
            {
                // The roll's own Attack call gets no knockback; the contact check in Update
                // supplies (12, -8).
                Attack(damage, Vector2.Zero);
                return;
            }
            if (ChaseTarget(mapWidth, 700))
            {
                enemyState = EnemyState.attacking;
                attackFrame = 0;
                // 120 frames at enemySpeed * 4 = 12 pixels each cover up to 1440 pixels.
                rollTime = 120;
                PlaySound("ferocactus_roll");
            }
        }

        public override void Attack(int damage, Vector2 kb)
        {
            base.Attack(damage, kb);
            frameDelay--;
            if (frameDelay <= 0)
            {
                // attackFrame advances every 3 frames and wraps from 7 back to 0.
                attackFrame = (attackFrame + 1) % 8;
                frameDelay = 3;
            }
            position.X += facingRight ? enemySpeed * 4 : -enemySpeed * 4;
            rollTime--;
            if (rollTime <= 0 || knockedBack || position.X <= 0 || position.X + rec.Width >= currentMap.MapWidth)
            {
                StopAttack();
                attackCooldown = maxAttackCooldown;
                // Clamps back inside the map: with MapWidth 2000 and a width of 220, an X of 1790
                // becomes 1780. A map narrower than the rectangle gives 0.
                position.X = Math.Max(0, Math.Min(position.X, currentMap.MapWidth - rec.Width));
            }
        }

        public override void LandOnPlatform()
        {
            // Rolling off the end of its platform ends the roll.
            if (enemyState == EnemyState.attacking && (vitalRec.X <= currentPlat.Rec.X || vitalRec.Right >= currentPlat.Rec.Right))
            {
                StopAttack();
                attackCooldown = maxAttackCooldown;
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // While alive, r is 15 and passes. Once dead, 30 of the 101 values from Next(0, 101)
            // drop beans.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 30)
            {
                currentMap.Drops.Add(new EnemyDrop("Mexican Jumping Beans", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
