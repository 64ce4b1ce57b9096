/*
 * Makes the Castle Key a 100 x 75 map pickup that bobs behind a spinning ray until it is taken.
 * Update changes the ray angle and the bob height each frame, and Draw reads both.
 * PickUpCollectible, unless silent, adds the key to the player's story items and queues a
 * found-item notice.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CastleKeyCollectible : Collectible
    {
        private int textNum;
        /// <summary>
        /// Degrees, one added per frame, giving one full ray turn every 360 frames. Draw converts
        /// the value to radians and spins the ray about the key's center.
        /// </summary>
        private float rayRotation = 0;
        /// <summary>
        /// Counts 0 to 99. On every fifth count the key moves one pixel: up for counts below 50,
        /// down from 50 on. That gives a 10 px rise and fall every 100 counts.
        /// </summary>
        private float floatCycle = 0;

        public CastleKeyCollectible(int x, int y)
            : base(Game1.storyItems["Castle Key"], x, y)
        {
            collecName = "Castle Key";
            description = "Given to all of Dr. Frankenstein's trusty servant monsters.";
            icon = Game1.storyItemIcons[collecName];
            rec = new Rectangle(x, y, 100, 75);
        }

        public override void Update()
        {
            base.Update();

            if (pickedUp == false && ableToPickUp == true)
                {
                    rayRotation++;
                    if (rayRotation == 360)
                    {
                        rayRotation = 0;
                        // The early return skips the bob on the frame the ray wraps, and the
                        // counter does not advance on that frame.
                        return;
                    }



                    if (floatCycle < 50)
                    {
                        if (floatCycle % 5 == 0)
                            rec.Y--;
                        floatCycle++;
                    }

                    else
                    {
                        if (floatCycle % 5 == 0)
                            rec.Y++;
                        floatCycle++;
                        if (floatCycle >= 100)
                            floatCycle = 0;
                    }
                }
        }
        public override void PickUpCollectible(bool silent = false)
        {
            base.PickUpCollectible(silent);
            if (!silent)
            {
                Game1.g.Player.AddStoryItemWithoutPopup("Castle Key");
                Chapter.effectsManager.AddFoundItem("Castle Key", Game1.storyItemIcons["Castle Key"], "");
            }
        }
        public override void Draw(SpriteBatch s)
        {
            if (pickedUp == false && ableToPickUp == true)
            {
                s.Draw(Game1.textbookRay, new Rectangle(rec.X + rec.Width / 2, rec.Y + rec.Height / 2, (int)(Game1.textbookRay.Width * 0.8f), (int)(Game1.textbookRay.Height * 0.8f)), null, Color.White, (float)(rayRotation * (Math.PI / 180)), new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0);
                s.Draw(textureOnMap, rec, Color.White);
            }
        }

    }
}
