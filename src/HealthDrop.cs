/*
 * A health orb an enemy drops: it pops out, lands on a platform and heals the player who touches
 * it, or flies to the player once ChasePlayer is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class HealthDrop
    {
        public Rectangle rec;
        public Vector2 velocity;
        public int healthAmount;
        public bool finished;
        bool chasePlayer;
        bool onGround;
        /// <summary>
        /// Pickup is ignored for the first 20 updates, unless chasing starts, which zeroes this
        /// delay.
        /// </summary>
        int pickUpDelay = 20;

        public bool ChasePlayer { get { return chasePlayer; } set { chasePlayer = value; } }

        public HealthDrop(int x, int y, int healthAmount)
        {
            this.healthAmount = healthAmount;
            // rec is a 40 by 40 square centred on (x, y).
            rec = new Rectangle(x - 20, y - 20, 40, 40);
            // The upper bounds of Next are exclusive, so X starts between -5 and 5 and Y between
            // -14 and -8, and the orb always pops upward.
            velocity = new Vector2(Game1.randomNumberGen.Next(-5, 6), Game1.randomNumberGen.Next(-14, -7));
        }

        public void Update()
        {
            Player player = Game1.g.Player;
            if (chasePlayer)
            {
                Vector2 toPlayer = new Vector2(player.VitalRec.Center.X - rec.Center.X, player.VitalRec.Center.Y - rec.Center.Y);
                // A zero vector is left as it is, because normalizing it would give NaN.
                if (toPlayer != Vector2.Zero)
                {
                    toPlayer.Normalize();
                }
                // The orb moves up to 20 pixels per axis each update, truncated; direction (0.6,
                // 0.8) moves it by 12 and 16.
                rec.X += (int)(toPlayer.X * 20);
                rec.Y += (int)(toPlayer.Y * 20);
                pickUpDelay = 0;
            }
            else if (!onGround)
            {
                // Once onGround turns true, falling stops for good. A chasing orb skips this step.
                onGround = MoneyDrop.Fall(ref rec, ref velocity);
            }

            if (pickUpDelay > 0)
            {
                pickUpDelay--;
                return;
            }

            Player taker = null;
            // Player one is tested first, so player two only heals in co-op when player one is not
            // touching the orb.
            if (player.VitalRec.Intersects(rec))
            {
                taker = player;
            }
            else if (Game1.g.coOpMode && Game1.g.Player2.VitalRec.Intersects(rec))
            {
                taker = Game1.g.Player2;
            }
            if (taker != null)
            {
                // The passive adds half, truncated: 15 heals 22. The result is capped at
                // totalMaxHealth.
                int heal = taker.CheckHasPassive("Enhanced Vitamins") ? (int)(healthAmount * 1.5f) : healthAmount;
                taker.Health = Math.Min(taker.Health + heal, taker.totalMaxHealth);
                Sound.PlaySoundEventForPlayer("object_pickup_misc");
                finished = true;
            }
        }

        public void Draw(SpriteBatch s)
        {
            s.Draw(Game1.healthDrop, rec, Color.White);
        }
    }
}
