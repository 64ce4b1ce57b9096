/*
 * A quest from The Janitor that completes once the chapter flag playedNewTitsScene is true.
 * UpdateQuest checks that flag on each call and, when it is set, marks the single condition and
 * completedQuest together. Nothing here clears them or adds to the base reward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MeetingKarin : Quest
    {
        public MeetingKarin(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("Now hold on, Daryl. Don't you be listening to this crazy woman. You need to go see that Karin the TV was talking about.");
            questDialogue.Add("I don't know who she is, but if she's hanging out in the old classrooms that means someone let her in -- and that means she might know somethin'.");
            questDialogue.Add("At the very least we can ask why this classroom has changed into a goddamn science land!");
            questDialogue.Add("Kid what the hell are you doing? Go find that Karin person!");

            // UpdateQuest reuses this key verbatim; renaming one without the other breaks the
            // lookup.
            specialConditions.Add("Speak with Karin", false);
            taskForQuestsPage = "Speak with Karin";
            questName = "Meeting Karin";
            npcName = "The Janitor";

            descriptionForJournal = "Before returning to The Princess, The Janitor wanted you to investigate \"Karin\", the person that I-73 kept mentioning. You did so and she beat the snot out of you alongside Mr. Robatto. Luckily the Transparanormal Investigation Team Squad appeared just in time to save you.";
        }

        //add additional stuff that you want the quest to do here. This is only called if the quest is added to the player's mission log.
        public override void UpdateQuest()
        {
            base.UpdateQuest(); //called first, keep this for the completedquest bool to work as intended.

            if (Game1.g.ChapterThree.ChapterBooleans["playedNewTitsScene"])
            {
                specialConditions["Speak with Karin"] = true;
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
