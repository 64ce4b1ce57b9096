/*
 * Erl, a walking lab flask. He waddles toward the player and lobs globs of bubbling chemicals
 * that can poison; up close he sloshes. Drops organs and pills.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class ErlTheFlask : Enemy
    {
        int damage;
        /// <summary>
        /// Counts down once per Update even while stunned or respawning, because this check sits
        /// outside the Move guard. Starting at 120 keeps the first lob at least 120 updates after
        /// spawning, and each lob resets it to 180.
        /// </summary>
        int lobCooldown = 120;

        public ErlTheFlask(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(21);
            damage = LevelDamage(.9f);
            rec = new Rectangle((int)position.X, (int)position.Y, 200, 240);
            vitalRec = new Rectangle(0, 0, 100, 170);
            enemySpeed = 3;
            maxAttackCooldown = 100;
            distanceFromFeetToBottomOfRectangle = 6;
            rectanglePaddingLeftRight = 50;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The attack cooldown only drains while no swing is in progress, so its wait is
            // counted from the end of a swing.
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown--;
            }
            if (lobCooldown > 0)
            {
                lobCooldown--;
            }
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // Mid-swing, each Move call carries the swing on and returns, so neither a lob nor a
            // chase can interrupt it.
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(8, -6), 5, 2);
                return;
            }
            // Lobs only at a horizontal range strictly between 250 and 900. Nearer or farther,
            // knocked back, or not hostile, he falls through to chasing for a melee swing.
            if (hostile && !knockedBack && lobCooldown <= 0 && horizontalDistanceToTarget > 250 && horizontalDistanceToTarget < 900)
            {
                FacePlayer();
                Projectile glob = Shoot(Projectile.ProjType.goblinSpit, damage, 8);
                glob.statusEffect = Projectile.StatusEffect.Poison;
                glob.statusEffectChance = 30;
                glob.statusEffectTime = 240;
                // Integer division: damage 30 gives 5 poison damage, and any damage below 6 gives
                // 0.
                glob.statusEffectDamage = damage / 6;
                lobCooldown = 180;
                PlaySound("erl_throw");
                return;
            }
            if (ChaseTarget(mapWidth, 100))
            {
                StartSwing(140);
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // While still alive, r is fixed at 15, which always yields organs. On death, Next(0,
            // 101) draws 0 to 100, so 0–29 drop organs, 30–44 drop pills and 45–100 drop nothing.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 30)
            {
                currentMap.Drops.Add(new EnemyDrop("Miscellaneous Organs", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
            else if (r < 45)
            {
                currentMap.Drops.Add(new EnemyDrop("Various Pills", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
