/*
 * Makes the Break Room Key a map pickup that bobs up and down behind a spinning ray for as long as
 * it can still be taken. Update advances the ray angle and the bob, and Draw renders both from
 * that state. PickUpCollectible adds the key to the player's story items and shows a found-item
 * notice.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class BreakRoomKeyCollectible : Collectible
    {
        private int textNum;
        /// <summary>
        /// Ray angle in degrees. It rises by one per frame, so a full turn takes 360 frames, and
        /// Draw converts it to radians.
        /// </summary>
        private float rayRotation = 0;
        /// <summary>
        /// Bob counter. During frames 0-49 the key rises one pixel on every fifth frame, 10 px in
        /// all. During frames 50-99 it falls the same 10 px, and then the counter wraps, giving a
        /// 100-frame cycle.
        /// </summary>
        private float floatCycle = 0;

        public BreakRoomKeyCollectible(int x, int y)
            : base(Game1.storyItems["Break Room Key"], x, y)
        {
            collecName = "Break Room Key";
            description = "Useful for escaping awkward water cooler talk or maniac co-workers.";
            icon = Game1.storyItemIcons["Break Room Key"];
            rec = new Rectangle(x, y, 70, 70);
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
                    // On the frame the ray wraps, the method returns here, so that frame has no
                    // bob step and the counter does not advance.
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
                Game1.g.Player.AddStoryItemWithoutPopup("Break Room Key");
                Chapter.effectsManager.AddFoundItem("Break Room Key", Game1.storyItemIcons["Break Room Key"], "");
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
