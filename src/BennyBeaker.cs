/*
 * Benny, Erl's beaker buddy. He hops about and, when he has the player in reach, leaps high and
 * comes crashing down on them. Drops organs.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class BennyBeaker : Enemy
    {
        int damage;
        /// <summary>
        /// This flag is set when the jump starts and stays set until LandOnPlatform ends the leap.
        /// </summary>
        bool leaping;

        public BennyBeaker(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(21);
            ScaleStats(.9f);
            damage = LevelDamage(1.1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 180, 200);
            // The 100x130 hit area sits inside the 180x200 drawn rectangle.
            vitalRec = new Rectangle(0, 0, 100, 130);
            enemySpeed = 4;
            maxAttackCooldown = 120;
            distanceFromFeetToBottomOfRectangle = 6;
            rectanglePaddingLeftRight = 40;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The cooldown is frozen during a leap, so it only counts down on the ground. After a
            // landing, it takes 120 grounded updates to reach zero.
            if (attackCooldown > 0 && !leaping)
            {
                attackCooldown--;
            }
            // Movement also waits while hitPauseTimer is running.
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (leaping)
            {
                // The leap carries him toward where the player stood; it hurts on the way down.
                position.X += facingRight ? 6 : -6;
                // Velocity.Y above zero means he is falling, so the leap only hurts on the way
                // down. The knockback is 10 sideways in his facing direction and 8 upward.
                if (velocity.Y > 0)
                {
                    CheckHitPlayer(vitalRec, damage, level, new Vector2(facingRight ? 10 : -10, -8), 3, 3, 3);
                }
                // Returning here keeps ChaseTarget from running while he is in the air, so a
                // second leap cannot start mid-leap.
                return;
            }
            // A leap starts only when ChaseTarget, called with 400, returns true.
            if (ChaseTarget(mapWidth, 400))
            {
                leaping = true;
                enemyState = EnemyState.attacking;
                velocity.Y = -18;
                // currentPlat is cleared so he leaves the floor he stood on. Otherwise the -18
                // upward velocity would have nothing to lift him off.
                currentPlat = null;
                PlaySound("benny_jump");
            }
        }

        public override void LandOnPlatform()
        {
            // Only landings that end a leap do anything here, so other landings leave his state
            // and cooldown alone.
            if (leaping && enemyState == EnemyState.attacking)
            {
                leaping = false;
                enemyState = EnemyState.standing;
                attackCooldown = maxAttackCooldown;
                // The 150x150 puff is centered on his hit area, with its top 100 px above the
                // area's bottom. It therefore reaches 50 px below his feet.
                Chapter.effectsManager.AddSmokePoof(new Rectangle(vitalRec.Center.X - 75, vitalRec.Bottom - 100, 150, 150), 2);
                PlaySound("benny_land");
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // A Benny that is still alive gets r = 15, so the organs always drop. A dead one drops
            // them only when the 0 to 100 roll is below 35.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 35)
            {
                currentMap.Drops.Add(new EnemyDrop("Miscellaneous Organs", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
