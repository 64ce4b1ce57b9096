/*
 * Builds the purchasable key and the quest items by filling in their display name, pickup text,
 * description and icon in each constructor, with textures and icons looked up by name from shared
 * tables on Game1. Items placed on a map get a position rectangle, and items given without a map
 * position get an empty one. The photograph collectible is a self-animating pickup: Update
 * advances a spinning ray angle and a bobbing offset each tick, Draw renders both while the item
 * is still available, and picking it up adds the matching story item and optionally shows a
 * found-item popup.
 */
using System;

namespace CynoNix
{
    public class KeyForSale : ItemForSale
    {
        public KeyForSale(float c, bool canSellOut = true) : base(c, canSellOut)
        {
            this.name = "Silver Key";
            this.description = "A silver room key. Opens silver locks.";
            this.icon = Game1.storyItemIcons["Silver Key"];
        }
    }
    internal class Coal : StoryItem
    {
        /// <summary>
        /// Constructor for an item with no map position: the rectangle is zero-sized and no texture
        /// is set.
        /// </summary>
        public Coal(bool inChest) : base(inChest)
        {
            this.name = "Coal";
            this.pickUpName = "a chunk of coal";
            this.description = "A chunk of dirty coal. Try eating it.";
            this.rec = new Microsoft.Xna.Framework.Rectangle(0, 0, 0, 0);
            this.icon = Game1.storyItemIcons["Coal"]; 
        }
        /// <summary>
        /// Constructor for an item placed on the map: a fixed 70 by 70 rectangle at the given
        /// position.
        /// </summary>
        public Coal(int x, int y) : base(x, y)
        {
            this.name = "Coal";
            this.pickUpName = "a chunk of coal";
            this.description = "A chunk of dirty coal. Try eating it.";
            this.icon = Game1.storyItemIcons["Coal"];
            this.texture = Game1.storyItems["Coal"];
            this.rec = new Microsoft.Xna.Framework.Rectangle(x, y, 70, 70);
        }
    }
    internal class TopSecretBusinessPlans : StoryItem
    {
        public TopSecretBusinessPlans() : base(false)
        {
            this.name = "Top Secret Business Plans";
            this.pickUpName = "Top Secret Business Plans";
            this.description = "Detailed plans outlining a business strategy for selling textbooks.";
            this.rec = new Microsoft.Xna.Framework.Rectangle(0, 0, 0, 0);
            this.icon = Game1.storyItemIcons[this.name];
        }
    }
    internal class PartyInvitation : StoryItem
    {
        public PartyInvitation(int x, int y) : base(x, y)
        {
            this.name = "Party Invitation";
            this.pickUpName = "a party invitation";
            this.description = "An invitation to Chelsea's 'World Wake-Up Day' party.";
            this.texture = Game1.whiteFilter;
            // The texture must be assigned first, because the rectangle takes its size from the
            // texture's width and height.
            this.rec = new Microsoft.Xna.Framework.Rectangle(x, y, this.texture.Width, this.texture.Height);
            this.icon = Game1.storyItemIcons[this.name];
        }
    }
    internal class Scissors : StoryItem
    {
        public Scissors(int x, int y) : base(x, y)
        {
            this.name = "Scissors";
            this.pickUpName = "a pair of metal scissors";
            this.description = "A pair of 100% conductable metal scissors.";
            this.texture = Game1.whiteFilter;
            this.rec = new Microsoft.Xna.Framework.Rectangle(x, y, this.texture.Width, this.texture.Height);
            this.icon = Game1.storyItemIcons[this.name];
        }
    }
    internal class MummifiedFood : StoryItem
    {
        public MummifiedFood(int x, int y) : base(x, y)
        {
            this.name = "Mummy Pie";
            this.pickUpName = "Mummy Pie";
            this.description = "Exquisitely aged pie.";
            this.rec = new Microsoft.Xna.Framework.Rectangle(0, 0, 0, 0);
            this.icon = Game1.storyItemIcons["Mummy Pie"];
        }
    }
    internal class Antlers : StoryItem
    {
        public Antlers(int x, int y) : base(x, y)
        {
            this.name = "Sick-ass Antlers";
            this.description = "These are some really sweet antlers that could definitely be worn on your head if you wanted to.";
            this.texture = Game1.emptyBox;
            this.rec = new Microsoft.Xna.Framework.Rectangle(x, y, this.texture.Width, this.texture.Height);
            this.icon = Game1.storyItemIcons[this.name];
        }
    }
    public class PrincessPhoto : Collectible
    {
        /// <summary>
        /// Ray angle in degrees, from 0 up to 359, advanced by one per Update.
        /// </summary>
        private float rayRotation;
        /// <summary>
        /// Bobbing counter that runs 0 to 99: the first half moves the photo up and the second half
        /// moves it back down.
        /// </summary>
        private float floatCycle;

