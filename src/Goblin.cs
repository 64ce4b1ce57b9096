/*
 * A goblin foot soldier ("Goblin", "Goblin Soldier" or "Field Goblin"; the type picks the sprite
 * sheet). It wanders until provoked, then runs at its target (the player, or the object it was
 * sent to attack such as the Trojan Horse) and swings its club. Drops goblin money.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// Each frame Update counts down the attack cooldown and, unless the goblin is respawning,
    /// stunned or in hit pause, calls Move. Move either carries on a swing that has already started
    /// or chases the target until it is within meleeRange, and then starts a new swing.
    /// </summary>
    public class Goblin : Enemy
    {
        /// <summary>
        /// Worked out once in the constructor from the enemy level. It is used both for the normal
        /// swing and for the direct hit on a Boss target.
        /// </summary>
        int damage;
        /// <summary>
        /// Reach passed to ChaseTarget. A true result from ChaseTarget is what starts a swing.
        /// </summary>
        int meleeRange = 110;

        public Goblin(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(15);
            // A Goblin Soldier gets stats scaled by 1.3 and half again its tolerance. The
            // tolerance step uses integer division, so 11 becomes 11 + 5 = 16.
            if (type == "Goblin Soldier")
            {
                ScaleStats(1.3f);
                tolerance += tolerance / 2;
            }
            // Soldiers hit 1.2 times as hard as the level damage; the other types use 1.0.
            damage = LevelDamage(type == "Goblin Soldier" ? 1.2f : 1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 230, 210);
            vitalRec = new Rectangle(0, 0, 80, 120);
            enemySpeed = 5;
            maxAttackCooldown = 80;
            distanceFromFeetToBottomOfRectangle = 8;
            rectanglePaddingLeftRight = 75;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The cooldown only ticks down outside an attack, so the time spent swinging does not
            // count against it.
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
            // Having any object to attack makes the goblin hostile, so it chases that object
            // without first being provoked.
            if (objectToAttack != null)
            {
                hostile = true;
            }
            if (enemyState == EnemyState.attacking)
            {
                if (Swing(damage, new Vector2(10, -5), 5, 3))
                {
                    PlaySound("goblin_attack_end");
                }
                // A Boss is hit directly here, apart from the normal Swing. The hit lands only on
                // the tick where the swing is on frame 3 with frame delay 4, and only when the
                // attack and vital rectangles overlap.
                if (objectToAttack is Boss && attackFrame == 3 && frameDelay == 4 && attackRec.Intersects(objectToAttack.VitalRec))
                {
                    (objectToAttack as Boss).TakeHit(damage, Vector2.Zero, Rectangle.Intersect(attackRec, objectToAttack.VitalRec));
                }
            }
            else if (ChaseTarget(mapWidth, meleeRange))
            {
                StartSwing(150);
                PlaySound("goblin_attack");
            }
        }

        public override void PlaySoundWhenHit()
        {
            PlaySound("goblin_hit");
        }

        public override void DropItem()
        {
            base.DropItem();
            // A goblin that is still alive gets a fixed roll of 15, which always gives Rubles. A
            // dead goblin rolls 0 to 100 inclusive: 0 to 39 drop Rubles, 40 to 44 drop Gold, and
            // 45 to 100 drop nothing.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 40)
            {
                currentMap.Drops.Add(new EnemyDrop("Goblin Rubles", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
            else if (r < 45)
            {
                currentMap.Drops.Add(new EnemyDrop("Goblin Gold", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
