/*
 * The last of Dr. Watson's side quests: follow the trail of the girl who took Sherlock. The steps
 * tick off as the chapter-four flags are set: finding Monica's room, reading her diary in the Realm
 * of the Beta Boss, and finally finding Sherlock in the Hall of the Replaced. Talking to Watson
 * afterwards plays the scene that closes the case.
 */
namespace CynoNix
{
    public class AStudyInBluePart4 : Quest
    {
        public AStudyInBluePart4(bool story)
            : base(story)
        {
            questDialogue.Add("Daryl, my boy! That dreadful Karin was only a pawn. I am now certain another girl is behind my dear Sherlock's disappearance.");
            questDialogue.Add("Keep that device on your head and follow her trail. Where she sleeps, what she writes, whom she hides. Leave no stone unturned!");
            questDialogue.Add("Follow the girl's trail, Daryl. Sherlock is counting on us!");

            completedDialogue.Add("Sherlock! At last!");

            rewardObjects.Add(new Textbook(true));
            rewardObjects.Add(new Experience(60000));
            rewardObjects.Add(new Karma(10));
            rewardObjects.Add(new Money(300f));

            specialConditions.Add("Find the girl's room", false);
            specialConditions.Add("Read the girl's diary", false);
            specialConditions.Add("Find Sherlock", false);

            npcName = "Dr. Watson";
            questName = "A Study in Blue: Part IV";
            taskForQuestsPage = "Follow the trail of the girl who took Sherlock.";
            canQuitQuest = false;
            descriptionForJournal = "Watson was sure a girl named Monica was behind Sherlock's disappearance. You followed her trail through her room and her diary, and at last found Sherlock in the Hall of the Replaced.";
        }

        public override void UpdateQuest()
        {
            if (Game1.g.ChapterFour.ChapterBooleans["foundMonicasRoom"])
                specialConditions["Find the girl's room"] = true;
            if (Game1.g.ChapterFour.ChapterBooleans["readMonicasDiary"])
                specialConditions["Read the girl's diary"] = true;
            if (Game1.g.ChapterFour.ChapterBooleans["foundSherlock"])
                specialConditions["Find Sherlock"] = true;
            base.UpdateQuest();
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
