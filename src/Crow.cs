/*
 * A crow of the scarecrow's field. It flaps about its area and, once hostile, pecks at the
 * player in short dives, backing off between them. Drops ass feathers.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class Crow : SteeringEnemy
    {
        int damage;
        /// <summary>
        /// Counts 0 to 179: values below 120 dive at the player, 120 and up circle above.
        /// </summary>
        int diveTimer;

        public Crow(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Rectangle bounds, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, bounds)
        {
            SetLevelStats(lv, 15);
            ScaleStats(.7f);
            damage = LevelDamage(.7f);
            maxSpeed = 100;
            rec = new Rectangle((int)position.X, (int)position.Y, 150, 120);
            vitalRec = new Rectangle(0, 0, 70, 50);
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            if (!respawning && !isStunned)
            {
                Animate(3, 3);
                // The modulo wraps 179 back to 0, restarting the dive.
                diveTimer = (diveTimer + 1) % 180;
                // The knockback's x is -5 when the player's centre is left of the crow's and 5
                // otherwise, so the player is pushed away from it.
                if (hostile && CheckHitPlayer(vitalRec, damage, level, new Vector2(player.VitalRec.Center.X < vitalRec.Center.X ? -5 : 5, -4), 2, 1, 1))
                {
                    // A hit jumps straight to the circling phase, so the crow pulls up for 60
                    // frames instead of pecking again at once.
                    diveTimer = 120;
                }
            }
        }

        /// <summary>
        /// Dives for two seconds, then circles 300 pixels above the player for one.
        /// </summary>
        public override Vector2 calcSteeringForce()
        {
            if (hostile)
            {
                // Half the crow's size is subtracted so that its rectangle, not its corner, ends
                // up centred on the player.
                Vector2 target = new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y) - new Vector2(rec.Width / 2, rec.Height / 2);
                if (diveTimer >= 120)
                {
                    // Screen y grows downward, so subtracting 300 puts the target above the
                    // player.
                    target.Y -= 300;
                }
                return Seek(target) * 5 + calcSeparation(40);
            }
            // Out of combat the crow wanders, and the boundary force keeps it inside the bounds
            // passed in.
            return Wander() * 5 + CheckBoundaries() * 5 + calcSeparation(40);
        }

        public override void DropItem()
        {
            base.DropItem();
            // Same roll as other drops: alive gives 15, under 25, so feathers always drop; killed
            // gives 25 chances in 101 (0 to 24).
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 25)
            {
                currentMap.Drops.Add(new EnemyDrop("Ass Feathers", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
