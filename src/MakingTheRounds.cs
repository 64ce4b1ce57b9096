/*
 * Defines the "Making the Rounds" story quest, whose three visit conditions mirror the
 * paulVisited, janitorVisited and princessVisited flags in ChapterFive's ChapterBooleans.
 * UpdateQuest copies those flags into the conditions on every call. Once all three are true, it
 * marks the quest complete and raises completedFirstQuest.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class MakingTheRounds : Quest
    {
        public MakingTheRounds(bool story) : base(story)
        {
            questDialogue.Add("Mm? Oh, you're still here. Sorry, I got to readin' the journal again! Heh heh heh!");
            questDialogue.Add("Hey, If you don't mind I think I'm gonna take a break from talking for a bit so I can give the journal the undivided attention it deserves. I bet some other folks would love to talk to ya, though!");
            // ChapterFiveOpening2 gives this same line to the side-quest Journal Enthusiast, so
            // the two texts match.
            questDialogue.Add("Let's hang out later, I'm all talked out, okay? Less talkin', more journal readin' - the world would be a whole lot better if everyone did that!");

            completedDialogue.Add("flowers.");

            npcName = "Journal Enthusiast";

            // UpdateQuest assigns to these exact condition strings, so renaming one means renaming
            // it in both places.
            specialConditions.Add("Visit Paul and Alan", false);
            specialConditions.Add("Visit The Janitor", false);
            specialConditions.Add("Visit The Princess", false);


            questName = "Making the Rounds";
            taskForQuestsPage = "Check up on all of your friends.";
            descriptionForJournal = "With zero leads and no way to prevent the destruction of the world, morale was low between you everyone else. You decided to check up on all of them, anyway.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Completion is checked before the conditions are copied, but both read the same three
            // flags, so they agree within one call. Nothing here clears completedQuest or
            // completedFirstQuest once they are set.
            if (Game1.g.ChapterFive.ChapterBooleans["princessVisited"] && Game1.g.ChapterFive.ChapterBooleans["paulVisited"] && Game1.g.ChapterFive.ChapterBooleans["janitorVisited"])
            {
                completedQuest = true;    
                Game1.g.ChapterFive.ChapterBooleans["completedFirstQuest"] = true;
            }

            specialConditions["Visit Paul and Alan"] = Game1.g.ChapterFive.ChapterBooleans["paulVisited"];
            specialConditions["Visit The Janitor"] = Game1.g.ChapterFive.ChapterBooleans["janitorVisited"];
            specialConditions["Visit The Princess"] = Game1.g.ChapterFive.ChapterBooleans["princessVisited"];

        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();
        }

    }
}
