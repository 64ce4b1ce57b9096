/*
 * A shambling mummy. One kind lies buried and claws its way out when the player comes near; the
 * other walks from the start. It lurches at its target and grabs. Drops the mummy's curse.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class Mummy : Enemy
    {
        /// <summary>
        /// While true the mummy cannot be hit, draws no health bar, uses the buried sprite row and
        /// does nothing in Move but its rise.
        /// </summary>
        bool buried;
        /// <summary>
        /// Worked out once, after ScaleStats, and passed to every Swing.
        /// </summary>
        int damage;

        public Mummy(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, bool buried, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(17);
            this.buried = buried;
            ScaleStats(1.2f);
            damage = LevelDamage(1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 260, 260);
            vitalRec = new Rectangle(0, 0, 90, 180);
            enemySpeed = 2;
            maxAttackCooldown = 120;
            distanceFromFeetToBottomOfRectangle = 8;
            rectanglePaddingLeftRight = 85;
            canBeHit = !buried;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The cooldown only counts down outside the attacking state, so it starts running once
            // a swing ends.
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown--;
            }
            // Skipping Move while respawning, stunned or in hit pause also freezes a rise partway
            // through.
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (buried)
            {
                // Rises over 12 frames once the player is within 500 pixels.
                if (horizontalDistanceToTarget < 500 || moveFrame > 0)
                {
                    // Once moveFrame leaves 0, the moveFrame > 0 test keeps a started rise going
                    // even if the player walks back beyond 500 pixels.
                    enemyState = EnemyState.standing;
                    Animate(11, 6);
                    // The rise ends on frame 11 when frameDelay is 1; moveFrame goes back to 0 so
                    // the next animation starts from its first frame.
                    if (moveFrame == 11 && frameDelay == 1)
                    {
                        buried = false;
                        canBeHit = true;
                        hostile = true;
                        moveFrame = 0;
                    }
                }
                return;
            }
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(8, -4), 6, 3);
            }
            else if (ChaseTarget(mapWidth, 110))
            {
                // Only the update on which ChaseTarget returns true starts the swing and plays the
                // sound; later updates take the attacking branch.
                StartSwing(140);
                PlaySound("mummy_attack");
            }
        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            if (buried)
            {
                // Buried frames come from the fifth row of rec-sized cells: frame 3 of a 260 by
                // 260 rec reads x 780, y 1040.
                return new Rectangle(frame * rec.Width, rec.Height * 4, rec.Width, rec.Height);
            }
            return base.GetSourceRectangle(frame);
        }

        public override void DrawHealthBar(Microsoft.Xna.Framework.Graphics.SpriteBatch s)
        {
            if (!buried)
            {
                base.DrawHealthBar(s);
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // A living mummy gets r = 15, which is below 35, so it always drops; a dead one drops
            // when the roll from 0 to 100 is under 35, which is 35 chances in 101.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 35)
            {
                currentMap.Drops.Add(new EnemyDrop("Mummy's Curse", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
