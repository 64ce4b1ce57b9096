/*
 * Fluffles the Bandit, a rat outlaw in a bandana: it keeps its distance, then dashes through the
 * player with its knife and takes a bit of their money. Drops rat poison.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// Chases until ChaseTarget returns true at range 450, then dashes: each Move hands the frame
    /// to Attack, which slides it, checks for a hit and steals money, and ends the dash with a
    /// 150-frame cooldown. Update counts that cooldown down only outside the attack.
    /// </summary>
    public class FlufflesTheBandit : Enemy
    {
        int damage;
        int dashTime;

        public FlufflesTheBandit(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(8);
            damage = LevelDamage(1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 180, 130);
            vitalRec = new Rectangle(0, 0, 100, 80);
            enemySpeed = 5;
            maxAttackCooldown = 150;
            distanceFromFeetToBottomOfRectangle = 4;
            rectanglePaddingLeftRight = 40;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The countdown pauses during the dash, so the full cooldown set when the dash ends is
            // counted from that point.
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
                Attack(damage, new Vector2(10, -5));
                return;
            }
            if (ChaseTarget(mapWidth, 450))
            {
                enemyState = EnemyState.attacking;
                // Thirty frames at 16 pixels each carry it 480 pixels, unless knockback ends the
                // dash sooner.
                dashTime = 30;
                attackFrame = 0;
                PlaySound("rat_bandit_dash");
            }
        }

        public override void Attack(int damage, Vector2 kb)
        {
            base.Attack(damage, kb);
            Animate(3, 3);
            attackFrame = moveFrame;
            position.X += facingRight ? 16 : -16;
            // Knockback X is mirrored by facing, so a left-facing dash with kb (10, -5) pushes by
            // (-10, -5).
            if (CheckHitPlayer(vitalRec, damage, level, new Vector2(facingRight ? kb.X : -kb.X, kb.Y), 2, 2, 2))
            {
                // The take is 0.05 plus 0.01 per level, capped at what the player holds: at level
                // 8 it is 0.13, but a player holding 0.10 loses only 0.10. The amount taken is
                // added to what this enemy drops.
                float stolen = System.Math.Min(player.Money, .05f + level * .01f);
                player.Money -= stolen;
                moneyToDrop += stolen;
                PlaySound("rat_bandit_steal");
            }
            dashTime--;
            if (dashTime <= 0 || knockedBack)
            {
                StopAttack();
                attackCooldown = maxAttackCooldown;
            }
        }

        public override void PlaySoundWhenHit()
        {
            PlaySound("rat_hit");
        }

        public override void DropItem()
        {
            base.DropItem();
            // While health is above zero, r is fixed at 15 and always passes. Once dead, Next(0,
            // 101) gives 0 to 100, so 40 of the 101 values drop poison.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 40)
            {
                currentMap.Drops.Add(new EnemyDrop("Rat Poison", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
