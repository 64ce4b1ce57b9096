/*
 * A jackal-headed temple guard with a long spear. It paces until provoked, then advances on its
 * target (the player, or the object it was sent to attack) and thrusts. Its armour shrugs off
 * light knockback. Drops Anubis shards and essence.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class AnubisWarrior : Enemy
    {
        int damage;

        public AnubisWarrior(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(17);
            ScaleStats(1.6f);
            // Tolerance rises by a third, using integer division: 30 becomes 40.
            tolerance += tolerance / 3;
            // Damage is set once from the level and used both for swings and for direct hits on a
            // Boss.
            damage = LevelDamage(1.3f);
            // rec is far wider than vitalRec; rectanglePaddingLeftRight below gives the space on
            // each side.
            rec = new Rectangle((int)position.X, (int)position.Y, 400, 320);
            vitalRec = new Rectangle(0, 0, 110, 220);
            enemySpeed = 4;
            maxAttackCooldown = 110;
            distanceFromFeetToBottomOfRectangle = 10;
            rectanglePaddingLeftRight = 140;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The attack cooldown only counts down while the warrior is not swinging.
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown--;
            }
            // Cooldowns keep ticking while the warrior is respawning, stunned or in hit pause.
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // Having an object to attack makes the warrior hostile again on every frame, whatever
            // base.Move did.
            if (objectToAttack != null)
            {
                hostile = true;
            }
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(18, -6), 7, 4);
                // When the target is a Boss, the hit is applied to it here directly, and only on
                // the tick where attackFrame and frameDelay both equal 4, so it does not repeat on
                // every frame the boxes overlap. The damaged area passed on is the overlap of the
                // two rectangles.
                if (objectToAttack is Boss && attackFrame == 4 && frameDelay == 4 && attackRec.Intersects(objectToAttack.VitalRec))
                {
                    (objectToAttack as Boss).TakeHit(damage, Vector2.Zero, Rectangle.Intersect(attackRec, objectToAttack.VitalRec));
                }
            }
            else if (ChaseTarget(mapWidth, 220))
            {
                // The chase is only tried when not already swinging, because of the else above.
                StartSwing(260);
                PlaySound("anubis_attack");
            }
        }

        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            // Only strong blows move the armour.
            canBeKnockbacked = kbvel.Length() >= 15;
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
            // The flag is restored straight away, so the check only covers this one hit.
            canBeKnockbacked = true;
            PlaySound("anubis_hit");
        }

        public override void DropItem()
        {
            base.DropItem();
            // While alive, r is 15, which gives an armor shard. Once dead, r runs from 0 to 100.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            // This is one else-if chain, so at most one item drops: 0 to 2 gives essence, 3 to 29
            // an armor shard, 30 to 49 a weapon shard, and 50 to 100 nothing.
            if (r < 3)
            {
                currentMap.Drops.Add(new EnemyDrop("Essence of Anubis", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
            else if (r < 30)
            {
                currentMap.Drops.Add(new EnemyDrop("Anubis Armor Shard", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
            else if (r < 50)
            {
                currentMap.Drops.Add(new EnemyDrop("Anubis Weapon Shard", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
