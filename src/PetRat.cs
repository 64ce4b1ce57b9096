/*
 * A pet rat that scurries back and forth on a ledge, stopping now and then to sniff around. It is
 * drawn from the shared rat sheet (four 100x60 frames in a row), flipped to face where it runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class PetRat
    {
        Game1 game;
        Rectangle rec;
        int startX;
        int speed = 2;
        int pauseTimer;
        int frame, frameDelay = 5;
        bool facingRight = true;

        public PetRat(Game1 g, int x, int y)
        {
            game = g;
            startX = x;
            rec = new Rectangle(x, y, 100, 60);
        }

        public void Update()
        {
            if (pauseTimer > 0)
            {
                pauseTimer--;
                return;
            }

            rec.X += facingRight ? speed : -speed;
            if (rec.X > startX + 300 || rec.X < startX - 300)
            {
                facingRight = !facingRight;
                pauseTimer = Game1.randomNumberGen.Next(30, 120);
            }

            frameDelay--;
            if (frameDelay <= 0)
            {
                frameDelay = 5;
                frame = (frame + 1) % 4;
            }
        }

        public void Draw(SpriteBatch s)
        {
            s.Draw(Game1.petRatSprite, rec, new Rectangle(100 * frame, 0, 100, 60), Color.White, 0, Vector2.Zero,
                facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
        }
    }
}
