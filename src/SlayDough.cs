/*
 * A blob of evil modelling dough. It oozes toward the player, stretches into a hammer and
 * squashes; squishy as it is, knockback barely moves it.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class SlayDough : Enemy
    {
        int damage;

        public SlayDough(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            // The base stats are scaled from natural level 10 and then multiplied by 1.3.
            SetNaturalLevel(10);
            ScaleStats(1.3f);
            // Swing damage is computed once here, after the stats are scaled, and does not change
            // later.
            damage = LevelDamage(1.1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 240, 200);
            vitalRec = new Rectangle(0, 0, 150, 110);
            enemySpeed = 2;
            maxAttackCooldown = 130;
            distanceFromFeetToBottomOfRectangle = 5;
            rectanglePaddingLeftRight = 45;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The cooldown counts down only while the dough is not attacking, so the 130-frame
            // wait starts once a swing ends.
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown--;
            }
            // Movement, and with it attacking, pauses while respawning, stunned or frozen by hit
            // pause.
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
                // Once a swing has started, every Move call keeps it going with a knockback of (6,
                // -12).
                Swing(damage, new Vector2(6, -12), 7, 5);
            }
            else if (ChaseTarget(mapWidth, 140))
            {
                // A new swing starts only on a frame when ChaseTarget reports true.
                StartSwing(200);
                PlaySound("slay_dough_attack");
            }
        }

        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            // All knockback is divided by three before the base handling. For example, (9, -6)
            // becomes (3, -2), while the damage passes through unchanged.
            base.TakeHit(damage, kbvel / 3, collision, skillType, meleeOrRanged, crit);
        }
    }
}
