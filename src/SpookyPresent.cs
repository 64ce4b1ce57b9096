/*
 * A cursed Christmas present. It sits still like any other gift until the player comes close,
 * then springs its lid and hops after them, snapping. Drops holy water.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// Enemy that holds still with its lid shut until it is hostile or the player is within 300
    /// pixels across and 200 up or down, then opens and chases. Each update lowers the attack
    /// cooldown only outside an attack, and moves only when not respawning, stunned or in hit
    /// pause.
    /// </summary>
    public class SpookyPresent : Enemy
    {
        int damage;
        bool opened;

        public SpookyPresent(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(22);
            damage = LevelDamage(1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 180, 200);
            vitalRec = new Rectangle(0, 0, 120, 130);
            enemySpeed = 4;
            maxAttackCooldown = 80;
            distanceFromFeetToBottomOfRectangle = 5;
            rectanglePaddingLeftRight = 30;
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
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (!opened)
            {
                enemyState = EnemyState.standing;
                moveFrame = 0;
                // Only this block sets opened, and nothing shown clears it, so the lid opens once
                // per instance and the sound plays once.
                if (hostile || (horizontalDistanceToTarget < 300 && verticalDistanceToTarget < 200))
                {
                    opened = true;
                    hostile = true;
                    PlaySound("present_open");
                }
                return;
            }
            // Swing runs on every tick of an attack. A new snap starts only when ChaseTarget
            // returns true for a range of 100.
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(8, -8), 4, 2);
            }
            else if (ChaseTarget(mapWidth, 100))
            {
                StartSwing(130);
                // Each snap comes with a little hop.
                velocity.Y = -8;
                currentPlat = null;
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // A present that still has health gets r = 15, under 30, so it always drops holy
            // water. A dead one drops it only if a 0 to 100 roll is under 30, which is 30 of 101
            // outcomes.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 30)
            {
                currentMap.Drops.Add(new EnemyDrop("Holy Water", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
