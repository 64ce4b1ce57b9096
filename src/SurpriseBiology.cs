/*
 * Babe Ruth's side quest. It sends the player into Biology 101, where accepting it turns the
 * classroom into a trap: the player is locked in and must outlast the waves of enemies. The quest
 * is done once the trap is cleared (finishedBio101Quest); the trap's end scene closes it.
 */
namespace CynoNix
{
    public class SurpriseBiology : Quest
    {
        public SurpriseBiology(bool story)
            : base(story)
        {
            questDialogue.Add("Hey there, slugger! Say, there's a surprise waitin' for ya over in Biology 101. A real home run of a surprise.");
            questDialogue.Add("Go on, go take a look. Nothin' fishy about it. Scout's honor.");
            questDialogue.Add("What're ya waitin' for? Your surprise is in Biology 101!");

            completedDialogue.Add("No hard feelings, slugger.");

            rewardObjects.Add(new Money(150f));
            rewardObjects.Add(new Experience(31000));
            rewardObjects.Add(new Karma(6));

            specialConditions.Add("Find your surprise in Biology 101", false);

            npcName = "Babe Ruth";
            questName = "Surprise Biology";
            taskForQuestsPage = "Find your surprise in Biology 101.";
            descriptionForJournal = "A floating H.A.M. M.E.L.T. with Babe Ruth inside promised you a surprise in Biology 101. The surprise turned out to be a locked room full of enemies and a bounty on your head.";
        }

        public override void UpdateQuest()
        {
            if (Game1.g.ChapterThree.ChapterBooleans["finishedBio101Quest"])
                specialConditions["Find your surprise in Biology 101"] = true;
            base.UpdateQuest();
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
