/*
 * A plague locust: small, fast and fragile, it swarms with the others and homes in on the player,
 * nibbling on contact.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class Locust : SteeringEnemy
    {
        int damage;

        public Locust(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Rectangle bounds, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, bounds)
        {
            // The order matters here: level stats are set first and then scaled to 35%. Damage is
            // taken afterwards at 40% of LevelDamage.
            SetLevelStats(lv, 15);
            ScaleStats(.35f);
            damage = LevelDamage(.4f);
            maxSpeed = 110;
            maxHealthDrop = 0;
            rec = new Rectangle((int)position.X, (int)position.Y, 100, 80);
            // vitalRec gets only its size here. UpdateRectangles runs last, after every size and
            // position value above has been set.
            vitalRec = new Rectangle(0, 0, 50, 40);
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // Animation and contact hits pause while respawning or stunned; contact damage also
            // needs hostile and passes (3, -3) along with it.
            if (!respawning && !isStunned)
            {
                Animate(3, 2);
                if (hostile)
                {
                    CheckWalkCollisions(damage, new Vector2(3, -3));
                }
            }
        }

        public override Vector2 calcSteeringForce()
        {
            if (hostile)
            {
                // Hostile locusts aim the rectangle's top-left so that its center falls on the
                // player's vital center, weighting seek by 5 and wander by 2 and adding
                // calcSeparation(30). Calm ones wander with weight 5 and are held in by
                // CheckBoundaries with weight 5 instead.
                return Seek(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y) - new Vector2(rec.Width / 2, rec.Height / 2)) * 5 + Wander() * 2 + calcSeparation(30);
            }
            return Wander() * 5 + CheckBoundaries() * 5 + calcSeparation(30);
        }
    }
}
