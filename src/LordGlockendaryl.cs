/*
 * The Glockenspiel set's passive: every two seconds a xylophone key flies from the player at the nearest enemy within 800 pixels.
 */
using System;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class LordGlockendaryl : Passive
    {
        public LordGlockendaryl(Game1 g) : base(g)
        {
            name = "Lord Glockendaryl";
        }

        /// <summary>
        /// Counts updates since the last shot. It keeps rising past 120 while no target is found,
        /// so a key fires on the first update an enemy comes in range.
        /// </summary>
        int timer;

        public override void Update()
        {
            timer++;
            if (timer < 120)
                return;

            Player player = game.Player;
            Vector2 from = player.VitalRec.Center.ToVector2();
            Enemy target = null;
            // Seeding closest with 800 makes it the range cap: only enemies strictly nearer than
            // 800 pixels to the player's vital center qualify, and the nearest one wins.
            float closest = 800;
            foreach (Enemy enemy in game.CurrentChapter.CurrentMap.EnemiesInMap)
            {
                float distance = Vector2.Distance(from, enemy.VitalRec.Center.ToVector2());
                // Respawning enemies are skipped even when they are nearest.
                if (!enemy.Respawning && distance < closest)
                {
                    closest = distance;
                    target = enemy;
                }
            }
            if (target == null)
                return;

            // The timer resets only once a target exists and a key is actually fired.
            timer = 0;
            // The normalized direction becomes the key's velocity heading, and Atan2 of it gives
            // its rotation in radians.
            Vector2 direction = Vector2.Normalize(target.VitalRec.Center.ToVector2() - from);
            game.CurrentChapter.CurrentMap.Projectiles.Add(new XylophoneKey((int)from.X, (int)from.Y, 80, direction, (float)Math.Atan2(direction.Y, direction.X),
                player.totalStrength / 2, new Vector2(8, -6), 2, 2, 12, Projectile.ProjType.arrow, true, player, true));
        }
    }
}
