/*
 * The Hair of Gold that Paul's errand needs: the Princess' hairbrush, full of her hair, lying in
 * her room. It has no icon of its own, so it is taken without the found-item popup.
 */
namespace CynoNix
{
    internal class HairOfGoldItem : StoryItem
    {
        public HairOfGoldItem(int x, int y) : base(x, y)
        {
            name = "Hair of Gold";
            pickUpName = "Hair of Gold";
            description = "The Princess' hairbrush, full of her golden hair.";
        }

        public override void PickUp()
        {
            pickedUp = true;
            player.AddStoryItemWithoutPopup(name, 1);
            Sound.PlayGlobalSoundEvent("object_pickup_misc");
        }
    }
}
