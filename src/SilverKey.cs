/*
 * A silver key pick-up, placed on a map or given as a reward: it adds one to the player's silver
 * keys, which open the silver locks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SilverKey : Collectible
    {
        public SilverKey() : this(0, 0)
        {
        }

        public SilverKey(int x, int y) : base(Game1.storyItemIcons["Silver Key"], x, y)
        {
            collecName = "Silver Key";
            description = "A silver room key. Opens silver locks.";
            icon = Game1.storyItemIcons["Silver Key"];
            rec = new Rectangle(x, y, 70, 70);
        }

        public override void Update()
        {
            base.Update();
            UpdateRayAndBob();
        }

        public override void PickUpCollectible(bool silent = false)
        {
            base.PickUpCollectible(silent);
            player.SilverKeys++;
            if (!silent)
                Chapter.effectsManager.AddFoundItem(collecName, icon, "", 180);
        }

        public override void Draw(SpriteBatch s)
        {
            if (!pickedUp && (ableToPickUp || unableToPickUpButVisible))
                DrawWithRay(s, textureOnMap, rayRotation);
            if (hamMelt != null)
                hamMelt.DrawBubble(s, rec);
        }
    }
}
