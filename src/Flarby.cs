/*
 * A collectible robot companion item that draws itself until picked up and manages its own prompt.
 * While the player is near and the item is neither in a chest nor picked up, it adds one F-button
 * prompt above itself to the effects manager's list, and otherwise it removes that prompt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class Flarby : StoryItem
    {
        public Flarby(int x, int y) : base(x, y)
        {
            name = "Flarby";
            pickUpName = "a Flarby";
            description = "A robot's best friend!";
            rec = new Rectangle(x, y, 122, 122);
            icon = Game1.storyItemIcons["Flarby"];
            texture = Game1.storyItems["Flarby"];
        }

        public override void Draw(SpriteBatch s)
        {
            // The prompt is 43 wide and centred over the item, 70 above its top; for a 122-wide
            // item it starts 40 to the right of rec.X.
            Rectangle descriptionRec = new Rectangle(rec.X + rec.Width / 2 - 21, rec.Y - 70, 43, 65);

            if (!inChest)
            {
                if (!pickedUp)
                {
                    if (facingRight) s.Draw(texture, rec, new Rectangle(0, 0, 122, 122), Color.White);
                    else s.Draw(texture, rec, null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }

                if (NearPlayer() && !pickedUp && showFButton)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(descriptionRec))
                    {
                        Chapter.effectsManager.AddFButton(descriptionRec);
                    }
                }
                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(descriptionRec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(descriptionRec);
                    }
                }
            }
        }
    }
}
