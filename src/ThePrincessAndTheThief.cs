/*
 * A quest from The Princess with one unmet condition for gathering lab equipment. UpdateQuest and
 * RewardPlayer add nothing beyond the base class, so completion and reward rest on base behavior
 * or on code outside this class.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class ThePrincessAndTheThief : Quest
    {
        public ThePrincessAndTheThief(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("Daryl sweetie, you need to get me that big gadget thing sitting on that cabinet over there.");
            questDialogue.Add("This is important for me to do science with.");
            questDialogue.Add("What are you waiting for? Get me that equipment!");

            // Starts false and is never set in this class; any code that marks it must use this
            // exact text.
            specialConditions.Add("Gather lab equipment for The Princess", false);
            taskForQuestsPage = "Steal lab equipment for The Princess.";
            questName = "The Princess and the Thief";
            npcName = "The Princess";

            descriptionForJournal = "The Princess noticed some oddly familiar laboratory equipment in the castle and demanded that you steal it for her to buoy her homicidal mania.";
        }

        //add additional stuff that you want the quest to do here. This is only called if the quest is added to the player's mission log.
        public override void UpdateQuest()
        {
            base.UpdateQuest(); //called first, keep this for the completedquest bool to work as intended.
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            //do additional reward logic here if needed.
        }
    }
}
