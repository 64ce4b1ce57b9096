/*
 * Shows a Glockenspiel Key lying on the map inside a spinning ray, bobbing up and down while it
 * can be picked up. Picking it up puts the key in player one's story items.
 */
using Microsoft.Xna.Framework; using Microsoft.Xna.Framework.Audio; using Microsoft.Xna.Framework.Graphics; using Microsoft.Xna.Framework.Input; using System; using System.Collections.Generic; using System.Linq; using System.Xml.Linq;

namespace CynoNix
{
    class GlockenspielKeyCollectible : Collectible
    {
        private int textNum;
        private float rayRotation;
        private float floatCycle;

        public GlockenspielKeyCollectible(int x, int platY)
            : base(Game1.storyItems["Glockenspiel Key"], x, platY)
        {
            collecName = "Glockenspiel Key";
            icon = Game1.storyItemIcons[collecName];


            // The pickup box takes the map texture's own size, with its top at platY.
            rec = new Rectangle(x, platY, textureOnMap.Width, textureOnMap.Height);
        }


        public override void Update()
        {
            base.Update();

            if (pickedUp == false && ableToPickUp == true)
            {
                rayRotation += 1;
                // At 360 the angle wraps to 0, and this frame's bob step is skipped.
                if (rayRotation == 360)
                {
                    rayRotation = 0;
                    return;
                }

                // A 100-tick cycle moves 1 px on every fifth tick. Ticks 0 to 45 raise the key 10
                // px and ticks 50 to 95 lower it 10 px, so there is no drift.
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
            // The key is added whether or not the pickup is silent. Only the pickup sound and the
            // found-item popup depend on silent.
            Game1.g.Player.AddStoryItemWithoutPopup("Glockenspiel Key");

            if (silent == false)
            {
                Chapter.effectsManager.AddFoundItem
                    ("Glockenspiel Key", Game1.storyItemIcons["Glockenspiel Key"], "", 180
                    );
            }


        }

        public override void Draw(SpriteBatch s)
        {
            if (pickedUp == false && ableToPickUp == true)
            {
                // The ray is drawn at 80% size, rotated about its own centre at the item's centre,
                // with degrees converted to radians. The item is drawn after it, on top.
                s.Draw(Game1.textbookRay, new Rectangle(rec.X + (rec.Width / 2), rec.Y + (rec.Height / 2), (int)((float)Game1.textbookRay.Width * 0.8f), (int)((float)Game1.textbookRay.Height * 0.8f)), null, Color.White, rayRotation * ((float)Math.PI / 180f),
                new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0); s.Draw(textureOnMap, rec, Color.White);
            }
        }
    }
}
