/*
 * A vent bat: it flutters around its flying area as part of the flock and, once hostile (or from
 * the start when dangerous while not hostile), dives at the player's body. Contact bites.
 * Drops bat jerky.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class Bat : SteeringEnemy
    {
        /// <summary>
        /// When true, the bat bites on contact even while it is still just wandering with the
        /// flock.
        /// </summary>
        bool dangerousWhileNotHostile;
        int damage;

        public Bat(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Rectangle bounds, bool dangerousWhileNotHostile = false, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, bounds)
        {
            this.dangerousWhileNotHostile = dangerousWhileNotHostile;
            SetLevelStats(lv, 10);
            damage = LevelDamage(.8f);
            maxSpeed = 80;
            rec = new Rectangle((int)position.X, (int)position.Y, 180, 130);
            // Only the 80x60 size is set here. UpdateRectangles runs last, once both rectangles
            // exist, to place it.
            vitalRec = new Rectangle(0, 0, 80, 60);
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // Animation and biting pause while the bat is respawning or stunned.
            if (!respawning && !isStunned)
            {
                Animate(3, 4);
                if (hostile || dangerousWhileNotHostile)
                {
                    // Contact damage knocks the player by (6, -5).
                    CheckWalkCollisions(damage, new Vector2(6, -5));
                }
            }
        }

        public override Vector2 calcSteeringForce()
        {
            if (hostile)
            {
                // The target is the player's vital center minus half the bat's size, so the bat's
                // centre, not its corner, ends up on the player. With the 180x130 rec and the
                // player at (500, 400), the bat seeks (410, 335).
                return Seek(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y) - new Vector2(rec.Width / 2, rec.Height / 2)) * 5 + calcSeparation(50);
            }
            // A bat that is not hostile, even a dangerous one, only wanders and is pulled back by
            // its boundaries.
            return Wander() * 5 + CheckBoundaries() * 5 + calcSeparation(50);
        }

        public override void DropItem()
        {
            base.DropItem();
            // A bat that is still alive gets r = 15, which is below 35, so the jerky always drops.
            // A dead bat rolls 0 to 100 and drops it on 35 of those 101 values.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 35)
            {
                currentMap.Drops.Add(new EnemyDrop("Bat Jerky", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
