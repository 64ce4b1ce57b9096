/*
 * A hungry meatball, the first thing new recruits fight in training: it rolls after the player
 * and chomps. Weak and slow.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// An enemy that chases the player and starts a bite once it is close enough.
    /// </summary>
    public class Eatball : Enemy
    {
        /// <summary>
        /// The bite's damage is worked out once in the constructor from the enemy's level and does
        /// not change afterwards.
        /// </summary>
        int damage;

        public Eatball(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            // Natural level 5, with the stats scaled by 0.8 and damage by 0.8.
            SetNaturalLevel(5);
            ScaleStats(.8f);
            damage = LevelDamage(.8f);
            // The full sprite rectangle is 150 by 150. The vital rectangle is the smaller 100 by
            // 100 area.
            rec = new Rectangle((int)position.X, (int)position.Y, 150, 150);
            vitalRec = new Rectangle(0, 0, 100, 100);
            enemySpeed = 3;
            maxAttackCooldown = 90;
            distanceFromFeetToBottomOfRectangle = 5;
            rectanglePaddingLeftRight = 25;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The cooldown goes down by one per update only while it is not attacking, so the 90
            // updates start after a bite ends.
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown--;
            }
            // It does not move while respawning, while stunned or during a hit pause.
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // While attacking, Swing is called on every move with the bite damage and a knockback
            // of (6, -4).
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(6, -4), 4, 2);
            }
            else if (ChaseTarget(mapWidth, 90))
            {
                // Starts a 100 length bite and plays the chomp once, when ChaseTarget reports the
                // target within its 90 range.
                StartSwing(100);
                PlaySound("eatball_chomp");
            }
        }
    }
}
