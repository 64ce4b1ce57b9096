/*
 * One entry of a shop's stock: a name, description and icon filled in by the subclass, a price,
 * and whether it sells out after one purchase. Purchase hands the bought thing to the player.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ItemForSale
    {
        protected string name, description;
        protected Texture2D icon;
        public float cost;
        public bool canSellOut;
        public bool soldOut;

        public string Name { get { return name; } }
        public string Description { get { return description; } }
        public Texture2D Icon { get { return icon; } }

        public ItemForSale(float cost, bool canSellOut = true)
        {
            this.cost = cost;
            this.canSellOut = canSellOut;
        }

        public virtual void Purchase(Player p)
        {
            if (this is StoryItemForSale)
                p.AddStoryItem((this as StoryItemForSale).item.Name, (this as StoryItemForSale).item.PickUpName, 1);
            else if (this is KeyForSale)
            {
                p.SilverKeys++;
                Chapter.effectsManager.AddFoundItem(name, icon, "", 180);
            }
            else if (this is MapUpgrade)
            {
                if (!Game1.g.Notebook.mapUpgrades.Contains((this as MapUpgrade).type))
                    Game1.g.Notebook.mapUpgrades.Add((this as MapUpgrade).type);
                Chapter.effectsManager.AddFoundItem(name, icon, "", 180);
            }
        }
    }
}
