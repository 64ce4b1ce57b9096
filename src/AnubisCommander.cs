/*
 * The Anubis officer. It guards an area of the map (when one is given it never leaves it), swings
 * its khopesh up close and, from afar, raises a row of hands of the dead from the ground
 * toward its target. Drops Anubis shards and essence.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class AnubisCommander : Enemy
    {
        /// <summary>
        /// The guard area; Rectangle.Empty means no area, and then no clamp is applied in Update.
        /// </summary>
        Rectangle area;
        int damage;
        /// <summary>
        /// Frames until the next hand summon; it starts at 200 and is reset to 240 after each
        /// summon.
        /// </summary>
        int handCooldown = 200;

        public AnubisCommander(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Rectangle area, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(20);
            this.area = area;
            ScaleStats(2.5f);
            // Tolerance rises by half, using integer division: 40 becomes 60, 41 becomes 61.
            tolerance += tolerance / 2;
            // Damage is worked out once here from the level; the melee swing and the summoned hand
            // both use it.
            damage = LevelDamage(1.4f);
            rec = new Rectangle((int)position.X, (int)position.Y, 420, 340);
            vitalRec = new Rectangle(0, 0, 120, 240);
            enemySpeed = 4;
            maxAttackCooldown = 100;
            distanceFromFeetToBottomOfRectangle = 10;
            rectanglePaddingLeftRight = 150;
            canBeStunned = false;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The attack cooldown only runs down while the commander is not swinging.
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown--;
            }
            if (handCooldown > 0)
            {
                handCooldown--;
            }
            // Cooldowns still tick while respawning, stunned or in hit pause; only movement and
            // attacks stop.
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
            if (area != Rectangle.Empty)
            {
                // The clamp uses vitalRec's offset inside rec, so the body, not the wide sprite
                // box, stays in the area; if vitalRec sits 150 pixels right of rec, position.X
                // stays between area.X - 150 and area.Right - 150 - 120. It runs after Move, so it
                // undoes any step out.
                position.X = MathHelper.Clamp(position.X, area.X - (vitalRec.X - rec.X), area.Right - (vitalRec.X - rec.X) - vitalRec.Width);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // While swinging, only the swing runs; the return skips the summon and the chase.
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(20, -8), 7, 4);
                return;
            }
            // A hand is only raised when the target is between 300 and 1400 pixels away
            // horizontally, so at close range the commander uses melee instead.
            if (hostile && handCooldown <= 0 && horizontalDistanceToTarget > 300 && horizontalDistanceToTarget < 1400 && !knockedBack)
            {
                handCooldown = 240;
                PlaySound("anubis_commander_summon");
                // FacePlayer comes first so that facingRight is correct when the hand's x is
                // picked below.
                FacePlayer();
                // The hand stands on the current platform's top, or on the feet line worked out
                // from rec when there is no platform.
                int groundY = currentPlat != null ? currentPlat.RecY : rec.Bottom - distanceFromFeetToBottomOfRectangle;
                // The hand appears just in front of the body: at vitalRec's right edge when facing
                // right, or 246 pixels left of its left edge, with its top 245 pixels above the
                // ground.
                currentMap.Projectiles.Add(new LargeHellHand(facingRight ? vitalRec.Right : vitalRec.X - 246, groundY - 245, Vector2.Zero, damage, new Vector2(5, -20), facingRight, level));
            }
            if (ChaseTarget(mapWidth, 220))
            {
                StartSwing(280);
                PlaySound("anubis_commander_attack");
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // While still alive, r is fixed at 15, so only a shard drops; it is odd, so that shard
            // is the weapon shard. Once dead, r runs from 0 to 100.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            // The two checks are separate: any r under 10 also passes the next one, so r = 4 drops
            // essence and an armor shard.
            if (r < 10)
            {
                currentMap.Drops.Add(new EnemyDrop("Essence of Anubis", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
            if (r < 60)
            {
                // The parity of r picks the shard: r = 22 gives an armor shard and r = 37 a weapon
                // shard.
                currentMap.Drops.Add(new EnemyDrop(r % 2 == 0 ? "Anubis Armor Shard" : "Anubis Weapon Shard", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
