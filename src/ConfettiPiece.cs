/*
 * One reusable confetti piece. It starts finished and invisible; Setup launches it from a position
 * with a fall speed and a lower limit, Update drops and spins it each frame until it passes that
 * limit, and Draw skips finished pieces. Calling Setup again reuses the same object.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class ConfettiPiece
    {
        public Vector2 pos;
        public int speed;
        public int maxHeight;
        /// <summary>
        /// Setup sets it to 1, and Draw multiplies the white tint by it.
        /// </summary>
        public float alpha;
        public float rotation;
        public float rotAmount;
        public bool finished = true;

        public ConfettiPiece()
        {

        }

        public void Setup(Vector2 p, int speed, int maxHeight)
        {
            pos = p;
            this.speed = speed;
            this.maxHeight = maxHeight;
            alpha = 1;
            finished = false;
            rotation = Game1.randomNumberGen.Next(360);
            // Random.Next excludes its upper bound, so the spin is -2, -1, 0 or 1 degrees per
            // frame.
            rotAmount = Game1.randomNumberGen.Next(-2, 2);
        }
        public void Reset()
        {
            finished = true;
        }

        public void Update()
        {
            if(!finished)
            {
                this.rotation += this.rotAmount;
                pos.Y += speed;
                // maxHeight is a screen Y rather than a height: the piece finishes once it falls
                // below that line.
                if (pos.Y > maxHeight)
                {
                    this.finished = true;
                }
            }
        }

        public void Draw(SpriteBatch s, Texture2D sprite)
        {
            if (!finished)
                s.Draw(sprite, pos, null, Color.White * alpha, rotation * ((float)Math.PI / 180), new Vector2(7, 8), 1, SpriteEffects.None, 0);
        }
    }
}
