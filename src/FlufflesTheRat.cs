/*
 * Fluffles the rat: small and quick, it scurries at the player and bites. Drops rat poison.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// Chases until ChaseTarget returns true at range 80, then starts a 90-long swing with a bite
    /// sound. While attacking, each Move runs Swing instead of chasing, and Update counts the
    /// 60-frame cooldown down only outside the attack.
    /// </summary>
    public class FlufflesTheRat : Enemy
    {
        int damage;

        public FlufflesTheRat(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(6);
            ScaleStats(.8f);
            damage = LevelDamage(.8f);
            rec = new Rectangle((int)position.X, (int)position.Y, 160, 100);
            vitalRec = new Rectangle(0, 0, 100, 60);
            enemySpeed = 6;
            maxAttackCooldown = 60;
            distanceFromFeetToBottomOfRectangle = 4;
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
            // Movement and attacks wait while it is respawning, stunned or in hit pause.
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
                // Runs on every attacking frame with knockback (6, -3), and no new chase check is
                // made until the state changes.
                Swing(damage, new Vector2(6, -3), 3, 1);
            }
            else if (ChaseTarget(mapWidth, 80))
            {
                // Reached only when not attacking, so a new swing never starts in the middle of
                // one.
                StartSwing(90);
                PlaySound("rat_bite");
            }
        }

        public override void PlaySoundWhenHit()
        {
            PlaySound("rat_hit");
        }

        public override void DropItem()
        {
            base.DropItem();
            // While alive, r is 15 and always under 30. Once dead, r runs from 0 to 100, so 30 of
            // the 101 values drop poison.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 30)
            {
                currentMap.Drops.Add(new EnemyDrop("Rat Poison", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
