/*
 * Makes the Cellar Key a 70 x 70 map pickup that floats behind a rotating ray while it can still
 * be collected. Update advances the ray angle and the float height, and Draw uses both.
 * PickUpCollectible, when not silent, adds the key to the player's story items and shows a
 * found-item notice.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CellarKeyCollectible : Collectible
    {
        private int textNum;
        /// <summary>
        /// Ray angle, one degree per frame, reset to zero at 360. Draw spins the ray around the
        /// key's center at 80% of its texture size.
        /// </summary>
        private float rayRotation = 0;
        /// <summary>
        /// Float phase over 100 frames. The key moves up 1 px every fifth frame for the first 50
        /// and down the same way for the rest, 10 px each way.
        /// </summary>
        private float floatCycle = 0;

        public CellarKeyCollectible(int x, int y)
            : base(Game1.storyItems["Cellar Key"], x, y)
        {
            collecName = "Cellar Key";
            description = "Used for getting out of spooky cellars that you're trapped in.";
            icon = Game1.storyItemIcons["Cellar Key"];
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
                    // Returning here costs the float one frame each time the ray completes a turn.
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
                Game1.g.Player.AddStoryItemWithoutPopup("Cellar Key");
                Chapter.effectsManager.AddFoundItem("Cellar Key", Game1.storyItemIcons["Cellar Key"], "");
            }
        }
        public override void Draw(SpriteBatch s)
        {
            if (pickedUp == false && ableToPickUp == true)
            {
                s.Draw(Game1.textbookRay, new Rectangle(rec.X + rec.Width / 2, rec.Y + rec.Height / 2, (int)(Game1.textbookRay.Width * 0.8f), (int)(Game1.textbookRay.Height * 0.8f)), null, Color.White, (float)(rayRotation * (System.Math.PI / 180)), new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0);
                s.Draw(textureOnMap, rec, Color.White);
            }
        }
    }
}
