/*
 * Paul's first errand in chapter one: bring him a Hair of Gold. The item goal completes the quest;
 * FinishingHairOfGold closes it silently when Daryl brings the hair to Paul.
 */
namespace CynoNix
{
    public class HairOfGold : Quest
    {
        public HairOfGold(bool story) : base(story)
        {
            questDialogue.Add("Junior Baby Intern! We have a crisis. A client needs a {story}Hair of Gold{normal} and we are fresh out.");
            questDialogue.Add("Don't ask what it's for. Just find one and bring it back here. Chop chop!");
            questDialogue.Add("Still no {story}Hair of Gold{normal}? The client is waiting, Junior Baby Intern.");
            completedDialogue.Add("Is that... a Hair of Gold?");

            itemNames.Add("Hair of Gold");
            itemsToGather.Add(1);
            rewardObjects.Add(new Experience(150));

            taskForQuestsPage = "Find a Hair of Gold for Paul.";
            questName = "Hair of Gold";
            npcName = "Paul";
            descriptionForJournal = "Paul and Alan need a Hair of Gold for a very important client. They did not say which client, or why.";
        }
    }
}
