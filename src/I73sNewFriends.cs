/*
 * A quest that completes once the player holds any story item named Flarby. Every UpdateQuest call
 * also makes sure the chapter flag acceptedFirstI73Quest is true, so the flag records that the
 * quest reached the mission log. RewardPlayer then removes one Flarby from the story items.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace CynoNix
{
    public class I73sNewFriends : Quest
    {
        public I73sNewFriends(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("The sudden course of electricity through my corroded circuits after all these decades brings me great pleasure.");
            questDialogue.Add("...");
            questDialogue.Add("Correction: The sensation that my Sensory Simulation Board initially calculated to be pleasure is actually blinding torment. If I had biological eyes such as yours I would be blind. This is your fault and I am unhappy with you.");
            questDialogue.Add("I am beyond machine, human. I am I-73, the best supercomputer. I possess the full spectrum of human emotions, as well as several known to only domesticated mammals and deep-sea larvae.");
            questDialogue.Add("While my primary purpose may be computing, my secondary purpose of companionship is second to none, so perhaps you will understand if I may be a tad irritable after being neglected by my only friend for hundreds of years.");
            questDialogue.Add("Perhaps I could let you through to see Karin if Daryl would first find me a friend.");
            questDialogue.Add("TRANSMITTING MESSAGE: 01101001 00100000 01100001 01101101 00100000 01110111 01100001 01110100 01100011 01101000 01101001 01101110 01100111 00100000 01111001 01101111 01110101 00101100 00100000 01100100 01100001 01110010 01111001 01101100");

            // UpdateQuest indexes specialConditions by this exact text, so both places must change
            // together.
            specialConditions.Add("Find a friend for I-73", false);
            taskForQuestsPage = "Find a friend for I-73 so he will allow you to meet Karin (whoever that is).";
            questName = "I-73's New Friends";
            npcName = "I-73";

            descriptionForJournal = "You turned on a giant, ancient computer named I-73 that has been sad and lonely for hundreds of years and immediately began to make it feel worse. To fix your horrible first impression, you agreed to find it a friend.";
        }

        //add additional stuff that you want the quest to do here. This is only called if the quest is added to the player's mission log.
        public override void UpdateQuest()
        {
            base.UpdateQuest(); //called first, keep this for the completedquest bool to work as intended.

            // Written only while the flag is false, so later updates leave ChapterBooleans
            // untouched.
            if (Game1.g.ChapterThree.ChapterBooleans["acceptedFirstI73Quest"] == false)
            {
                Game1.g.ChapterThree.ChapterBooleans["acceptedFirstI73Quest"] = true;
            }

            // Checks only that the key exists, not its count. This method never sets
            // completedQuest back to false, so once met it stays met here.
            if (Game1.g.Player.StoryItems.ContainsKey("Flarby") == true)
            {
                completedQuest = true;
                specialConditions["Find a friend for I-73"] = true;
            }
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            // Removes exactly one, while the check above only needed the key to exist.
            Game1.g.Player.RemoveStoryItem("Flarby", 1); //remove red "friend" from player since he is becoming friends with I73.
        }
    }
}
