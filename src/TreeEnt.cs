/*
 * A lumbering tree. Slow, heavy and hard to move, it stamps the ground with a root slam that
 * reaches far to either side. Drops lumber and wooden rods.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class TreeEnt : Enemy
    {
        int damage;

        public TreeEnt(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(20);
            ScaleStats(2f);
            // Doubles the tolerance value as it stands after the two calls above, so it stays
            // after them.
            tolerance *= 2;
            damage = LevelDamage(1.5f);
            rec = new Rectangle((int)position.X, (int)position.Y, 400, 420);
            vitalRec = new Rectangle(0, 0, 160, 320);
            enemySpeed = 2;
            maxAttackCooldown = 150;
            distanceFromFeetToBottomOfRectangle = 10;
            rectanglePaddingLeftRight = 120;
            canBeKnockbacked = false;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The cooldown only ticks while the ent is not mid-slam, so the 150-tick wait starts
            // once an attack ends.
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
            if (enemyState == EnemyState.attacking)
            {
                // Shake and sound fire on the single update where the animation is at frame 5 with
                // frame delay 4, so they play once per slam.
                if (attackFrame == 5 && frameDelay == 4)
                {
                    game.Camera.ShakeCamera(10, 6);
                    PlaySound("tree_ent_slam");
                }
                // Swing runs on every update of the attack, not just the first.
                Swing(damage, new Vector2(10, -18), 8, 5);
            }
            else if (ChaseTarget(mapWidth, 250))
            {
                StartSwing(0);
                // The slam hits along the ground on both sides.
                attackRec = new Rectangle(vitalRec.Center.X - 350, vitalRec.Bottom - 60, 700, 60);
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // A living ent uses a fixed roll of 15, which drops both items; a dead one rolls 0 to
            // 100: under 20 gives both, 20 to 49 lumber only, 50 or more nothing.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 50)
            {
                currentMap.Drops.Add(new EnemyDrop("Lumber", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
            if (r < 20)
            {
                currentMap.Drops.Add(new EnemyDrop("Wooden Rod", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
