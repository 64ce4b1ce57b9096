/*
 * A coin an enemy drops: it pops out, lands on a platform and adds its worth to the player's money
 * on touch, or flies to the player once ChasePlayer is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MoneyDrop
    {
        /// <summary>
        /// One texture is shared by every drop and loaded by the first constructor that finds it
        /// null.
        /// </summary>
        static Texture2D texture;
        public Rectangle rec;
        public Vector2 velocity;
        public float amount;
        public bool finished;
        bool chasePlayer;
        bool onGround;
        /// <summary>
        /// Ticks before touching the drop collects it; chasing sets this to zero, so a chased drop
        /// is collected as soon as it reaches a player.
        /// </summary>
        int pickUpDelay = 20;

        public bool ChasePlayer { get { return chasePlayer; } set { chasePlayer = value; } }

        public MoneyDrop(int x, int y, float amount)
        {
            if (texture == null)
            {
                texture = Game1.g.Content.Load<Texture2D>(@"SpriteSheets\Money Drop");
            }
            this.amount = amount;
            // A 30 by 30 box centred on the given point, so (100, 200) gives a top-left corner of
            // (85, 185).
            rec = new Rectangle(x - 15, y - 15, 30, 30);
            // Next excludes its upper bound, so X is -5..5 and Y is -14..-8, and every drop starts
            // by moving upward.
            velocity = new Vector2(Game1.randomNumberGen.Next(-5, 6), Game1.randomNumberGen.Next(-14, -7));
        }

        public void Update()
        {
            Player player = Game1.g.Player;
            if (chasePlayer)
            {
                Vector2 toPlayer = new Vector2(player.VitalRec.Center.X - rec.Center.X, player.VitalRec.Center.Y - rec.Center.Y);
                // Normalizing a zero vector would produce NaN, so a drop already centred on the
                // player is left with zero velocity.
                if (toPlayer != Vector2.Zero)
                {
                    toPlayer.Normalize();
                }
                // Moves 20 pixels per tick toward the player; the int casts below drop the
                // fractions.
                velocity = toPlayer * 20;
                rec.X += (int)velocity.X;
                rec.Y += (int)velocity.Y;
                pickUpDelay = 0;
            }
            else if (!onGround)
            {
                // Once Fall reports a landing it is no longer called, so the drop stays where it
                // landed.
                onGround = Fall(ref rec, ref velocity);
            }

            if (pickUpDelay > 0)
            {
                pickUpDelay--;
            }
            else if (player.VitalRec.Intersects(rec) || (Game1.g.coOpMode && Game1.g.Player2.VitalRec.Intersects(rec)))
            {
                player.Money += amount;
                Sound.PlaySoundEventForPlayer("object_pickup_coin");
                finished = true;
            }
        }

        /// <summary>
        /// One tick of a drop's fall; true once it lands on a platform of the current map.
        /// </summary>
        public static bool Fall(ref Rectangle rec, ref Vector2 velocity)
        {
            // Gravity adds 0.8 per tick up to a cap of 20, so a drop that starts at -14 rises for
            // about 18 ticks before it falls.
            velocity.Y = Math.Min(velocity.Y + .8f, 20);
            rec.X += (int)velocity.X;
            rec.Y += (int)velocity.Y;
            foreach (Platform p in Game1.g.CurrentChapter.CurrentMap.Platforms)
            {
                // Only while falling: a strip reaching from 10 pixels above the bottom down by
                // this tick's velocity is tested against the platform's top 20 pixels, so a drop
                // falling at 20 checks 30 pixels and cannot pass through.
                if (velocity.Y > 0 && p.Exists && new Rectangle(rec.X, rec.Bottom - 10, rec.Width, 10 + (int)velocity.Y).Intersects(new Rectangle(p.Rec.X, p.Rec.Y, p.Rec.Width, 20)))
                {
                    // Puts the drop's bottom edge on the platform's top edge.
                    rec.Y = p.Rec.Y - rec.Height;
                    velocity = Vector2.Zero;
                    return true;
                }
            }
            return false;
        }

        public void Draw(SpriteBatch s)
        {
            s.Draw(texture, rec, Color.White);
        }
    }
}
