/*
 * A shooting star that now and then streaks down across a desert sky. It waits a random time, then
 * crosses from its start point down to the left over a set distance, and starts waiting again. The
 * map draws it with its own star texture in the sky layer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ShootingStar
    {
        Vector2 start, pos;
        int distance;
        int waitTimer;
        float alpha;

        public ShootingStar(int x, int distance, int y)
        {
            start = new Vector2(x, y);
            this.distance = distance;
            pos = start;
            waitTimer = Game1.randomNumberGen.Next(120, 600);
        }

        public void Update()
        {
            if (waitTimer > 0)
            {
                waitTimer--;
                return;
            }

            pos += new Vector2(-12, 6);
            float travelled = start.X - pos.X;
            alpha = 1f - travelled / distance;

            if (travelled >= distance)
            {
                pos = new Vector2(start.X + Game1.randomNumberGen.Next(0, distance), start.Y);
                start = pos;
                waitTimer = Game1.randomNumberGen.Next(300, 900);
                alpha = 0;
            }
        }

        public void Draw(SpriteBatch s, Texture2D star)
        {
            if (waitTimer <= 0)
                s.Draw(star, pos, Color.White * alpha);
        }
    }
}
