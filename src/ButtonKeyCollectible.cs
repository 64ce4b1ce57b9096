/*
 * Shows a Button Key pickup with a rotating ray behind it and a 10 px float. A non-silent pickup
 * records it as one of player one's story items and shows the found-item popup.
 */
using Microsoft.Xna.Framework;using Microsoft.Xna.Framework.Audio;using Microsoft.Xna.Framework.Graphics;using Microsoft.Xna.Framework.Input;using System;using System.Collections.Generic;using System.Linq;using System.Xml.Linq;

namespace CynoNix
{
    class ButtonKeyCollectible : Collectible
    {
        private int textNum;
        private float rayRotation;
        private float floatCycle;

        public ButtonKeyCollectible(int x, int y)
            : base(Game1.storyItems["Button Key"], x, y)
        {
            collecName = "Button Key";
            description = "Possibly the most asinine use of a key so far.";
            icon = Game1.storyItemIcons[collecName];

            // The 70 by 70 box is used for placement and for the ray's centre. Draw below shows
            // the texture at its own size from the box's corner.
            rec = new Rectangle(x, y, 70, 70);

        }


        public override void Update()
        {
            base.Update();

            if (pickedUp == false && ableToPickUp == true)
            {
                // At 360 degrees the angle returns to 0, and that update ends before the float
                // step.
                rayRotation += 1;
                if (rayRotation == 360)
                {
                    rayRotation = 0;
                    return;
                }

                // The float runs 100 ticks. It steps up 1 px each fifth tick during the first half
                // and down during the second, netting zero.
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
            // Both the inventory entry and the popup require a non-silent pickup.
            if (silent == false)
            {
                Game1.g.Player.AddStoryItemWithoutPopup("Button Key");
                Chapter.effectsManager.AddFoundItem
                    ("Button Key", Game1.storyItemIcons["Button Key"], "", 180
                    );
            }

        }

        public override void Draw(SpriteBatch s)
        {
            if (pickedUp == false && ableToPickUp == true)
            {
                s.Draw(Game1.textbookRay, new Rectangle(rec.X + (rec.Width / 2), rec.Y + (rec.Height / 2), (int)((float)Game1.textbookRay.Width * 0.8f), (int)((float)Game1.textbookRay.Height * 0.8f)), null, Color.White, rayRotation * ((float)Math.PI / 180f),
                new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0);
                // The texture is drawn by position, not stretched into the box, so it keeps its
                // native size.
                s.Draw(textureOnMap, new Vector2(rec.X, rec.Y), Color.White);
            }
        }
    }
}
