/*
 * Base of the quest items: placed on a map it draws itself until picked up, shows the F-button
 * prompt while the player stands on it and is picked up with the interact key; given from a
 * chest, shop or reward it only carries its name, description and icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Quest item built either with a position and a 70 by 70 rec for the map, or with only the
    /// inChest flag for use as a reward. On the map, Update picks it up when the player's VitalRec
    /// overlaps rec and interact is pressed. Draw keeps its F-button rectangle in the effects
    /// manager's list only while the player is near, the item is not taken and showFButton is set.
    /// </summary>
    public class StoryItem
    {
        public string uniqueID;
        protected string name, pickUpName, description;
        protected Rectangle rec;
        protected Texture2D icon, texture;
        protected bool inChest, pickedUp;
        protected bool facingRight = true;
        protected bool showFButton = true;
        /// <summary>
        /// This is read through Game1.g on every use, so it follows whichever Player the game holds
        /// at that moment.
        /// </summary>
        protected Player player { get { return Game1.g.Player; } }
        public Vector2 position;

        public string Name { get { return name; } }
        public string PickUpName { get { return pickUpName; } }
        public string Description { get { return description; } }
        public Texture2D Icon { get { return icon; } }
        public bool PickedUp { get { return pickedUp; } set { pickedUp = value; } }

        public StoryItem(int x, int y)
        {
            position = new Vector2(x, y);
            rec = new Rectangle(x, y, 70, 70);
        }

        /// <summary>
        /// This constructor leaves rec and position at zero. With inChest true, Update and Draw do
        /// nothing.
        /// </summary>
        public StoryItem(bool inChest)
        {
            this.inChest = inChest;
        }

        public virtual bool NearPlayer()
        {
            return player.VitalRec.Intersects(rec);
        }

        Rectangle FButtonRec()
        {
            // The prompt is centred above the item. For a 70-wide rec at x 100 it starts at x 114,
            // 70 pixels above the top.
            return new Rectangle(rec.X + rec.Width / 2 - 21, rec.Y - 70, 43, 65);
        }

        public void SetTextureAndRecSize(Texture2D t)
        {
            texture = t;
            rec.Width = t.Width;
            rec.Height = t.Height;
        }

        public virtual void Update()
        {
            if (!inChest && !pickedUp && NearPlayer() && HelperMethods.InteractPressed())
                PickUp();
        }

        public virtual void PickUp()
        {
            pickedUp = true;
            player.AddStoryItem(name, pickUpName, 1);
            Sound.PlayGlobalSoundEvent("object_pickup_misc");
            // The rectangle is rebuilt from rec, so it matches the one Draw added only as long as
            // rec has not moved since.
            Chapter.effectsManager.fButtonRecs.Remove(FButtonRec());
        }

        public virtual void Draw(SpriteBatch s)
        {
            if (inChest)
                return;

            if (!pickedUp && texture != null)
            {
                if (facingRight)
                    s.Draw(texture, rec, Color.White);
                else
                    s.Draw(texture, rec, null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            }

            Rectangle fRec = FButtonRec();
            if (NearPlayer() && !pickedUp && showFButton)
            {
                if (!Chapter.effectsManager.fButtonRecs.Contains(fRec))
                    Chapter.effectsManager.AddFButton(fRec);
            }
            else if (Chapter.effectsManager.fButtonRecs.Contains(fRec))
                Chapter.effectsManager.fButtonRecs.Remove(fRec);
        }
    }
}
