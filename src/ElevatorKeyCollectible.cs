/*
 * Shows an Elevator Key pickup that floats and spins a ray behind itself while available. A
 * non-silent pickup places the key among player one's story items and announces it.
 */
using Microsoft.Xna.Framework;using Microsoft.Xna.Framework.Audio;using Microsoft.Xna.Framework.Graphics;using Microsoft.Xna.Framework.Input;using System;using System.Collections.Generic;using System.Linq;using System.Xml.Linq;

namespace CynoNix
{
    class ElevatorKeyCollectible : Collectible
    {
        private int textNum;
        private float rayRotation;
        private float floatCycle;

        public ElevatorKeyCollectible(int x, int y)
            : base(Game1.storyItems["Elevator Key"], x, y)
        {
            collecName = "Elevator Key";
            description = "Calls the elevator that leads to Frankenstein's Lab.";
            icon = Game1.storyItemIcons[collecName];

            // The 70 by 70 box is both the pickup area and the drawn size of the texture.
            rec = new Rectangle(x, y, 70, 70);
        }


        public override void Update()
        {
            base.Update();

            if (pickedUp == false && ableToPickUp == true)
            {
                // One degree per update gives a full ray turn every 360 updates. The reset update
                // returns early, so the bob pauses for that update.
                rayRotation += 1;
                if (rayRotation == 360)
                {
                    rayRotation = 0;
                    return;
                }

                // Moves 1 px on every fifth tick: 10 px up over ticks 0 to 49, then 10 px down
                // over 50 to 99, before the counter restarts.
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

            // A silent pickup neither adds the key nor shows the found-item popup.
            if (silent == false)
            {
                Game1.g.Player.AddStoryItemWithoutPopup("Elevator Key");
                Chapter.effectsManager.AddFoundItem
                    ("Elevator Key", Game1.storyItemIcons["Elevator Key"], "", 180
                    );
            }

        }

        public override void Draw(SpriteBatch s)
        {
            if (pickedUp == false && ableToPickUp == true)
            {
                // The destination rectangle's corner is the key's centre. With the ray's origin at
                // its texture centre, the 80% ray turns around the key.
                s.Draw(Game1.textbookRay, new Rectangle(rec.X + (rec.Width / 2), rec.Y + (rec.Height / 2), (int)((float)Game1.textbookRay.Width * 0.8f), (int)((float)Game1.textbookRay.Height * 0.8f)), null, Color.White, rayRotation * ((float)Math.PI / 180f),
                new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0); s.Draw(textureOnMap, rec, Color.White);
            }
        }
    }
}
