/*
 * Wraps a story item as a shop entry, with the price and sell-out behaviour handled by
 * ItemForSale.
 */
namespace CynoNix
{
    public class StoryItemForSale : ItemForSale
    {
        public StoryItem item;

        public StoryItemForSale(StoryItem i, float c, bool canSellOut = true) : base(c, canSellOut)
        {
            item = i;
            // Name, description and icon are read from the item once, when the entry is
            // constructed.
            name = item.Name;
            description = item.Description;
            icon = item.Icon;
        }
    }
}
