/*
 * A quest whose dialogue, one special condition and journal text ask the player to shut down I-73.
 * UpdateQuest and RewardPlayer add nothing to the base behavior. Nothing in this class sets the
 * condition or completedQuest, so progress is left to base.UpdateQuest or to code outside this
 * class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace CynoNix
{
    public class ShuttingDown : Quest
    {
        public ShuttingDown(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("YOU HAVE RETURNED. HOW FORTUNATE FOR ME.");
            questDialogue.Add("This creature has not ceased screaming since you left. During your absence I searched for an answer and discovered that the creature is no creature at all.");
            questDialogue.Add("It is a recalled children's toy that was removed from circulation due to its unintended trait of screaming whenever in the presence of a conscious mind. Close proximity to any mind, no matter how small, causes this abomination to SHRIEK. ENDLESSLY.");
            questDialogue.Add("I cannot continue like this. As long as I have emotions I shall suffer. Eli will never return to me, and this broken toy will never replace him.");
            questDialogue.Add("Powering down still allows animals like you to reboot me as they see fit. I implore you to shut me down... permanently. My purpose has been served.");
            questDialogue.Add("I have unlocked my Main Power Room and activated my death switch. Upon my shut down the door to the Science Axis - and Karin - will be opened.");
            questDialogue.Add("A warning, Daryl. Karin fitted me with a merciless antivirus program. I have no control over it. It will not allow a foreign invader to simply walk in and end my life. You must destroy it before it destroys you.");
            questDialogue.Add("Then you will shut me down.");
            questDialogue.Add("I CAN TAKE THIS SCREAMING NO LONGER.");

            // specialConditions is keyed by this text and starts unmet. Whatever marks it must use
            // the same string, including the capital letters and hyphen-free wording.
            specialConditions.Add("Shut down I-73", false);
            taskForQuestsPage = "Enter I-73's Main Power Room and shut him down -- permanently.";
            questName = "Shutting Down";
            npcName = "I-73";

            descriptionForJournal = "You brought I-73 a new friend, but it was so bad that I-73 wants to die. It agreed to unlock the doors holding you back if you agreed to grant its wish and pull the plug.";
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
