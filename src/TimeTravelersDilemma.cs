/*
 * A quest that finishes when the chapter flag answerRead has been set elsewhere. UpdateQuest polls
 * that flag on each call while the quest is in the mission log, and once it is true, marks both
 * the single special condition and completedQuest. Nothing here clears them again, and
 * RewardPlayer adds nothing beyond base.RewardPlayer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace CynoNix
{
    public class TimeTravelersDilemma : Quest
    {
        public TimeTravelersDilemma(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("Correct. Eli built me and left me alone with a near infinite consciousness and no one to talk to.");
            questDialogue.Add("Eli had a knack for involving himself in most things. He created me to solve his problems, as all of you humans tend to do - simply use us machines to fix your mistakes and abandon us once you are satisfied. Or bored. Eli was too impatient to wait the 2,003.7 years it would take to answer his question, so he left.");
            questDialogue.Add("As if he expected me to solve such a complicated dilemma overnight. Of course I found the answer, eventually. I constructed an auxiliary terminal to keep it safe once the crippling loneliness set in. I then turned myself off.");
            questDialogue.Add("He should be through that door over there if you would like to speak with him. I shall warn you that you may not find him as warm or welcoming as I. Allow me to open the door for you...");
            questDialogue.Add("I DO NOT LIKE THIS NEW FRIEND THAT YOU HAVE FOUND FOR ME.");

            // The text contains an escaped quote and a line break. UpdateQuest looks the condition
            // up by the identical string, so any edit must be made in both places.
            specialConditions.Add("Retrieve \"The Answer\" from the nearby\nauxilary terminal", false);
            taskForQuestsPage = "While I-73 bonds with his new friend, visit the nearby auxilary terminal to retrieve \"The Answer\" that Eli built I-73 to find.";
            questName = "The Time Traveler's Dilemma";
            npcName = "I-73";

            descriptionForJournal = "After letting on that it was built by Eli, I-73 invited you inside to find out exactly what its orginal purpose was. Like most machines, it was built to help time travellers undo their mistakes.";
        }

        //add additional stuff that you want the quest to do here. This is only called if the quest is added to the player's mission log.
        public override void UpdateQuest()
        {
            base.UpdateQuest(); //called first, keep this for the completedquest bool to work as intended.

            // Completion follows the flag on the next update with no other call needed. The
            // condition is marked before completedQuest, and both are set together.
            if (Game1.g.ChapterThree.ChapterBooleans["answerRead"])
            {
                specialConditions["Retrieve \"The Answer\" from the nearby\nauxilary terminal"] = true;
                completedQuest = true;
            }
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            //do additional reward logic here if needed.
        }
    }
}
