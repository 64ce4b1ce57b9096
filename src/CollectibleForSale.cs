/*
 * A shop entry that sells a collectible (a locker combination, a textbook, a key): buying it
 * picks the collectible up as if it had been found.
 */
namespace CynoNix
{
    public class CollectibleForSale : ItemForSale
    {
        public Collectible collectible;

        public CollectibleForSale(Collectible c, float cost, bool canSellOut = true) : base(cost, canSellOut)
        {
            collectible = c;
            name = c is LockerCombo ? c.collecName + "'s Locker Combo" : c.collecName;
            description = c.Description;
            icon = c.Icon;
        }

        public override void Purchase(Player p)
        {
            collectible.PickUpCollectible(false);
        }
    }
}
