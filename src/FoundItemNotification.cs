/*
 * Shows a "NEW ITEM" notice with the item's icon and name at fixed screen positions. Update counts
 * timer down once per call and sets the inherited finished flag when it reaches zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class FoundItemNotification : Notification
    {
        int timer;
        string itemName;
        Texture2D icon;
        float foundItemAlpha = 1; 

        public FoundItemNotification(string itemName, Texture2D icon, int timer)
        {
            this.timer = timer;
            this.icon = icon;
            this.itemName = itemName;
        }
        public override void Update()
        {
            // A timer that starts at zero or below is never decremented, so finished is never set
            // for it.
            if (timer > 0)
            {
                timer--;
                if (timer == 0)
                {
                    finished = true;
                }
            }
        }
        public override void Draw(SpriteBatch s)
        {
            // Fading starts in the last 100 ticks and takes 0.01 off alpha for each Draw call, so
            // going from 1 to 0 takes about 100 draws.
            if(timer < 100)
                foundItemAlpha -= 0.01f;
            s.Draw(icon, new Vector2(86, 261), null, Color.White * foundItemAlpha, 0, new Vector2(35, 35), 0.9f, SpriteEffects.None, 0);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, "NEW ITEM",                1,  123, 235, Color.Black * foundItemAlpha,   Color.White * foundItemAlpha,    0.75f);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, itemName,   1,  123, 257, Color.Black * foundItemAlpha,   Color.White * foundItemAlpha,    0.63f);
        }
    }
}
