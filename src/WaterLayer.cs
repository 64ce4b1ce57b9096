/*
 * A water strip that sways and bobs around a fixed anchor point, or scrolls for a moving boat.
 * Update changes either the horizontal sway offset or, for a moving boat, the scroll position
 * wrapX, and it changes the vertical bob offset in both modes. The Draw methods then place the
 * texture at the anchor plus both offsets. DrawLinearWrap uses wrapX as the left edge of the
 * source rectangle, so the texture slides by one pixel per update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class WaterLayer
    {
        /// <summary>
        /// Anchor position; the drawn position is this plus xOffset and yOffset.
        /// </summary>
        public float x;
        public float y;

        public float xOffset;
        public float yOffset;
        public float wrapX;

        float maxOffset = 50;
        /// <summary>
        /// The constructor overwrites this with 5, so the bob range is ±5.
        /// </summary>
        float maxYOffset = 10;

        bool goingLeft = true;
        bool goingUp = true;

        public bool boatMoving;

        public WaterLayer(Vector2 pos, bool boatMoving = false)
        {
            maxYOffset = 5;
            x = pos.X;
            y = pos.Y;
            // Next has an exclusive upper bound, so layers start between -50 and 49 and their sway
            // phases are staggered.
            xOffset = Game1.randomNumberGen.Next(-(int)maxOffset, (int)maxOffset);
            yOffset = Game1.randomNumberGen.Next(-(int)maxYOffset, (int)maxYOffset);

            if (Game1.randomNumberGen.Next(2) == 0)
                goingLeft = false;
            if (Game1.randomNumberGen.Next(2) == 0)
                goingUp = false;

            this.boatMoving = boatMoving;
        }

        public void Update()
        {
            if (boatMoving == true)
            {
                // In boat mode horizontal sway is frozen at its starting offset and only the
                // source window advances.
                wrapX++;

                if (wrapX > float.MaxValue)
                    wrapX = 0;
            }
            else
            {

                // Despite the name, goingLeft being true increases xOffset. At 0.5 per update, a
                // full sweep from -50 to 50 takes 200 updates.
                if (goingLeft == true)
                {
                    xOffset += 0.5f;

                    if (xOffset >= maxOffset)
                    {
                        xOffset = maxOffset;
                        goingLeft = false;
                    }
                }
                else
                {
                    xOffset -= 0.5f;


                    if (xOffset <= -maxOffset)
                    {
                        xOffset = -maxOffset;
                        goingLeft = true;
                    }
                }
            }

            // The bob runs in both modes; at 0.25 per update, a sweep from -5 to 5 takes 40
            // updates.
            if (goingUp == false)
            {
                yOffset += 0.25f;

                if (yOffset >= maxYOffset)
                {
                    yOffset = maxYOffset;
                    goingUp = true;
                }
            }
            else
            {
                yOffset -= 0.25f;

                if (yOffset <= -maxYOffset)
                {
                    yOffset = -maxYOffset;
                    goingUp = false;
                }
            }
        }

        public void Draw(SpriteBatch s, Texture2D tex)
        {
            s.Draw(tex, new Vector2(x + xOffset, y + yOffset), Color.White);
        }

        public void DrawLinearWrap(SpriteBatch s, Texture2D tex)
        {
            s.Draw(tex, new Vector2(x + xOffset, y + yOffset), new Rectangle((int)wrapX, 2, tex.Width, tex.Height), Color.White);
        }

        /// <summary>
        /// Same as the one above, but the source is mapWidth pixels wide instead of the texture
        /// width, so the strip can span the whole map.
        /// </summary>
        public void DrawLinearWrap(SpriteBatch s, Texture2D tex, int mapWidth)
        {
            s.Draw(tex, new Vector2(x + xOffset, y + yOffset), new Rectangle((int)wrapX, 2, mapWidth, tex.Height), Color.White);
        }
    }
}
