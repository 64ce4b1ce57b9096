/*
 * A desert buzzard circling over the dunes. Once hostile it swoops at the player and, from above,
 * drops a burning feather bomb now and then. Drops ass feathers.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class BurnieBuzzard : SteeringEnemy
    {
        int damage;
        /// <summary>
        /// The first bomb can come only after 180 hostile updates; later bombs wait 240.
        /// </summary>
        int dropCooldown = 180;

        public BurnieBuzzard(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Rectangle bounds, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, bounds)
        {
            SetLevelStats(lv, 12);
            damage = LevelDamage(.9f);
            maxSpeed = 90;
            rec = new Rectangle((int)position.X, (int)position.Y, 260, 180);
            // Only the size is set here; the rectangle starts at the origin.
            vitalRec = new Rectangle(0, 0, 110, 70);
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            if (!respawning && !isStunned)
            {
                Animate(5, 4);
                if (hostile)
                {
                    CheckWalkCollisions(damage, new Vector2(8, -6));
                    // The countdown runs only while the buzzard is hostile and neither respawning
                    // nor stunned.
                    dropCooldown--;
                    // A bomb falls only when the cooldown has run out, the buzzard's hit box is
                    // wholly above the player's, and their centres are less than 300 px apart
                    // horizontally; centres at 1000 and 1250 qualify.
                    if (dropCooldown <= 0 && vitalRec.Bottom < player.VitalRec.Top && System.Math.Abs(vitalRec.Center.X - player.VitalRec.Center.X) < 300)
                    {
                        dropCooldown = 240;
                        // The bomb starts just left of the buzzard's bottom centre and travels
                        // straight down.
                        currentMap.Projectiles.Add(new Projectile(vitalRec.Center.X - 25, vitalRec.Bottom, 120, new Vector2(0, 1), MathHelper.PiOver2, damage, new Vector2(6, -8), 2, 2, 9, Projectile.ProjType.bomb, level));
                        PlaySound("buzzard_drop");
                    }
                }
            }
        }

        /// <summary>
        /// Keeps 250 pixels above the player while hostile, so its swoops come from above.
        /// </summary>
        public override Vector2 calcSteeringForce()
        {
            if (hostile)
            {
                // The seek point is the player's centre x less half this rectangle's width, 250 px
                // above the player's top; it is weighted 5 against separation from others.
                return Seek(new Vector2(player.VitalRec.Center.X - rec.Width / 2, player.VitalRec.Top - 250)) * 5 + calcSeparation(80);
            }
            // When not hostile, the buzzard wanders and is kept within its boundaries, each
            // weighted 5.
            return Wander() * 5 + CheckBoundaries() * 5 + calcSeparation(80);
        }

        public override void DropItem()
        {
            base.DropItem();
            // A buzzard that is still alive gets r = 15, so it always drops feathers; a dead one
            // draws 0 to 100, so 40 of 101 values drop.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 40)
            {
                currentMap.Drops.Add(new EnemyDrop("Ass Feathers", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
