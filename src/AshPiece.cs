/*
 * Implements a reusable rising ash particle. Setup places it with an upward speed, a random
 * starting angle and full alpha. Update lifts it by speed and turns it one degree each update.
 * Once it rises above maxHeight, Update fades it by 0.01 per update, so it finishes about 100
 * updates later. finished starts true, so a new piece draws nothing until Setup runs, and any
 * finished piece can be set up again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class AshPiece
    {
        public Vector2 pos;
        public int speed;
        public int maxHeight;
        public float alpha;
        public float rotation;
        /// <summary>
        /// While true, Update and Draw do nothing.
        /// </summary>
        public bool finished = true;

        public AshPiece()
        {
            
        }

        public void Setup(Vector2 p, int speed, int maxHeight)
        {
            pos = p;
            this.speed = speed;
            this.maxHeight = maxHeight;
            alpha = 1;
            finished = false;
            // The angle is in degrees, 0..359; Draw converts it to radians.
            rotation = Game1.randomNumberGen.Next(360);
        }

        public void Reset()
        {
            finished = true;
        }

        public void Update()
        {
            if(!finished)
            {
                rotation += 1;
                pos.Y -= speed;

                // maxHeight is a y coordinate, and y decreases as the piece rises, so fading
                // begins once the piece is above that line.
                if(pos.Y < maxHeight)
                {
                    alpha -= 0.01f;

                    if(alpha <= 0)
                    {
                        finished = true;
                    }
                }
            }
        }

        public void Draw(SpriteBatch s, Texture2D sprite)
        {
            if (!finished)
            {
                s.Draw(sprite, pos, null, Color.White * alpha, MathHelper.ToRadians(rotation), Vector2.Zero, 1, SpriteEffects.None, 0);
            }
        }
    }
}
