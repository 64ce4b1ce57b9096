/*
 * Shows The Runner-Up Ring on the map with a rotating ray and a gentle float. A non-silent pickup
 * adds it to player one's story items with a found-item popup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Xml.Linq;

namespace CynoNix
{
    class RunnerUpRingCollectible : Collectible
    {
        private int textNum;
        private float rayRotation;
        private float floatCycle;

        public RunnerUpRingCollectible(int x, int y)
            : base(Game1.storyItems["The Runner-Up Ring"], x, y)
        {
            collecName = "The Runner-Up Ring";
            description = "Voted this year's second best ring for aspiring lunatics.";
            icon = Game1.storyItemIcons[collecName];

            // The ring uses a 100 by 100 box, larger than the 70 by 70 keys, and its texture is
            // stretched to that size.
            rec = new Rectangle(x, y, 100, 100);
            
            
        }


        public override void Update()
        {
            base.Update();

            if (pickedUp == false && ableToPickUp == true)
            {
                // The rotation counts degrees. It is reset at exactly 360, and that update returns
                // before the float step.
                rayRotation += 1;
                if (rayRotation == 360)
                {
                    rayRotation = 0;
                    return;
                }

                // The float cycle is 100 ticks long. The ring rises 1 px on ticks 0, 5, through 45
                // and sinks 1 px on ticks 50 through 95, ending where it started.
                if (floatCycle < 50)
                {
                    if (floatCycle % 5 == 0)
                    {
                        rec.Y -= 1;
                    }


                    floatCycle += 1;
                }
                else
                {
                    if (floatCycle % 5 == 0)
                    {
                        rec.Y += 1;
                    }


                    floatCycle += 1;
                    if (floatCycle >= 100)
                    {
                        floatCycle = 0;
                    }
                }
            }


        }

        public override void PickUpCollectible(bool silent = false)
        {
            base.PickUpCollectible(silent);

            // The inventory add and the popup are both skipped for a silent pickup.
            if (silent == false)
            {
                Game1.g.Player.AddStoryItemWithoutPopup("The Runner-Up Ring");
                Chapter.effectsManager.AddFoundItem
                    ("The Runner-Up Ring", Game1.storyItemIcons["The Runner-Up Ring"], "", 180
                    );
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (pickedUp == false && ableToPickUp == true)
            {
                // The ray rotates about its own midpoint, which is placed on the ring's centre at
                // 80% size. The ring texture is drawn over it.
                s.Draw(Game1.textbookRay, new Rectangle(rec.X + (rec.Width / 2), rec.Y + (rec.Height / 2), (int)((float)Game1.textbookRay.Width * 0.8f), (int)((float)Game1.textbookRay.Height * 0.8f)), null, Color.White, rayRotation * ((float)Math.PI / 180f),
                new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0); s.Draw(textureOnMap, rec, Color.White);
            }
        }
    }
}
