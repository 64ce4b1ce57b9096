/*
 * Lord Glockenspiel, the xylophone lord. He holds his ground, fires exploding xylophone keys at
 * the player and, when allowed (canDoMiddleBarrage), rains a barrage of keys down on the middle of
 * the room. As the beta boss he is far stronger and barrages more often.
 */
using System;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class LordXylophone : Enemy
    {
        /// <summary>
        /// Public so other code can switch the middle barrage off; while it is false he only fires
        /// aimed keys.
        /// </summary>
        public bool canDoMiddleBarrage = true;
        bool betaBoss;
        int damage;
        /// <summary>
        /// Counts down once per update; starting at 90 delays the first aimed shot after spawning.
        /// </summary>
        int keyCooldown = 90;
        /// <summary>
        /// Set to 400 or 600 in the constructor and reset to the same value when a barrage ends.
        /// </summary>
        int barrageCooldown;
        /// <summary>
        /// Keys left in the running barrage; while it is above zero, Move fires barrage keys and
        /// nothing else.
        /// </summary>
        int barrageKeys;

        public LordXylophone(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, bool betaBoss, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            this.betaBoss = betaBoss;
            SetNaturalLevel(betaBoss ? 35 : 24);
            ScaleStats(betaBoss ? 12f : 3f);
            tolerance += tolerance / 2;
            damage = LevelDamage(betaBoss ? 1.5f : 1.2f);
            barrageCooldown = betaBoss ? 400 : 600;
            rec = new Rectangle((int)position.X, (int)position.Y, 450, 400);
            vitalRec = new Rectangle(0, 0, 150, 300);
            enemySpeed = 2;
            distanceFromFeetToBottomOfRectangle = 10;
            rectanglePaddingLeftRight = 150;
            canBeKnockbacked = false;
            // Only the regular version can be stunned, and neither version can be knocked back.
            canBeStunned = !betaBoss;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // Both cooldowns tick before the respawning, stunned and hit-pause check, so they keep
            // running through those states.
            if (keyCooldown > 0)
            {
                keyCooldown--;
            }
            if (barrageCooldown > 0)
            {
                barrageCooldown--;
            }
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
                CheckWalkCollisions(damage / 2, new Vector2(10, -6));
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (!hostile)
            {
                MoveRandomly(mapWidth);
                return;
            }
            FacePlayer();

            if (barrageKeys > 0)
            {
                // One key every 8 ticks, falling onto a random spot of the middle third.
                enemyState = EnemyState.attacking;
                attackFrame = 2;
                // Post-decrement tests the value before subtracting, so starting from 64 keys
                // spawn at 64, 56, ..., 8: 8 keys over 64 updates. Starting from 96 gives 12.
                if (barrageKeys-- % 8 == 0)
                {
                    // Each key starts 100 pixels above the map top at a random x in [third, 2 *
                    // third), since Next excludes its upper bound, and points straight down.
                    // Example: MapWidth 3000 gives x from 1000 to 1999.
                    int third = currentMap.MapWidth / 3;
                    currentMap.Projectiles.Add(new XylophoneKey(Game1.randomNumberGen.Next(third, 2 * third), currentMap.mapRec.Y - 100, 200, new Vector2(0, 1), MathHelper.PiOver2, damage, new Vector2(8, -10), 2, 3, 10, Projectile.ProjType.arrow, level));
                }
                // When the count runs out the cooldown restarts. The early return below runs on
                // every barrage update, so no aimed shots happen during a barrage.
                if (barrageKeys <= 0)
                {
                    barrageCooldown = betaBoss ? 400 : 600;
                }
                return;
            }

            // Starting a barrage only sets the count and plays the sound; the first key falls on
            // the next Move.
            if (canDoMiddleBarrage && barrageCooldown <= 0)
            {
                barrageKeys = betaBoss ? 96 : 64;
                PlaySound("xylophone_barrage");
                return;
            }

            // Aimed shots need keyCooldown at zero and the target within 1800 pixels horizontally.
            if (keyCooldown <= 0 && horizontalDistanceToTarget < 1800)
            {
                enemyState = EnemyState.attacking;
                attackFrame = 0;
                // The aim runs from his vital center in x and from the top of his vital rectangle
                // in y toward the player's vital center.
                Vector2 direction = new Vector2(player.VitalRec.Center.X - vitalRec.Center.X, player.VitalRec.Center.Y - vitalRec.Y);
                direction.Normalize();
                int keys = betaBoss ? 3 : 1;
                for (int i = 0; i < keys; i++)
                {
                    // Spreads the keys around the aim line: with 3 keys, i - keys / 2 gives -1, 0
                    // and 1, a rotation of -0.2, 0 and 0.2 radians. A single key gets offset 0 and
                    // flies straight.
                    Vector2 d = Vector2.Transform(direction, Matrix.CreateRotationZ((i - keys / 2) * .2f));
                    currentMap.Projectiles.Add(new XylophoneKey(vitalRec.Center.X, vitalRec.Y + 40, 150, d, (float)Math.Atan2(d.Y, d.X), damage, new Vector2(8, -6), 2, 2, 12, Projectile.ProjType.arrow, level));
                }
                // After a regular shot (100) the else branch waits until the cooldown falls below
                // 60, so the attack pose holds for about 40 updates. The beta's 60 drops below
                // that on the next update.
                keyCooldown = betaBoss ? 60 : 100;
                PlaySound("xylophone_shoot");
            }
            else if (keyCooldown < 60)
            {
                enemyState = EnemyState.standing;
                Animate(7, 6);
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // While he still has health, r is fixed at 15 and the plate always drops. Otherwise
            // Next(0, 101) yields 0 to 100 and a plate drops for 50 of those 101 values.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 50)
            {
                currentMap.Drops.Add(new EnemyDrop("Steel Plate", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
