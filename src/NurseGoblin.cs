/*
 * A goblin medic. While a wounded ally is near it runs over and patches it up every two seconds;
 * otherwise it fights like a goblin, with a weaker jab. Drops pills.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// An enemy that heals the most hurt nearby ally and chases the player only when no one needs
    /// healing. Update ticks the attack and heal cooldowns and calls Move when the goblin is free
    /// to act. Move keeps swinging if mid-attack, looks for a patient through FindPatient once the
    /// heal cooldown is spent, and otherwise chases and starts a swing. The patient field holds the
    /// choice made in the current Move call.
    /// </summary>
    public class NurseGoblin : Enemy
    {
        int damage;
        int healCooldown;
        Enemy patient;

        public NurseGoblin(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(16);
            ScaleStats(.8f);
            damage = LevelDamage(.7f);
            rec = new Rectangle((int)position.X, (int)position.Y, 230, 210);
            vitalRec = new Rectangle(0, 0, 80, 120);
            enemySpeed = 5;
            maxAttackCooldown = 100;
            distanceFromFeetToBottomOfRectangle = 8;
            rectanglePaddingLeftRight = 75;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                // The attack cooldown is held while a swing is still playing, so it only starts
                // counting down after the attack ends.
                attackCooldown--;
            }
            if (healCooldown > 0)
            {
                healCooldown--;
            }
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        /// <summary>
        /// The most wounded living ally within 700 pixels, if any.
        /// </summary>
        Enemy FindPatient()
        {
            Enemy best = null;
            foreach (Enemy e in currentMap.EnemiesInMap)
            {
                // Ratios use float because integer division would round both to zero: an ally at
                // 30 of 100 (0.3) loses to one at 50 of 200 (0.25). A strict less-than keeps the
                // first of two equal allies.
                if (e != this && !e.dead && !e.respawning && e.health < e.maxHealth && e.health > 0 && System.Math.Abs(e.VitalRec.Center.X - vitalRec.Center.X) < 700 && (best == null || (float)e.health / e.maxHealth < (float)best.health / best.maxHealth))
                {
                    best = e;
                }
            }
            return best;
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (objectToAttack != null)
            {
                hostile = true;
            }
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(8, -4), 5, 3);
                // Returning here keeps a heal or a new chase from starting during a swing.
                return;
            }
            if (knockedBack)
            {
                return;
            }

            // While the heal cooldown runs, no patient is chosen, so the goblin chases and fights
            // instead.
            patient = healCooldown <= 0 ? FindPatient() : null;
            if (patient != null)
            {
                facingRight = patient.VitalRec.Center.X > vitalRec.Center.X;
                if (System.Math.Abs(patient.VitalRec.Center.X - vitalRec.Center.X) > 100)
                {
                    enemyState = EnemyState.moving;
                    Animate(7, 4);
                    position.X += facingRight ? enemySpeed : -enemySpeed;
                }
                else
                {
                    // The heal is a fifth of maximum health, capped at the missing amount: at 170
                    // of 200 it gives min(40, 30) = 30 and stops at full.
                    int amount = System.Math.Min(patient.maxHealth / 5, patient.maxHealth - patient.health);
                    patient.health += amount;
                    Chapter.effectsManager.AddSmokePoof(new Rectangle(patient.VitalRec.Center.X - 50, patient.VitalRec.Center.Y - 50, 100, 100), 2);
                    PlaySound("goblin_nurse_heal");
                    healCooldown = 120;
                }
            }
            else if (ChaseTarget(mapWidth, 100))
            {
                StartSwing(130);
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // A living goblin uses 15 and so always takes the pills branch. A dead one rolls 0 to
            // 100, giving pills for 0 to 39, rubles for 40 to 59 and nothing for 60 to 100.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 40)
            {
                currentMap.Drops.Add(new EnemyDrop("Various Pills", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
            else if (r < 60)
            {
                currentMap.Drops.Add(new EnemyDrop("Goblin Rubles", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
