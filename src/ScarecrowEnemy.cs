/*
 * A scarecrow come to life. Planted in its field it barely moves, swings its scythe at anyone
 * close and, if it keeps crows, calls a new one into its flying area every few seconds (at most
 * four at a time). Drops wooden rods.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// A slow scarecrow enemy that knockback can't move, which swings at a close target and, when
    /// built with spawnsCrows, summons crows into crowBounds. Update counts down the attack
    /// cooldown and, when the enemy is free to act, calls Move. Move drops dead crows, may spawn
    /// one, then either keeps a swing going or chases and starts a new one. The crows list holds
    /// only the crows this scarecrow made, and its count caps spawning at four; each crow also goes
    /// on the map's enemy list.
    /// </summary>
    public class ScarecrowEnemy : Enemy
    {
        bool spawnsCrows;
        Rectangle crowBounds;
        int damage;
        /// <summary>
        /// Frames until the first crow; each spawn restarts it at 300. It only counts down while
        /// spawnsCrows and hostile are both true, because the decrement sits after them in the
        /// &amp;&amp; chain.
        /// </summary>
        int crowCooldown = 240;
        List<Crow> crows = new List<Crow>();

        public ScarecrowEnemy(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, bool spawnsCrows, Rectangle crowBounds, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(20);
            this.spawnsCrows = spawnsCrows;
            this.crowBounds = crowBounds;
            ScaleStats(1.5f);
            damage = LevelDamage(1.2f);
            // Padding of 95 on each side of this 300-wide rectangle leaves 110, the vitalRec
            // width.
            rec = new Rectangle((int)position.X, (int)position.Y, 300, 380);
            vitalRec = new Rectangle(0, 0, 110, 280);
            enemySpeed = 1;
            maxAttackCooldown = 120;
            distanceFromFeetToBottomOfRectangle = 10;
            rectanglePaddingLeftRight = 95;
            canBeKnockbacked = false;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The attack cooldown holds still during a swing and only runs down between swings.
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown--;
            }
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // Dead crows leave the list first, so a slot frees up on the same tick a crow dies.
            crows.RemoveAll(c => c.dead);
            // With four crows alive the cooldown keeps falling below zero, so the next crow comes
            // on the first tick one of the four is gone.
            if (spawnsCrows && hostile && --crowCooldown <= 0 && crows.Count < 4)
            {
                crowCooldown = 300;
                // The crow starts 100 above the top of the scarecrow's vital area, centred on it,
                // at the scarecrow's level.
                Crow crow = new Crow(new Vector2(vitalRec.Center.X, vitalRec.Y - 100), "Crow", game, ref player, currentMap, crowBounds, enemyLevel) { Hostile = true };
                crows.Add(crow);
                currentMap.AddEnemyToEnemyList(crow);
                PlaySound("scarecrow_caw");
            }
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(14, -8), 6, 3);
            }
            else if (ChaseTarget(mapWidth, 200, 600))
            {
                StartSwing(240);
                PlaySound("scarecrow_attack");
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // A scarecrow still alive gets r = 15 and always drops a rod; a dead one rolls 0 to
            // 100 and drops on 0 to 39, 40 chances in 101.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 40)
            {
                currentMap.Drops.Add(new EnemyDrop("Wooden Rod", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
