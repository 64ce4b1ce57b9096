/*
 * The Music Teacher's chapter-one quest in the Axis of Music: deal with the manager. AxisOfCreativityOutskirts shows
 * the manager on his balcony while it runs; it completes once the manager is gone.
 */
namespace CynoNix
{
    public class DealingWithManagement : Quest
    {
        public DealingWithManagement(bool story) : base(story)
        {
            questDialogue.Add("Somebody's running this whole music racket. Find the {map}manager{normal} and have a word with him.");
            completedDialogue.Add("The manager's gone? Hah! That'll teach him.");

            specialConditions.Add("Deal with the manager", false);
            rewardObjects.Add(new Experience(500));

            taskForQuestsPage = "Find the manager of the Axis of Music and deal with him.";
            questName = "Dealing with Management";
            npcName = "Music Teacher";
            descriptionForJournal = "The Axis of Music has a manager, and he is not happy to see you.";
        }

        public override void UpdateQuest()
        {
            specialConditions["Deal with the manager"] = Game1.g.ChapterOne.ChapterBooleans["managerGone"];
            base.UpdateQuest();
        }
    }
}
