/*
 * The goblin officer: a tough swordsman that, while fighting, whistles up a swarm of locusts
 * every few seconds (at most three alive at once). Drops goblin gold.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class CommanderGoblin : Enemy
    {
        int damage;
        /// <summary>
        /// The 300-frame wait between locust summons; it counts down only in the frames where Move
        /// reaches the summon check while the commander is hostile.
        /// </summary>
        int summonCooldown = 300;
        /// <summary>
        /// Only this commander's own summons, so the cap of three counts its locusts and not others
        /// on the map.
        /// </summary>
        List<Locust> locusts = new List<Locust>();

        public CommanderGoblin(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(18);
            ScaleStats(2.5f);
            damage = LevelDamage(1.4f);
            rec = new Rectangle((int)position.X, (int)position.Y, 300, 270);
            vitalRec = new Rectangle(0, 0, 100, 170);
            enemySpeed = 4;
            maxAttackCooldown = 90;
            distanceFromFeetToBottomOfRectangle = 8;
            rectanglePaddingLeftRight = 100;
            canBeStunned = false;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The attack cooldown runs down only outside the attacking state, so it never shortens
            // mid-swing.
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
            // While a swing is in progress the commander only swings; the early return means no
            // summons and no chasing until it ends.
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(15, -6), 6, 3);
                return;
            }

            // Dead locusts are dropped first, so a slain locust frees a slot in the same frame.
            locusts.RemoveAll(l => l.dead);
            // With three locusts alive the cooldown keeps falling past zero, so the next summon
            // comes on the first hostile frame a slot frees rather than 300 frames later.
            if (hostile && summonCooldown-- <= 0 && locusts.Count < 3)
            {
                summonCooldown = 300;
                // Spawns 150 pixels above the top of the vital box, centred on it, bounded by the
                // whole map, and hostile from the start.
                Locust l = new Locust(new Vector2(vitalRec.Center.X, vitalRec.Y - 150), "Locust", game, ref player, currentMap, currentMap.mapRec, enemyLevel) { Hostile = true };
                locusts.Add(l);
                // It is also handed to the map's enemy list, on top of this commander's own list.
                currentMap.AddEnemyToEnemyList(l);
                PlaySound("goblin_commander_summon");
            }

            if (ChaseTarget(mapWidth, 140))
            {
                StartSwing(200);
                PlaySound("goblin_commander_attack");
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // A commander that still has health gets a fixed roll of 15, which is under 60, so the
            // gold always drops; a killed one drops it on 60 of the 101 rolls (0 to 59).
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 60)
            {
                currentMap.Drops.Add(new EnemyDrop("Goblin Gold", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
