/*
 * Defines a quest, story or side as set by the bool passed to base, whose dialogue, single special
 * condition and journal text send the player to The Princess.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TutoringLesson : Quest
    {
        public TutoringLesson(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("Hey, nerd. I'm happy to see you know how to use that phone of yours.");
            questDialogue.Add("I need you to come see me ASAP. For, you know... tutoring. Or whatever.");
            questDialogue.Add("See you soon.");
            questDialogue.Add("There you are! Finally.");

            // The condition starts false. UpdateQuest here adds nothing, so this class never marks
            // the condition or completedQuest itself; that is left to base.UpdateQuest or code
            // outside this class.
            specialConditions.Add("Go speak with The Princess", false);
            taskForQuestsPage = "Go speak with The Princess";
            questName = "Tutoring Lesson";
            npcName = "The Princess";

            descriptionForJournal = "The Princess wanted you to come see here for some... rather sinister reasons.";
        }

        //add additional stuff that you want the quest to do here. This is only called if the quest is added to the player's mission log.
        public override void UpdateQuest()
        {
            base.UpdateQuest(); //called first, keep this for the completedquest bool to work as intended.

            //do additional quest logic here if needed.
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            //do additional reward logic here if needed.
        }
    }
}
