/*
 * A rotten mummy that keeps its distance and spits poison: a hit may poison the player.
 * Up close it swipes. Drops the mummy's curse.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class VileMummy : Enemy
    {
        /// <summary>
        /// Derived once in the constructor from the level set there, then used by both the swing
        /// and the spit.
        /// </summary>
        int damage;
        /// <summary>
        /// Starts at 120, so after spawning the first spit waits at least 120 updates; each spit
        /// resets it to 150.
        /// </summary>
        int spitCooldown = 120;

        public VileMummy(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            // The level is set before the stats are scaled and before damage is derived, so both
            // follow this level.
            SetNaturalLevel(18);
            ScaleStats(1.3f);
            damage = LevelDamage(.9f);
            rec = new Rectangle((int)position.X, (int)position.Y, 260, 260);
            // The hit area is 90 wide: the 260-wide rectangle minus 85 of padding on each side
            // also leaves 90.
            vitalRec = new Rectangle(0, 0, 90, 180);
            enemySpeed = 2;
            maxAttackCooldown = 120;
            distanceFromFeetToBottomOfRectangle = 8;
            rectanglePaddingLeftRight = 85;
            immuneToPoison = true;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The attack cooldown does not tick during a swing, so it only counts down once the
            // attack ends.
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown--;
            }
            if (spitCooldown > 0)
            {
                spitCooldown--;
            }
            // Movement, and with it any attack or spit, is skipped while respawning, stunned or in
            // hit pause; the cooldowns still tick.
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // A swing in progress is carried on and the method returns, so it never spits or
            // chases mid-swing.
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(8, -4), 6, 3);
                return;
            }
            // Spits only while the player is more than 200 and less than 900 away horizontally and
            // less than 300 vertically; closer than that, it chases and swings instead.
            if (hostile && !knockedBack && spitCooldown <= 0 && horizontalDistanceToTarget > 200 && horizontalDistanceToTarget < 900 && verticalDistanceToTarget < 300)
            {
                FacePlayer();
                Projectile spit = Shoot(Projectile.ProjType.goblinSpit, damage, 9);
                spit.statusEffect = Projectile.StatusEffect.Poison;
                spit.statusEffectChance = 40;
                spit.statusEffectTime = 300;
                // Integer division: with damage 23 the poison deals 4 per application of the
                // effect.
                spit.statusEffectDamage = damage / 5;
                spitCooldown = 150;
                PlaySound("mummy_spit");
                return;
            }
            // Starts a swing when ChaseTarget returns true for a reach of 110.
            if (ChaseTarget(mapWidth, 110))
            {
                StartSwing(140);
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // While health is still above zero r is fixed at 15, so the curse always drops; once
            // dead, r is drawn from 0 to 100 and 50 of those 101 values drop it.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 50)
            {
                currentMap.Drops.Add(new EnemyDrop("Mummy's Curse", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
