/*
 * A collectible that bobs up and down over a spinning ray while it can be picked up, and gives the
 * player one Stone Scale story item when taken. Update moves the ray angle and a 100-step float
 * cycle, which Draw reads; both stop once the item is picked up or can't be picked up.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class StoneScaleCollectible : Collectible
    {
        private int textNum;
        private float rayRotation;
        private float floatCycle;

        public StoneScaleCollectible(int x, int platY) : base(Game1.storyItems["Stone Scale"], x, platY)
        {
            collecName = "Stone Scale";
            icon = Game1.storyItemIcons[collecName];
            rec = new Rectangle(x, platY, textureOnMap.Width, textureOnMap.Height);
        }

        public override void Update()
        {
            base.Update();

            if (!pickedUp && ableToPickUp)
            {
                ++rayRotation;
                // After a full turn the angle wraps to 0, and the early return skips that frame's
                // float step.
                if (rayRotation == 360)
                {
                    rayRotation = 0;
                    return;
                }

                // The first half of the cycle raises the item 1 pixel at steps 0, 5 … 45, which is
                // 10 pixels up. The second half lowers it by the same 10 pixels, so it never
                // drifts.
                if (floatCycle < 50)
                {
                    if(floatCycle % 5 == 0)
                    { 
                        rec.Y -= 1;
                    }
                    ++floatCycle;
                }

                else
                {
                    if (floatCycle % 5 == 0)
                    {
                        rec.Y += 1;
                    }
                    ++floatCycle;
                    if (floatCycle >= 100)
                    {
                        floatCycle = 0;
                    }
                }
            }
        }

        public override void PickUpCollectible(bool silent = false)
        {
            // silent turns off the base's pickup sound and the found-item popup below.
            base.PickUpCollectible(silent);
            Game1.g.Player.AddStoryItemWithoutPopup("Stone Scale", 1);
            if (!silent)
                Chapter.effectsManager.AddFoundItem("Stone Scale", Game1.storyItemIcons["Stone Scale"], "", 180);
        }

        public override void Draw(SpriteBatch s)
        {
            if (!pickedUp && ableToPickUp)
            {
                // The ray is drawn at 80% size, centred on the item, with its origin at its own
                // centre so it spins in place. rayRotation is in degrees and is turned into
                // radians here.
                s.Draw(Game1.textbookRay, new Rectangle(rec.X + rec.Width / 2, rec.Y + rec.Height / 2, (int)(Game1.textbookRay.Width * 0.8f), (int)(Game1.textbookRay.Height * 0.8f)), null, Color.White, rayRotation * (float)(Math.PI / 180), new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0);
                s.Draw(textureOnMap, rec, Color.White);
            }
        }
    }
}