        public PrincessPhoto(int x, int y) : base(Game1.storyItems["Photograph"], x, y)
        {
            this.collecName = "Photograph";
            this.description = "An old photograph of a girl with golden hair.";
            this.rec = new Microsoft.Xna.Framework.Rectangle(x, y, 127, 117);
            this.icon = Game1.storyItemIcons["Photograph"];
        }
        public override void Update()
        {
            base.Update();
            this.rayRotation++;
            // Wraps the angle at 360 so it stays within one turn; for example, 359 becomes 360 and
            // is reset to 0.
            if(this.rayRotation >= 360)
            {
                this.rayRotation = 0;
            }
            if(this.floatCycle < 50)
            {
                // On counts 0, 5, ..., 45 this raises the photo by one pixel, 10 pixels in all.
                if (this.floatCycle % 5 == 0)
                {
                    this.rec.Y -= 1;
                }
                this.floatCycle++;
            }
            else
            {
                // On counts 50, 55, ..., 95 this lowers the photo by one pixel, 10 pixels in all,
                // so every 100 updates it returns to its starting height.
                if(this.floatCycle % 5 == 0)
                {
                    this.rec.Y += 1;
                }
                this.floatCycle++;
                if(this.floatCycle >= 100)
                {
                    this.floatCycle = 0;
                }
            }
        }
        public override void PickUpCollectible(bool silent = false)
        {
            base.PickUpCollectible(silent);
            // The story item is added without its own popup, and the found-item popup below is
            // shown only when silent is false.
            Game1.g.Player.AddStoryItemWithoutPopup("Photograph", 1);
            if(!silent)
            {
                Chapter.effectsManager.AddFoundItem("Photograph", Game1.storyItemIcons["Photograph"], "", 180);
            }
            
        }
        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch s)
        {
            if (!this.pickedUp && this.ableToPickUp)
            {
                // The ray is placed at the centre of the photo's rectangle and rotates about its
                // own centre. The angle is converted from degrees to radians; for example, 90
                // becomes π/2. It is drawn before the photo so that it appears behind it.
                s.Draw(Game1.textbookRay, new Microsoft.Xna.Framework.Rectangle(this.rec.X + this.rec.Width / 2, this.rec.Y + this.rec.Height / 2, Game1.textbookRay.Width, Game1.textbookRay.Height), null, Microsoft.Xna.Framework.Color.White, (float)(this.rayRotation * (Math.PI / 180)), new Microsoft.Xna.Framework.Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);
                s.Draw(this.textureOnMap, this.rec, Microsoft.Xna.Framework.Color.White);
            }
            // The bubble is drawn whenever it exists, even after pickup.
            if (this.hamMelt != null)
            {
                this.hamMelt.DrawBubble(s, new Microsoft.Xna.Framework.Rectangle(this.rec.X, this.rec.Y, this.rec.Width, this.rec.Height));
            }
        }
    }
}
