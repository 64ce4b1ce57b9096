/*
 * Shows a Library Card pickup with a spinning ray behind it and a slow bob. A non-silent pickup
 * adds the card to player one's story items and shows a found-item popup.
 */
using Microsoft.Xna.Framework;using Microsoft.Xna.Framework.Audio;using Microsoft.Xna.Framework.Graphics;using Microsoft.Xna.Framework.Input;using System;using System.Collections.Generic;using System.Linq;using System.Xml.Linq;

namespace CynoNix
{
    class LibraryCardCollectible : Collectible
    {
        private int textNum;
        private float rayRotation;
        private float floatCycle;

        public LibraryCardCollectible(int x, int y)
            : base(Game1.storyItems["Library Card"], x, y)
        {
            collecName = "Library Card";
            description = "Grants access to the Water Falls High School library.";
            icon = Game1.storyItemIcons[collecName];

            // The pickup box is fixed at 70 by 70, and the texture is stretched to fit it.
            rec = new Rectangle(x, y, 70, 70);
        }


        public override void Update()
        {
            base.Update();

            if (pickedUp == false && ableToPickUp == true)
            {
                // The ray turns one degree per update. On reaching 360 it resets and skips that
                // update's bob.
                rayRotation += 1;
                if (rayRotation == 360)
                {
                    rayRotation = 0;
                    return;
                }

                // The bob moves 1 px on ticks divisible by 5: up during ticks 0 to 49 and down
                // during 50 to 99. The net movement is zero each 100-tick cycle.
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

            // Adding the card and showing the popup both happen only on a non-silent pickup, with
            // the popup given 180 and an empty text.
            if (silent == false)
            {
                Game1.g.Player.AddStoryItemWithoutPopup("Library Card");
                Chapter.effectsManager.AddFoundItem
                    ("Library Card", Game1.storyItemIcons["Library Card"], "", 180
                    );
            }

        }

        public override void Draw(SpriteBatch s)
        {
            if (pickedUp == false && ableToPickUp == true)
            {
                // The ray is scaled to 0.8 and centred on the card by its texture-centre origin.
                // The card is drawn last, on top.
                s.Draw(Game1.textbookRay, new Rectangle(rec.X + (rec.Width / 2), rec.Y + (rec.Height / 2), (int)((float)Game1.textbookRay.Width * 0.8f), (int)((float)Game1.textbookRay.Height * 0.8f)), null, Color.White, rayRotation * ((float)Math.PI / 180f),
                new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0); s.Draw(textureOnMap, rec, Color.White);
            }
        }
    }
}
